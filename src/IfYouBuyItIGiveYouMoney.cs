using UnityEngine;

public class IfYouBuyItIGiveYouMoney : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        
	}

    /// <summary>
    /// Adds currency and marks "money" so SaveTutor does not grant it again.
    /// </summary>
    public void getMoney()
    {
        GameObject.Find("GameManager").GetComponent<GameManager>().playerInfo.xpCurrency += 100000;
        PlayerPrefs.SetInt("money", 100);
    }
}
