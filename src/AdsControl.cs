/*
 * Counts game events of each kind and asks GBNHZshow for an interstitial once a counter reaches
 * its threshold, then resets that counter. Only the win/lose count is stored in PlayerPrefs, so it
 * carries over between sessions; the other counts start at zero in each new instance. Instance
 * finds the scene object the first time it is used.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsControl : MonoBehaviour
{

    int countPauses, countMap, countUpgrades, countWinLose;
    float adsWait;

    private static AdsControl _instance;
    public static AdsControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<AdsControl>();
            }
            return _instance;
        }
    }

	// Use this for initialization
	void Start () {
        countWinLose = PlayerPrefs.GetInt("countWinLose", 0);
	}

    public void CountPauses(){
        // Shows on every third call: the first two calls raise the count to 2, and the third shows
        // the ad and resets it.
        if (countPauses == 2) {
            GBNHZshow.Instance.ShowNow();
            countPauses = 0;
		}
		else {
			countPauses++;
		}
	}

	public void CountUpgrades(){
		if (countUpgrades == 3) {
			StartCoroutine ("waitToShow");
			countUpgrades = 0;
		}
		else {
			countUpgrades++;
		}
	}

	public void CountWinLose(){
		if (countWinLose == 2) {
				GBNHZshow.Instance.ShowNow();
				countWinLose = 0;
				PlayerPrefs.SetInt("countWinLose", countWinLose);
			}
			else {
				countWinLose++;
				PlayerPrefs.SetInt("countWinLose", countWinLose);
			}
	}

	public void CountMap(){
		// The tenth call shows the ad, except in Training mode, where the counter still resets
		// without showing.
		if (countMap == 9) {
			if(GameManager.Instance.playerInfo.GameMode != GameMode.Training)
				GBNHZshow.Instance.ShowNow();
			countMap = 0;
		}
		else {
			countMap++;
		}
	}

	IEnumerator waitToShow(){
		countUpgrades = 0;
		yield return new WaitForSeconds(4.5f);
		GBNHZshow.Instance.ShowNow ();
	}
}
