/*
 * Mirrors the GameManager's in-memory currency into a label every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyUpgrader : MonoBehaviour {

    public Text text;

    void Update()
    {
        text.text = GameManager.Instance.playerInfo.xpCurrency.ToString();
    }
}
