using UnityEngine;

/// <summary>
/// Stat upgrade levels of the player's skin, saved as "healthLvl", "foodLvl", "waterLvl" and
/// "agilityLvl" + idTexture; GameManager.LoadPlayerData turns them into the stat maxima.
/// </summary>
public class UpgradeManager : MonoBehaviour
{
    public int healthLvl;
    public int foodLvl;
    public int waterLvl;
    public int agilityLvl;

    private static UpgradeManager _instance;
    public static UpgradeManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UpgradeManager>();
            }
            return _instance;
        }
    }

    public void LoadPP()
    {
        int id = PlayerController.Instance.idTexture;
        healthLvl = PlayerPrefs.GetInt("healthLvl" + id);
        foodLvl = PlayerPrefs.GetInt("foodLvl" + id);
        waterLvl = PlayerPrefs.GetInt("waterLvl" + id);
        agilityLvl = PlayerPrefs.GetInt("agilityLvl" + id);
    }

    public void SavePP()
    {
        int id = PlayerController.Instance.idTexture;
        PlayerPrefs.SetInt("healthLvl" + id, healthLvl);
        PlayerPrefs.SetInt("foodLvl" + id, foodLvl);
        PlayerPrefs.SetInt("waterLvl" + id, waterLvl);
        PlayerPrefs.SetInt("agilityLvl" + id, agilityLvl);
    }
}
