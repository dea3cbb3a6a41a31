using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rewarded-ad button: a press starts a copy of rewardAd (an inactive GBNHZshowReward) and
/// shows the loading state; EndLoading ends it so that the button can be pressed again.
/// </summary>
public class GBNHZbtnReward : MonoBehaviour
{
    public GameObject rewardAd;
    public GameObject loading;

    public void ShowReward()
    {
        loading.SetActive(true);
        GetComponent<Button>().interactable = false;
        GameObject ad = Instantiate(rewardAd);
        ad.GetComponent<GBNHZshowReward>().btn = gameObject;
        ad.SetActive(true);
    }

    public void EndLoading()
    {
        loading.SetActive(false);
        GetComponent<Button>().interactable = true;
    }
}
