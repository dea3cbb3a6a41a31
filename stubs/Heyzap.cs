// Stand-in for the Heyzap ad service's plug-in (namespace Heyzap): no ad network is reached.
// Fetch makes an ad available; Show uses it up, tells the listener "show", puts an ad screen
// ("HZAd") up for two seconds of real time, then tells the listener "hide", and a rewarded ad that
// played out "incentivized_result_complete". With none fetched, IsAvailable is false and Show shows
// nothing.
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public static void start(string publisherId, int options) => Debug.Log("Heyzap started");
		public static void ShowMediationTestSuite() => Debug.Log("Heyzap mediation test suite");
	}

	public class HZShowOptions
	{
		public string Tag = "default";
	}

	/// <summary> One kind of ad: its fetched ad and its listener. </summary>
	class HZAdKind
	{
		bool available;
		HZInterstitialAd.AdDisplayListener listener;
		readonly string kind;
		internal HZAdKind(string kind) { this.kind = kind; }

		internal void Fetch() => available = true;
		internal bool IsAvailable() => available;
		internal void SetDisplayListener(HZInterstitialAd.AdDisplayListener l) => listener = l;

		internal void Show(string tag)
		{
			if (!available) return;
			available = false;
			Debug.Log("Heyzap " + kind + " ad shown (" + tag + ")");
			listener?.Invoke("show", tag);
			var screen = new GameObject("HZAd").AddComponent<HZAdScreen>();
			Object.DontDestroyOnLoad(screen);
			screen.close = played =>
			{
				listener?.Invoke("hide", tag);
				if (played && kind == "rewarded") listener?.Invoke("incentivized_result_complete", tag);
			};
		}
	}

	/// <summary> The ad on screen; it closes by itself after two seconds of unscaled time, or earlier by Close. </summary>
	public class HZAdScreen : MonoBehaviour
	{
		public float timeLeft = 2;
		internal System.Action<bool> close;

		/// <summary> The player's tap on the ad's close button, before it has played out. </summary>
		public void Close() => End(false);

		void Update()
		{
			timeLeft -= Time.unscaledDeltaTime;
			if (timeLeft <= 0) End(true);
		}

		void End(bool played)
		{
			if (close == null) return;
			System.Action<bool> c = close;
			close = null;
			Destroy(gameObject);
			c(played);
		}
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static readonly HZAdKind ads = new HZAdKind("interstitial");
		public static void Fetch() => ads.Fetch();
		public static void Fetch(string tag) => ads.Fetch();
		public static bool IsAvailable() => ads.IsAvailable();
		public static void Show() => ads.Show("default");
		public static void ShowWithOptions(HZShowOptions options) => ads.Show(options.Tag);
		public static void SetDisplayListener(AdDisplayListener listener) => ads.SetDisplayListener(listener);
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static readonly HZAdKind ads = new HZAdKind("rewarded");
		public static void Fetch() => ads.Fetch();
		public static bool IsAvailable() => ads.IsAvailable();
		public static void Show() => ads.Show("default");
		public static void SetDisplayListener(AdDisplayListener listener) => ads.SetDisplayListener((s, t) => listener(s, t));
	}
}
