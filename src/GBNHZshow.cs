/*
 * Shows interstitials on a countdown: t falls on each frame and ShowNow runs once it goes
 * negative. ShowNow resets t to updatetime only when an ad is available, so it retries on every
 * frame until one is. Show shortens the wait to loadtime. The display listener pauses time and
 * mutes audio while an ad is on screen, then fetches the next ad once it closes.
 */
using UnityEngine;
using Heyzap;

public class GBNHZshow : MonoBehaviour {
	public float elapsedTime = 0f;
	public bool showOnEnable = true;
	public float loadtime = 1.0f;
	public float updatetime = 120.0f;
	public float t = 0;
	private bool isPause = false;

	private static GBNHZshow instance;
	public static GBNHZshow Instance {
		get { 
			if(instance == null) instance = new GBNHZshow();
			return instance;
		}
	}

	// // Обработчик событий по рекламе
	// / Adserverser event handler
	void Awake ()
	{
		instance = this;
		HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag)
		{
			if (adState.Equals("show")) { PauseOn (); }
			if (adState.Equals("hide")) { PauseOff (); HZInterstitialAd.Fetch();}
			if (adState.Equals("click")) {}
			if (adState.Equals("failed")) {}
			if (adState.Equals("available")) {}
			if (adState.Equals("fetch_failed")) {}
			if (adState.Equals("audio_starting")) {}
			if (adState.Equals("audio_finished")) {}
		};
		HZInterstitialAd.SetDisplayListener(listener);
	}

	// // Показывать ли при старте игры
	// / Show ads on awake of the scene
	void OnEnable () {
		// Starts the countdown minus the saved ADS_Timer value, e.g. 120 − 30 leaves 90 s.
		t = updatetime - PlayerPrefs.GetFloat ("ADS_Timer", 0f);
		if(showOnEnable) Show ();
		HZInterstitialAd.Fetch();
	}

	// // Пауза
	// / Pause 
	void PauseOn() {
		// Remembers whether the game was already paused, so PauseOff restores that pause instead
		// of resuming.
		if(Time.timeScale==0)
			isPause=true;
		Time.timeScale=0;
		AudioListener.volume=0;
	}
	
	void PauseOff() {
		Time.timeScale=1;
		if(isPause) {
			Time.timeScale=0;
			isPause=false;
		}
		AudioListener.volume=1;
	}

	// // Загрузить показ рекламы
	// / Load to show ads
	public void Show()
	{
		Debug.Log ("Show ADS");
		t = loadtime;
	}

	// // Показать рекламу
	// / Show to show ads
	public void ShowNow()
	{
		Debug.Log ("Show ADS");
		elapsedTime = 0f;
		if (HZInterstitialAd.IsAvailable())
		{
			t = updatetime;
			HZInterstitialAd.Show ();
		}
	}

	void Update()
	{
		elapsedTime += Time.deltaTime;
		t -= Time.deltaTime;
		if (t < 0) ShowNow ();
	}
}
