using UnityEngine;
using Heyzap;

public class GBNHZinit : MonoBehaviour {

	public bool testAds;

	// Use this for initialization
	void Start () {
		HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", 1);
		Debug.Log("HEYZAP IS LOADED");

		// The mediation test suite opens only when testAds is ticked in the inspector.
		if(testAds)
			HeyzapAds.ShowMediationTestSuite ();

		// Ads : предзагрузка
		// preloading
		HZInterstitialAd.Fetch ();
	}
}
