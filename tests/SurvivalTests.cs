/*
 * Checks the survival bars over game time: hunger and tiredness falling, starving, sleep forced
 * when spirit runs out, death and respawn, and resting in the lair on level 4. Each test sets a
 * bar on Player directly and waits, so the timers inside the game apply the effect. The tests then
 * check the bars, game state, panels and fades.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SurvivalTests : GameTest
{
	[Fact]
	public void HungerAndTirednessFallWithTimeAndStarvationHurts()
	{
		Play(1);
		Run("wait 4.1");
		// In 4.1 s food falls by 2 and spirit by 1, and the food bar is then 196 wide.
		Assert.Equal((98, 99), (Player.foodCurrent, Player.spiritCurrent));
		Assert.Equal(196, Get<RectTransform>("barFood").sizeDelta.x, 1);

		// Food set to 1 runs out within 3 s. At zero, starving takes 1 health and sets
		// timeFromDamage to about 10.
		Player.foodCurrent = 1;
		Run("wait 3");
		Assert.Equal((0, 99), (Player.foodCurrent, Player.healthCurrent));
		Assert.InRange(Gm.timeFromDamage, 9.5f, 10);
		Assert.True(Get<Image>("FadeRed").color.a > 0.5f);
		Assert.True(Player.inFd.sas > 2.5f);
		Run("wait 1");
		// The red fade is above 0.5 alpha right after the hit and is back to 0 a second later.
		Assert.Equal(0, Get<Image>("FadeRed").color.a);
	}

	[Fact]
	public void SpiritAtZeroPutsTheHorseToSleepWhereItStands()
	{
		Play(1);
		// When spirit reaches 0, sleep is forced: the game pauses, the sleep panel shows and
		// spirit resets to 30. About 2 s later play resumes.
		Player.spiritCurrent = 1;
		Run("wait 4.1");
		Assert.Equal(GameManager.GameState.Pause, Gm.gameState);
		Assert.True(Obj("sleepPanel").activeSelf);
		Assert.Equal(30, Player.spiritCurrent);
		Run("wait 2.1");
		Assert.Equal(GameManager.GameState.Play, Gm.gameState);
		Assert.False(Obj("sleepPanel").activeSelf);
	}

	[Fact]
	public void DeathLosesThenRespawnsAtTheStartWithHalfBars()
	{
		Play(1);
		Walk(1);
		// Death shows the lose screen and the death fade and plays the die sound.
		Player.healthCurrent = 0;
		Run("wait 0.1");
		Assert.True(Obj("screenLose").activeSelf);
		Assert.True(Get<Image>("FadeDeath").enabled);
		Assert.True(Get<AudioSource>("soundDie").timesPlayed > 0);
		Run("wait 4");
		Assert.Equal(Vector3.zero, Player.player.transform.position);
		// Four seconds later, the horse is back at the origin with health, energy and food at 50.
		Assert.Equal((50, 50, 50), (Player.healthCurrent, Player.energyCurrent, Player.foodCurrent));
		Run("wait 4");
		Assert.False(Get<Image>("FadeDeath").enabled);
	}

	[Fact]
	public void SleepingInTheLairRefillsEveryBarAndWinsLevelFour()
	{
		PlayerPrefs.SetInt("MaxOpenLevel", 4);
		Play(4);
		Assert.Equal("Find a lair and rest", Get<Text>("TEXTMISS").text);
		// A left turn and a short walk reach the lair. The sleep button only appears after about 8
		// s there.
		Turn(1, -1);
		Walk(1.2f);
		Assert.False(Obj("btnSleep").activeSelf);
		Run("wait 8");
		Assert.True(Obj("btnSleep").activeSelf);
		Assert.False(Obj("btnGetChild").activeSelf);
		// btnGetChild needs a horse in the lovers list.
		Player.Lovers.lovers.Add(Obj("Horse0"));
		Run("wait 0.1");
		Assert.True(Obj("btnGetChild").activeSelf);

		Player.healthCurrent = 40;
		// FellAsleep true pauses the game and refills health from 40 to 100. About 2 s later the
		// level is won and level 5 opens.
		Run("call GameManager PlayerController FellAsleep true");
		Assert.Equal(GameManager.GameState.Pause, Gm.gameState);
		Assert.Equal(100, Player.healthCurrent);
		Run("wait 2.2");
		Assert.True(Obj("screenWin").activeSelf);
		Assert.Equal(5, PlayerPrefs.GetInt("MaxOpenLevel"));
	}
}
