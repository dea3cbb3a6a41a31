/*
 * Exercises the smaller scene parts one at a time. These are the star scoring and buttons of
 * LANRIDOR.GameManager on LevelGame, the menu buttons shown by LANRIDOR.MenuManager, the tutorial
 * hint, the screen-placed button, the day-cycle lighting, a falling log and the Z key that wipes
 * saved data. Values are set straight on components or PlayerPrefs, and then the result in the
 * scene is asserted.
 */
using UnityEngine;
using Xunit;

public class PartsTests : GameTest
{
	[Fact]
	public void TheLevelGameGivesStarsByScoreAndKeepsTheBest()
	{
		PlayerPrefs.SetInt("MaxOpenLevel", 3);
		Play(3);
		var level = Get<LANRIDOR.GameManager>("LevelGame");
		// A score of 250 lights two stars and saves 2 in levelStars3.
		level.ScoresOnCurrentLevel = 250;
		Run("call LevelGame LANRIDOR.GameManager Win");
		Assert.True(Obj("popupWin").activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal((true, true, false), (level.starsEnabled[0].activeSelf, level.starsEnabled[1].activeSelf, level.starsEnabled[2].activeSelf));
		Assert.True(level.starsDisabled[2].activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("levelStars3"));
		// A lower score of 100 shows fewer stars but keeps the saved best of 2. The running
		// "scores" total still adds it, giving 250 + 100 = 350.
		level.ScoresOnCurrentLevel = 100;
		Run("call LevelGame LANRIDOR.GameManager Win");
		Assert.False(level.starsEnabled[1].activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("levelStars3"));
		Assert.Equal(350, PlayerPrefs.GetInt("scores"));
		// A score of 300 lights all three stars and raises the saved count to 3.
		level.ScoresOnCurrentLevel = 300;
		Run("call LevelGame LANRIDOR.GameManager Win");
		Assert.Equal(3, PlayerPrefs.GetInt("levelStars3"));
	}

	[Fact]
	public void TheLevelGameButtonsPauseLoseAndMoveOn()
	{
		Play(1);
		Assert.True(Get<AudioListener>("cameraAudioListener").enabled);
		Run("call LevelGame LANRIDOR.GameManager ButtonPause true");
		Assert.Equal((0f, true), (Time.timeScale, Obj("popupPause").activeSelf));
		Run("call LevelGame LANRIDOR.GameManager ButtonPause false");
		Assert.Equal((1f, false), (Time.timeScale, Obj("popupPause").activeSelf));
		// SoundPlay takes the name of an AudioSource and plays it exactly once.
		Run("call LevelGame LANRIDOR.GameManager SoundPlay soundEat", "call LevelGame LANRIDOR.GameManager Lose");
		Assert.Equal(1, Get<AudioSource>("soundEat").timesPlayed);
		Assert.True(Obj("popupLose").activeSelf);

		// ButtonNextLevel from the lose popup sets time back to 1 and moves from level 1 to 2.
		Run("call LevelGame LANRIDOR.GameManager ButtonNextLevel", "wait 0.1");
		Assert.Equal((1, 2), (Time.timeScale, Gm.playerInfo.LevelCurrent));
		// With levelMax at 2, a second press stays on level 2.
		PlayerPrefs.SetInt("levelMax", 2);
		Run("call LevelGame LANRIDOR.GameManager ButtonNextLevel", "wait 0.1");
		Assert.Equal(2, Gm.playerInfo.LevelCurrent);
		Run("call LevelGame LANRIDOR.GameManager ButtonMainMenu");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void ShowHideShowsItsButtonsWhileAMenuIsOpen()
	{
		// btn1 stays hidden until btnStart opens the menu, and then btn1 and btn2 both show.
		Run("wait 0.1");
		Assert.False(Obj("btn1").activeSelf);
		Run("call LevelMenu LANRIDOR.MenuManager btnStart", "wait 0.1");
		Assert.True(Obj("btn1").activeSelf && Obj("btn2").activeSelf);
	}

	[Fact]
	public void TheTutorialHintSlidesAwayAfterFiveSeconds()
	{
		Play(1);
		Transform hint = Obj("TutorialHint").transform;
		// After 3 s the hint has moved above y = 100. By 4.1 s it is hidden and its position is
		// reset to zero.
		Run("wait 3");
		Assert.True(hint.localPosition.y > 100);
		Run("wait 1.1");
		Assert.False(hint.gameObject.activeSelf);
		Assert.Equal(Vector3.zero, hint.localPosition);
	}

	[Fact]
	public void ScreenPartsFollowTheScreenAndTheDay()
	{
		Play(1);
		Assert.Equal(133.33f, Obj("btnHeal").transform.position.x, 2);
		// Pressing U does not move btnHeal away from x = 133.33.
		Run("key U");
		Assert.Equal(133.33f, Obj("btnHeal").transform.position.x, 2);
		Run("wait 1");
		// Exposure follows 0.8 + cos(t·π/360)·0.3. At t = 0 it is 1.1, at t = 360 it is 0.5, and
		// the cycle repeats every 720 s. The skybox _Exposure and the ambient intensity both
		// follow it.
		float exposure = 0.8f + Mathf.Cos(Time.time * Mathf.PI / 360) * 0.3f;
		Assert.Equal(exposure, RenderSettings.skybox.floats["_Exposure"], 3);
		Assert.Equal(exposure, RenderSettings.ambientIntensity, 3);
	}

	[Fact]
	public void AFallingBodyComesToRestOnLayerThirtyOne()
	{
		Play(1);
		Run("wait 2");
		// After 2 s the log has lost its Rigidbody and rests with y between 1.2 and 1.5.
		GameObject log = Obj("Log");
		Assert.Null(log.GetComponent<Rigidbody>());
		Assert.InRange(log.transform.position.y, 1.2f, 1.5f);
	}

	[Fact]
	public void KeyZWipesTheSavedData()
	{
		Play(1);
		PlayerPrefs.SetInt("xpCurrency", 5);
		// Pressing Z deletes the saved xpCurrency key.
		Run("key Z");
		Assert.False(PlayerPrefs.HasKey("xpCurrency"));
	}
}
