/*
 * Checks the level menu, the LANRIDOR template menu and the settings they save. Commands call
 * MenuManager and LANRIDOR.MenuManager methods by name or press buttons. "load menu" reloads the
 * menu, so a test can see a choice kept through PlayerPrefs. Scene 0 is the menu and scene 1 the
 * game, so Application.loadedLevel tells whether a start went through.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void LevelSelectIgnoresALockedLevelAndStartsAnOpenOneInMissionMode()
	{
		// With cleared PlayerPrefs level 2 is locked, so the menu stays loaded and shows no
		// loading text.
		Run("call MenuManager MenuManager LoadLevel 2");
		Assert.Equal(0, Application.loadedLevel);
		Assert.False(Obj("textLoading").activeSelf);

		// Level 1 opens scene 1 in mission mode, game mode 0, with its mission text.
		Run("call MenuManager MenuManager LoadLevel 1", "wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(0, Gm.playerInfo.GameMode);
		Assert.Equal(1, Gm.playerInfo.LevelCurrent);
		Assert.Equal("Eat 5 times", Get<Text>("TEXTMISS").text);
	}

	[Fact]
	public void SurvivalStartsInGameModeOne()
	{
		// Survival runs in game mode 1 and shows a restart button.
		Run("call MenuManager MenuManager LoadSurvival", "wait 0.1");
		Assert.Equal(1, Gm.playerInfo.GameMode);
		Assert.Equal("SURVIVE", Get<Text>("TEXTMISS").text);
		Assert.True(Obj("btnRestart").activeSelf);
	}

	[Fact]
	public void LocksOpenUpToMaxOpenLevelAndTheChoiceIsKept()
	{
		// MaxOpenLevel 3 hides the locks of levels 2 and 3 but not level 4.
		PlayerPrefs.SetInt("MaxOpenLevel", 3);
		Run("load menu", "wait 0.1");
		Assert.False(Obj("locked2").activeSelf);
		Assert.False(Obj("locked3").activeSelf);
		Assert.True(Obj("locked4").activeSelf);

		// The preLoad calls store the choice in ToGame: action and level for a mission, just the
		// action for survival.
		Run("call MenuManager MenuManager preLoadLevel 3");
		Assert.Equal(("mission", 3), (ToGame.Instance.action, ToGame.Instance.level));
		Run("call MenuManager MenuManager preLoadSurvival");
		Assert.Equal("survival", ToGame.Instance.action);
	}

	[Fact]
	public void TemplateMenuOpensTheLevelAfterOneWithStars()
	{
		// Two stars saved for level 1 show star index 1 but not index 2; level 2 shows its number,
		// and locked level 3 shows none.
		PlayerPrefs.SetInt("levelStars1", 2);
		Run("load menu", "call LevelMenu LANRIDOR.MenuManager btnStart");
		Assert.True(Obj("popupLevels").activeSelf);
		var levels = Object.FindObjectOfType<LANRIDOR.MenuManager>().levelButtons;
		Assert.Equal(20, levels.Length);
		Assert.True(Get<SwipePanelLevel>("panelLevel").enabled);
		Assert.True(levels[0].starsOpened[1].activeSelf);
		Assert.False(levels[0].starsOpened[2].activeSelf);
		Assert.Equal("2", levels[1].textLevelNumber.text);
		Assert.Equal("", levels[2].textLevelNumber.text);

		// Pressing locked level 3 stays in the menu; level 2 loads scene 1 with LevelCurrent 2.
		Run("call btnLevel3 Button Press");
		Assert.Equal(0, Application.loadedLevel);
		Run("call btnLevel2 Button Press");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(2, Gm.playerInfo.LevelCurrent);
	}

	[Fact]
	public void TemplateMenuButtonsStartLevelsAndSurvival()
	{
		// Called in the starting menu, btnLevel saves 4 as LevelCurrent.
		Run("call LevelMenu LANRIDOR.MenuManager btnLevel 4");
		Assert.Equal(4, PlayerPrefs.GetInt("LevelCurrent"));
		Run("load menu", "call LevelMenu LANRIDOR.MenuManager btnSurvival");
		Assert.Equal(1, Gm.playerInfo.GameMode);
	}

	[Fact]
	public void TemplateMenuSoundSwitchedOffStaysOff()
	{
		// Sound switched off hides SoundEffects, still does after a reload, and puts the sound
		// slider at 0.
		Run("call LevelMenu LANRIDOR.MenuManager btnSoundOnOff", "wait 0.1");
		Assert.False(Obj("SoundEffects").activeSelf);
		Run("load menu", "wait 0.1");
		Assert.False(Obj("SoundEffects").activeSelf);
		Assert.Equal(0, Get<Slider>("soundSlider").value);

		// The switch stops the music; the slider brings it back at 0.5 and stops it at 0.01, which
		// holds after a reload until the switch turns it on.
		Run("call LevelMenu LANRIDOR.MenuManager btnMusicOnOff", "wait 0.1");
		Assert.False(Get<AudioSource>("music").enabled);
		Run("call musicSlider Slider set_value 0.5", "wait 0.1");
		Assert.True(Get<AudioSource>("music").enabled);
		Run("call musicSlider Slider set_value 0.01", "wait 0.1", "load menu", "wait 0.1");
		Assert.False(Get<AudioSource>("music").enabled);
		Run("call LevelMenu LANRIDOR.MenuManager btnMusicOnOff", "wait 0.1");
		Assert.True(Get<AudioSource>("music").enabled);
	}

	[Fact]
	public void TemplateMenuSavesVolumesAndControlType()
	{
		// A volume of 0.4 is saved under sound and set on SoundEffects, compared to three decimal
		// places.
		Run("call soundSlider Slider set_value 0.4", "call LevelMenu LANRIDOR.MenuManager SaveSoundValue");
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("sound"), 3);
		Assert.Equal(0.4f, Get<AudioSource>("SoundEffects").volume, 3);
		// Control type 1 shows its image at full alpha, dims type 0 to 0.25 and is saved as 1.
		Run("call LevelMenu LANRIDOR.MenuManager SetControlType 1");
		Assert.Equal(1, Get<Image>("controlType1").color.a);
		Assert.Equal(0.25f, Get<Image>("controlType0").color.a);
		Assert.Equal(1, PlayerPrefs.GetInt("controlType"));
	}
}
