using UnityEngine;
using UnityEngine.UI;

public class OverralShop : MonoBehaviour {


    public Text moneyText;

    // Use this for initialization
    void Start()
    {
        if (!PlayerPrefs.HasKey("xpCurrency"))
        {
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Reads the currency from prefs instead of from GameManager, so it only changes after a
        // save.
        moneyText.text = PlayerPrefs.GetInt("xpCurrency").ToString();
    }


}
