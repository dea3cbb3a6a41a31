/*
 * Runs one level scene. Pausing sets Time.timeScale to 0 and shows the pause, win or lose popup,
 * and each button handler sets it back to 1 before loading the "game 1" or "Menu" scene. Progress
 * lives in PlayerPrefs: "LevelCurrent" picks the level to play, and Win adds the level score to
 * the saved "scores" total and keeps the best star count for each level.
 */
using UnityEngine;

namespace LANRIDOR {
	public class GameManager : MonoBehaviour {
		
		// Game manager for level game
		
		
		[Header("Game Parameters")]
		
		
		public int ScoresOnCurrentLevel;
		
		public int scores;
		public int crystals;
		public int xp;
		
		[Header("GUI")]
		public GameObject popupPause;
		public GameObject popupWin;
		public GameObject popupLose;
		public GameObject popupShop;
		public GameObject[] starsEnabled;
		public GameObject[] starsDisabled;
		
		public UnityEngine.UI.Text textScores;
		
		[Header("Main Camera")]
		public Camera cameraMain;
		public AudioListener cameraAudioListener;
		[Header("Sounds")]
		public AudioSource soundEffects;
		public AudioSource music;
		
		public void OpenGameURL(string sURL) {
			Application.OpenURL(sURL);
		}
		
		public void ButtonRestart() {
			// Time.timeScale is global and survives a scene load, so without this line a restart
			// from a popup would begin frozen.
			Time.timeScale = 1;  
			Application.LoadLevel("game 1");
		}
		
		public void ButtonNextLevel() {
			Debug.Log("<color=yellow><b>Уровень " + (PlayerPrefs.GetInt("LevelCurrent") + 1).ToString() + " загружен</b></color>");
			
			Time.timeScale = 1;
			// At the last level the counter stays the same, so that level loads again.
			if (PlayerPrefs.GetInt("LevelCurrent") < PlayerPrefs.GetInt("levelMax")) {
				PlayerPrefs.SetInt("LevelCurrent", PlayerPrefs.GetInt("LevelCurrent") + 1);
			}
			 
			Application.LoadLevel("game 1");
		}
		
		public void SoundPlay(string s) {
		GameObject.Find(s).GetComponent<AudioSource>().Play();
		}
		public void ButtonMainMenu() {
			Time.timeScale = 1;
			Application.LoadLevel("Menu");
		}
		
		public void ButtonPause(bool pauseOn) {
			
			if (pauseOn) {
				Time.timeScale = 0;
				popupPause.SetActive(true);
			}
			else {
				Time.timeScale = 1;				
				popupPause.SetActive(false);
			}
		}

		public void Win() {
			Time.timeScale = 0;
			int starsNumber = 0;
			
			PlayerPrefs.SetInt("scores", PlayerPrefs.GetInt("scores") + ScoresOnCurrentLevel);
			
			popupWin.SetActive(true);
			
			// A score of 300 or more gives 3 stars, 200 to 299 gives 2, and anything lower, even
			// 0, gives 1. Both star arrays need three entries.
			if (ScoresOnCurrentLevel >= 300) {
				starsNumber = 3;
			}
			else if (ScoresOnCurrentLevel >= 200) {
				starsNumber = 2;
			}
			else {
				starsNumber = 1;
			}
			
			for (int i = 0; i < starsNumber; i++) {
				starsEnabled[i].SetActive(true);
				starsDisabled[i].SetActive(false);
			}
			for (int i = starsNumber; i < 3; i++) {
				starsEnabled[i].SetActive(false);
				starsDisabled[i].SetActive(true);
			}
			
			// The key is per level, such as "levelStars4". A replay that earns fewer stars leaves
			// the saved best as it is.
			if (PlayerPrefs.GetInt("levelStars" + (PlayerPrefs.GetInt("LevelCurrent")).ToString()) < starsNumber) {
				PlayerPrefs.SetInt("levelStars" + (PlayerPrefs.GetInt("LevelCurrent")).ToString(), starsNumber);
			}
		}

		public void Lose() {
			Time.timeScale = 0;
			popupLose.SetActive(true);
		}

		void Awake() {			
			ScoresOnCurrentLevel = 0;
			// Sound counts as on when "soundOnOff" was never saved.
			cameraAudioListener.enabled = (PlayerPrefs.GetInt("soundOnOff", 1) == 1) ? true : false;
		}
	}
}
