using UnityEngine;

/// <summary>
/// The menu's keeper of the chosen start: "mission" with its level, or "survival".
/// </summary>
public class ToGame : MonoBehaviour
{
    public string action;
    public int level;

    private static ToGame _instance;
    public static ToGame Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ToGame>();
            }
            return _instance;
        }
    }
}
