/*
 * Covers the horse the player controls. Saved upgrade levels are loaded when a level starts, and
 * the first game stays paused behind the tutorial until SaveTutor is called. It also covers the
 * reward method on IfYouBuyItIGiveYouMoney, the sound and music toggles and sliders, walking and
 * turning with the joystick axes, jump energy and sprint, and the radar colours. Movement is
 * checked with ranges, because the physics timing varies from frame to frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
	[Fact]
	public void TheFirstGamePausesBehindTheTutorialWithTheSavedProgressLoaded()
	{
		// Saved levels 4 for health and 5 for damage give healthMax 120 and dmg_multiplier 1.5.
		PlayerPrefs.SetInt("healthLvl0", 4);
		PlayerPrefs.SetInt("Skill_0_lvl0", 5);
		PlayerPrefs.SetInt("xpCurrency", 70);
		Run("call MenuManager MenuManager LoadLevel 1", "wait 0.5");
		Assert.Equal(GameManager.GameState.Pause, Gm.gameState);
		Assert.True(Obj("Tutorial").activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(120, Player.healthMax);
		Assert.Equal(1.5f, Player.dmg_multiplier, 3);
		Assert.Equal(70, Gm.playerInfo.xpCurrency);

		// After SaveTutor, reloading from the menu starts straight in Play with the first mission
		// text, and no tutorial.
		Run("call GameManager GameManager SaveTutor", "call GameManager GameManager LoadMenu 0", "call MenuManager MenuManager LoadLevel 1", "wait 0.1");
		Assert.Equal(GameManager.GameState.Play, Gm.gameState);
		Assert.False(Obj("Tutorial").activeSelf);
		Assert.Equal("Eat 0/5 times", Get<Text>("TEXTINFO").text);
	}

	[Fact]
	public void ThePurchaseRewardOfSaveTutorNeedsItsComponentAndComesOnce()
	{
		Play(1);
		// While the component is disabled, calling getMoney through Run throws ArgumentException
		// and pays nothing.
		Assert.Throws<System.ArgumentException>(() => Run("call GameManager IfYouBuyItIGiveYouMoney getMoney"));
		Assert.Equal(0, Gm.playerInfo.xpCurrency);
		Gm.GetComponent<IfYouBuyItIGiveYouMoney>().enabled = true;
		// SaveTutor is called twice, but the currency only rises to 100000, so the reward is paid
		// once.
		Run("call GameManager GameManager SaveTutor", "call GameManager GameManager SaveTutor");
		Assert.Equal(100000, Gm.playerInfo.xpCurrency);
	}

	[Fact]
	public void GameSoundSwitchesAndSlidersSwitchIt()
	{
		Play(1);
		Assert.True(Gm.SoundEffects[0].enabled);
		// Both toggles are switched off and the level is reloaded with kkkk. Effect 22 and the
		// music stay off after the reload.
		Run("call GameManager GameManager btnSoundOnOff", "call GameManager GameManager btnMusicOnOff", "call GameManager GameManager kkkk", "wait 0.1");
		Assert.False(Gm.SoundEffects[22].enabled);
		Assert.False(Gm.music.enabled);
		// One slider move re-enables the effects, and the slider then reads 1. A second move
		// followed by SaveSoundValue applies the 0.5 volume.
		Run("call soundSlider Slider set_value 0.5", "wait 0.1");
		Assert.True(Gm.SoundEffects[0].enabled);
		Assert.Equal(1, Gm.soundSlider.value);
		Run("call soundSlider Slider set_value 0.5", "call GameManager GameManager SaveSoundValue");
		Assert.Equal(0.5f, Gm.SoundEffects[3].volume, 3);
		Run("call musicSlider Slider set_value 0.3", "wait 0.1");
		Assert.True(Gm.music.enabled);
		// The music slider works the same way, and SaveMusicValue stores 0.3 under "music".
		Run("call musicSlider Slider set_value 0.3", "call GameManager GameManager SaveMusicValue");
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("music"), 3);
		// With the slider at 0.02, pressing the sound toggle leaves the effects enabled.
		Run("call soundSlider Slider set_value 0.02", "wait 0.1", "call GameManager GameManager btnSoundOnOff", "wait 0.1");
		Assert.True(Gm.SoundEffects[0].enabled);
	}

	[Fact]
	public void TheJoystickWalksTurnsAndBacksUp()
	{
		Play(1);
		// One second of forward input moves the horse 2.5 to 4 units along z.
		Walk(1);
		Vector3 p = Player.player.transform.position;
		Assert.InRange(p.z, 2.5f, 4);
		Turn(1);
		Assert.InRange(Player.player.transform.eulerAngles.y, 85, 95);
		// The map arrow points the opposite way, at about 270 degrees when the horse faces about
		// 90.
		Assert.InRange(Obj("MapArrow").transform.eulerAngles.y, 265, 275);
		// After the turn, the horse faces +x. One second of backing up covers only 0.5 to 1 unit,
		// less than walking forward.
		Run("axis Vertical -1", "wait 1", "axis Vertical 0", "wait 0.1");
		Assert.InRange(Player.player.transform.position.x, p.x - 1, p.x - 0.5f);
		p = Player.player.transform.position;
		// Half input and one extra MovePlayer call move the horse 0.35 to 0.4 units.
		Run("axis Vertical 0.5", "wait 0.02", "call GameManager PlayerController MovePlayer");
		Assert.InRange(Player.player.transform.position.x - p.x, 0.35f, 0.4f);
	}

	[Fact]
	public void JumpingAndSprintingCostEnergyThatComesBackAtRest()
	{
		Play(1);
		Run("call GameManager PlayerController PlayerJump");
		// A jump costs 7 energy (100 to 93). After the landing, energy is back at 100 within about
		// 2.3 s.
		Assert.Equal(93, Player.energyCurrent);
		Run("wait 0.3");
		Assert.True(Player.player.transform.position.y > 0.3f);
		Run("wait 2");
		Assert.InRange(Player.player.transform.position.y, -0.1f, 0.05f);
		Assert.Equal(100, Player.energyCurrent);

		Run("call GameManager PlayerController PlayerRun");
		// Sprinting sets speedFocus to sprintMultiplier, and stopping sets it back to 1.
		Assert.Equal(Player.sprintMultiplier, Player.speedFocus);
		Run("call GameManager PlayerController PlayerStopRun");
		Assert.Equal(1, Player.speedFocus);
	}

	[Fact]
	public void TheRadarShowsBotsNearByRedIfAggressive()
	{
		Play(1);
		Run("wait 0.1");
		Radar radar = Object.FindObjectOfType<Radar>();
		int wolf = System.Array.FindIndex(Player.animals, a => a.name == "BotWolf");
		int stag = System.Array.FindIndex(Player.animals, a => a.name == "BotStag");
		// Radar markers use the same index as Player.animals. The aggressive wolf is red and the
		// stag is yellow.
		Assert.Equal(Color.red, radar.gr[wolf].GetComponent<Image>().color);
		Assert.Equal(Color.yellow, radar.gr[stag].GetComponent<Image>().color);
		Turn(1);
		// The radar turns with the horse, to about 90 degrees after a one-second turn.
		Assert.InRange(radar.transform.eulerAngles.z, 85, 95);
	}
}
