using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A stat's icon: while sas is above zero it flashes and counts down, then it shows as before.
/// </summary>
public class fadeStats : MonoBehaviour
{
    public float sas;
    Image icon;

    void Awake()
    {
        icon = GetComponent<Image>();
    }

    void Update()
    {
        if (sas > 0)
        {
            sas -= Time.deltaTime;
            // Four blinks a second; the icon is back on once the time is over.
            icon.enabled = sas <= 0 || (int)(sas * 8) % 2 == 0;
        }
    }
}
