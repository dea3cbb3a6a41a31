using UnityEngine;
using Heyzap;

public class GBNHZCrosspromoShow : MonoBehaviour {

    public float loadTimer = 1.0f;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Unscaled time keeps the countdown running while an ad has set timeScale to zero.
		loadTimer -= Time.unscaledDeltaTime;
		if ( loadTimer < 0.0f ) {
			HZInterstitialAd.ShowWithOptions( new HZShowOptions() { Tag = "crosspromo" } );
			HZInterstitialAd.Fetch( "crosspromo" );
			Destroy( gameObject );
		}
	}
}
