using UnityEngine;
using Heyzap;

public class GBNHZshowReward : MonoBehaviour {

	public GameObject btn;
	public int rewardType = 0;

	private float loadtime = 3.5f;		
	private float updatetime = 10000f;		

	private float t;
	private bool showOnEnable = true;
	private bool isPause = false;


	void Awake()
	{
		loadtime = 3.5f;		// delay after nfetch
		updatetime = 10000f;		// time limit after show
		// Fetching starts in Awake, so the countdown in Update begins at loadtime, 3.5 s.
		ShowReward ();
	}

	// // Обработчик событий по рекламе
	// / Adserverser event handler
	void Start ()
	{
		HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag)
		{
			if (adState.Equals("show")) { PauseOn (); }
			if (adState.Equals("hide")) { PauseOff (); }
			if (adState.Equals("incentivized_result_complete")) { 
				if(rewardType == 0) {
					// Only an ad watched to the end rewards. Type 0 adds 100, type 1 doubles (300
					// becomes 600), type 2 restarts. On levels other than 0, both the saved and the
					// live value change.
					PlayerPrefs.SetInt ("xpCurrency", PlayerPrefs.GetInt ("xpCurrency", 0) + 100);
					if(Application.loadedLevel != 0)
						GameManager.Instance.playerInfo.xpCurrency += 100;
				}
				else if(rewardType == 1) {
					PlayerPrefs.SetInt ("xpCurrency", PlayerPrefs.GetInt ("xpCurrency", 0) * 2);
					if(Application.loadedLevel != 0)
						GameManager.Instance.playerInfo.xpCurrency *= 2;
				}
				else if(rewardType == 2) {
					GameManager.Instance.WatchAndRestart ();
				}
			}
			if (adState.Equals("click")) {}
			if (adState.Equals("failed")) {}
			if (adState.Equals("available")) {}
			if (adState.Equals("fetch_failed")) {}
			if (adState.Equals("audio_starting")) {}
			if (adState.Equals("audio_finished")) {}
		};
		HZIncentivizedAd.SetDisplayListener(listener);
	}

	// // Пауза
	// / Pause 
	void PauseOn() {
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
	public void ShowReward(){
		t = loadtime;
		HZIncentivizedAd.Fetch();
	}

	void Update(){
		// Unscaled time, because showing the ad sets timeScale to zero.
		t -= Time.unscaledDeltaTime;

		// При загрзке на протяжении 2 секунд пытается показать рекламу каждый кадр.
		// Loading process : 2s won't show.
		if (t < 2.0f) {
			if (t < 0.0f) {
				// When time runs out, loading ends without an ad and this object removes itself.
				btn.GetComponent<GBNHZbtnReward>().EndLoading();
				Destroy(gameObject);
			}
			if (HZIncentivizedAd.IsAvailable())
			{
				t = updatetime;
				HZIncentivizedAd.Show();
				btn.GetComponent<GBNHZbtnReward>().EndLoading();
				Destroy(gameObject);
			}
		}
	}










}
