/*
 * Drives whole levels through the text commands that Run takes: "call <object> <component>
 * <method> [args]" invokes a method, and "wait <seconds>" lets game time pass. Each test opens a
 * level with Play, acts on GameManager, MissionManager or PlayerController, and then checks game
 * state, time scale, PlayerPrefs and UI text. The tests cover winning level 2, pausing, the cap on
 * LevelNext, what the menu and restart buttons keep or wipe, and paying out a defeat mission.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests : GameTest
{
	/// <summary>
	/// Attacks at most ten times, 0.9 s apart, and checks done before each attack, so it stops as
	/// soon as the goal holds. If the goal is never reached, the loop still ends and the assertions
	/// after it fail.
	/// </summary>
	static void AttackUntil(System.Func<bool> done)
	{
		for (int i = 0; i < 10 && !done(); i++) Run("call GameManager PlayerController PlayerAttack", "wait 0.9");
	}

	[Fact]
	public void KillingACalmAnimalWinsLevelTwoWithItsReward()
	{
		// Level 2 is marked open before it is played, so the later check can see MaxOpenLevel rise
		// from 2 to 3.
		PlayerPrefs.SetInt("MaxOpenLevel", 2);
		Play(2);
		Assert.Equal(6, GameObject.FindGameObjectsWithTag("Animal").Count(a => a.name.StartsWith("BotStag")));
		Assert.Equal("Kill 0/1 nonagressive animal", Get<Text>("TEXTINFO").text);
		AttackUntil(() => Obj("screenWin").activeSelf);
		Assert.Equal(GameManager.GameState.Win, Gm.gameState);
		Assert.Equal(0, Time.timeScale);
		// 225 is the 200 reward shown in MoneyEarned plus 25 more. The defeat-mission test adds
		// the same 25 on top of its 125 reward.
		Assert.Equal(25 + 200, Gm.playerInfo.xpCurrency);
		Assert.Equal("200", Get<Text>("MoneyEarned").text);
		Assert.Equal((3, 2), (PlayerPrefs.GetInt("LevelCurrent"), PlayerPrefs.GetInt("LevelEnded")));
		Assert.Equal(3, PlayerPrefs.GetInt("MaxOpenLevel"));
		Assert.True(Get<AudioSource>("soundWin").timesPlayed > 0);
		Assert.False(Obj("btnNextLevel").activeSelf);
		Assert.False(Obj("GameMenu").activeSelf);
	}

	[Fact]
	public void PauseStopsTimeAndAnUnknownStateChangesNothing()
	{
		Play(1);
		// Five seconds pass while timeScale is 0, so food stays at 100. At normal speed it falls
		// by 2 in 4.1 s (see SurvivalTests).
		Run("call GameManager GameManager ChangeState Pause", "wait 5");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(100, Player.foodCurrent);
		// "Sleep" is not accepted as a state, so the game stays in Pause.
		Run("call GameManager GameManager ChangeState Sleep");
		Assert.Equal(GameManager.GameState.Pause, Gm.gameState);
		Run("call GameManager GameManager ChangeState Play");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void LevelNextStopsAtTenAndMaxOpenLevelOnlyRises()
	{
		PlayerPrefs.SetInt("MaxOpenLevel", 9);
		Play(9);
		Run("call GameManager GameManager LevelNext", "wait 0.1");
		Assert.Equal((10, 10), (Gm.playerInfo.LevelCurrent, PlayerPrefs.GetInt("MaxOpenLevel")));
		Assert.Equal("Eat 20 times", Get<Text>("TEXTMISS").text);
		// A second LevelNext at level 10 does not go higher.
		Run("call GameManager GameManager LevelNext", "wait 0.1");
		Assert.Equal(10, Gm.playerInfo.LevelCurrent);
		// Loading level 2 from the menu leaves MaxOpenLevel at 10, so a lower level never lowers
		// it.
		Run("call GameManager GameManager LoadMenu 0", "call MenuManager MenuManager LoadLevel 2", "wait 0.1");
		Assert.Equal(10, PlayerPrefs.GetInt("MaxOpenLevel"));
	}

	[Fact]
	public void TheMenuAndRestartButtonsKeepOrWipeTheSavedData()
	{
		Play(1);
		Gm.playerInfo.xpCurrency = 300;
		// LoadMenu 1 goes back to scene 0 and keeps the 300 currency, which the menu then shows.
		Run("call GameManager GameManager LoadMenu 1", "wait 0.1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal("300", Get<Text>("moneyText").text);

		Play(1);
		Gm.playerInfo.xpCurrency = 320;
		// kkkk reloads scene 1 and keeps the 320 currency.
		Run("call GameManager GameManager kkkk", "wait 0.1");
		Assert.Equal((1, 320), (Application.loadedLevel, Gm.playerInfo.xpCurrency));
		// The lose screen is fetched before Lose runs and is checked afterwards through this
		// reference.
		GameObject lose = Obj("screenLose");
		Run("call GameManager GameManager Lose", "call GameManager GameManager WatchAndRestart");
		Assert.False(lose.activeSelf);

		Run("call GameManager GameManager Reborn", "wait 0.1");
		Assert.Equal(320, Gm.playerInfo.xpCurrency);
		Assert.True(Obj("Tutorial").activeSelf);
		// LevelRestart, unlike LoadMenu 1, returns to the menu with the money wiped to 0.
		Run("call GameManager GameManager LevelRestart", "wait 0.1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal("0", Get<Text>("moneyText").text);
	}

	[Fact]
	public void ADefeatMissionPaysWhenItsKillsAreReachedAndClears()
	{
		Play(1);
		MissionManager missions = Gm.GetComponent<MissionManager>();
		// GetMission is retried, up to 30 times, until it gives a one-kill mission, so a single
		// kill can finish it.
		for (int i = 0; i < 30 && missions.killMax != 1; i++) Run("call GameManager MissionManager GetMission 2 stags");
		Assert.Equal("Defent 1 stags", missions.misText.text);
		// The 125 shown here is the reward later added to the currency.
		Assert.Equal("125", missions.misCountText.text);
		Assert.True(Get<AudioSource>("soundMissionActive").timesPlayed > 0);
		AttackUntil(() => missions.myMisId == 0);
		Assert.Equal(125 + 25, Gm.playerInfo.xpCurrency);
		// After the mission is cleared, the text goes back to "No task" and the progress to "?/?".
		Assert.Equal("No task", missions.misText.text);
		Assert.Equal("?/?", missions.misProgress.text);
	}
}
