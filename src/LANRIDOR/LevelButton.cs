/*
 * Draws one level-select button from a saved star count and loads that level when pressed.
 * SetStars takes -1 for a locked level, or 0 to 3 for an opened one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LANRIDOR {
	public class LevelButton : MonoBehaviour {
		public int 			levelNumber;
		public Text			textLevelNumber;
		
		public Sprite		spriteButtonOpened;
		public Sprite		spriteButtonLocked;
		public Image		locker;
		public GameObject	needInfo;
		public GameObject	buyLevel;
		public GameObject	starsBack;
		
		public GameObject[] starsOpened;
		public GameObject[] starsLocked;
		public bool[]		needInfoFlags;
		public bool[]		buyLevelFlags;
		
		
		public void LoadLevel () {
			
			Time.timeScale = 1;
			PlayerPrefs.SetInt("LevelCurrent", levelNumber);
			PlayerPrefs.SetInt("GAMEMODE", GameMode.Training);
			Debug.Log("<color=yellow><b><i>Уровень " + levelNumber.ToString() + " загружен</i></b></color>");
			
			Application.LoadLevel("game 1");
		}

		/// <summary>
		/// When locked (-1), the stars and their backdrop are hidden. The info or purchase marker
		/// shows when its flag at index levelNumber - 1 is set, so both flag arrays need one entry
		/// per level. The Button is also disabled.
		/// </summary>
		public void SetStars (int n) {
			if (n == -1) {
				starsBack.SetActive(false);
				needInfo.SetActive(false);
				buyLevel.SetActive(false);
				if (needInfoFlags[levelNumber - 1]) {
					needInfo.SetActive(true);
				}
				if (buyLevelFlags[levelNumber - 1]) {
					buyLevel.SetActive(true);
				}
				GetComponent<Image>().sprite = spriteButtonLocked;
				for (int i = 0; i < 3; i++) {
					starsOpened[i].SetActive(false);
					starsLocked[i].SetActive(false);
				}
				GetComponent<Button>().enabled = false;
				textLevelNumber.text = "";
			}
			else {
				locker.GetComponent<Image>().enabled = false;
				needInfo.SetActive(false);
				buyLevel.SetActive(false);
				GetComponent<Image>().sprite = spriteButtonOpened;
				// With n = 2, slots 0 and 1 show the opened star and hide the locked one. Slot 2
				// hides its opened star, and its locked star keeps whatever state it had.
				for (int i = 0; i <= n - 1; i++) {
					starsLocked[i].SetActive(false);
				}
				for (int i = 0; i < n; i++) {
					starsOpened[i].SetActive(true);
				}
				for (int i = n; i < 3; i++) {
					starsOpened[i].SetActive(false);
				}
				textLevelNumber.text = levelNumber.ToString();
			}
		}
	}
}
