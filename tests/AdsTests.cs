/*
 * Checks when interstitial, rewarded and cross-promotion ads appear, judged by whether an object
 * named HZAd exists in the scene. Each test starts in the menu through GameTest and drives the
 * game with command lines. The AdsControl pacing counters are called directly on the GameManager
 * object, so the tests fix how many calls it takes before an ad shows.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests : GameTest
{
	static bool AdShown => GameObject.Find("HZAd") != null;

	[Fact]
	public void ALevelOpensWithAnInterstitialAfterASecondOfPlay()
	{
		// Stops 0.1 seconds short of the one-second mark, so the ad must appear during the
		// 0.2-second wait (0.9 + 0.2 = 1.1), and it freezes game time.
		Play(1, 0.9f);
		Assert.False(AdShown);
		Run("wait 0.2");
		Assert.True(AdShown);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void EveryThirdPauseShowsAnInterstitialThatPausesTheGame()
	{
		Play(1);
		// Two counted pauses show nothing and the third shows the ad, so pauses 3 and 6 each show
		// one.
		Run("call GameManager AdsControl CountPauses", "call GameManager AdsControl CountPauses");
		Assert.False(AdShown);
		Run("call GameManager AdsControl CountPauses");
		Assert.True(AdShown);
		Assert.Equal((0f, 0f), (Time.timeScale, AudioListener.volume));
		// After 2.1 seconds the ad has closed and time scale and volume are back to 1.
		Run("wait 2.1");
		Assert.False(AdShown);
		Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
		Run("call GameManager AdsControl CountPauses", "call GameManager AdsControl CountPauses", "call GameManager AdsControl CountPauses");
		Assert.True(AdShown);
	}

	[Fact]
	public void WinLoseUpgradeAndMapCountsPaceTheirAds()
	{
		// Starting the counter at 2 makes the next CountWinLose the third, which shows an ad and
		// resets the saved count to 0.
		PlayerPrefs.SetInt("countWinLose", 2);
		Play(1);
		Run("call GameManager AdsControl CountWinLose");
		Assert.True(AdShown);
		Assert.Equal(0, PlayerPrefs.GetInt("countWinLose"));
		Run("wait 2.1");
		// In this mission level ten map counts show nothing; the same ten in survival below do
		// show an ad.
		for (int i = 0; i < 10; i++) Run("call GameManager AdsControl CountMap");
		Assert.False(AdShown);
		// After four upgrade counts the ad appears later than 4.4 but by 4.6 seconds.
		for (int i = 0; i < 4; i++) Run("call GameManager AdsControl CountUpgrades");
		Run("wait 4.4");
		Assert.False(AdShown);
		Run("wait 0.2");
		Assert.True(AdShown);

		Run("wait 2.1", "call GameManager GameManager LoadMenu 0", "call MenuManager MenuManager LoadSurvival", "wait 0.1");
		for (int i = 0; i < 10; i++) Run("call GameManager AdsControl CountMap");
		Assert.True(AdShown);
	}

	[Fact]
	public void ARewardedAdAddsOneHundredDoublesOrRestarts()
	{
		Play(1);
		// A rewarded ad closed early pays nothing.
		Run("call btnReward100 Button Press", "wait 1.6", "call HZAd HZAdScreen Close", "wait 0.1");
		Assert.Equal(0, Gm.playerInfo.xpCurrency);
		// While the ad loads, the button is locked and its loading child is shown; once the ad
		// appears 1.6 seconds later, the button unlocks.
		Run("call btnReward100 Button Press");
		Assert.False(Get<Button>("btnReward100").interactable);
		Assert.True(Obj("btnReward100").transform.Find("loading").gameObject.activeSelf);
		Run("wait 1.6");
		Assert.True(AdShown);
		Assert.True(Get<Button>("btnReward100").interactable);
		Run("wait 2.1");
		// Watching it through adds 100 to both the live and the saved currency, and the double
		// reward takes it to 200.
		Assert.Equal((100, 100), (Gm.playerInfo.xpCurrency, PlayerPrefs.GetInt("xpCurrency")));
		Run("call btnRewardDouble Button Press", "wait 3.8");
		Assert.Equal((200, 200), (Gm.playerInfo.xpCurrency, PlayerPrefs.GetInt("xpCurrency")));

		GameManager before = Gm;
		Run("call btnRewardRestart Button Press", "wait 3.8");
		// A restart reloads scene 1 with a new GameManager instance.
		Assert.NotSame(before, Gm);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void TheCrossPromotionShowsAfterASecond()
	{
		// Runs in the menu without Play, so the cross-promotion ad must appear between 0.9 and 1.1
		// seconds.
		Run("wait 0.9");
		Assert.False(AdShown);
		Run("wait 0.2");
		Assert.True(AdShown);
		Assert.Null(GameObject.Find("GBNHZCrosspromoShow"));
	}

	[Fact]
	public void TheScriptsEventsAreRecorded()
	{
		// Analytics events are expected in console output; finally puts back the null writer from
		// GameTest's static constructor so later tests stay silent.
		var log = new StringWriter();
		Console.SetOut(log);
		try
		{
			PlayerPrefs.SetInt("xpCurrency", 100);
			// With 100 currency saved, the damage upgrade is bought in the menu before the level
			// starts.
			Run("wait 0.1", "call Button_UpgradeDamage Button Press");
			Play(1);
			Run("call GameManager GameManager ChangeState Pause");
		}
		finally
		{
			Console.SetOut(TextWriter.Null);
		}
		Assert.Contains("Analytics event: Player upgraded skill = 0", log.ToString());
		Assert.Contains("Analytics event: Start Level1", log.ToString());
		Assert.Contains("Analytics event: Paused", log.ToString());
	}
}
