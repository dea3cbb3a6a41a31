using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A skill button's cooldown: once clicked, the Button is not interactable for CD * CD_multiplier
/// seconds.
/// </summary>
public class btnCd : MonoBehaviour
{
    public float CD = 3f;
    public float CD_multiplier = 1f;
    Button button;
    float timeLeft;

    void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(StartCd);
    }

    public void StartCd()
    {
        timeLeft = CD * CD_multiplier;
        button.interactable = false;
    }

    void Update()
    {
        if (timeLeft > 0)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0)
                button.interactable = true;
        }
    }
}
