using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The red overlay: StartFade shows its Image at full and fades it out over fadeTime seconds.
/// </summary>
public class FadeRed : MonoBehaviour
{
    public float fadeTime = 1f;
    Image image;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    public void StartFade()
    {
        Color c = image.color;
        c.a = 1f;
        image.color = c;
    }

    void Update()
    {
        Color c = image.color;
        if (c.a > 0)
        {
            c.a = Mathf.Max(0, c.a - Time.deltaTime / fadeTime);
            image.color = c;
        }
    }
}
