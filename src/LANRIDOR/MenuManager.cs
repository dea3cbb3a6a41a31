/*
 * Sets up and drives the main menu. On Awake it writes default PlayerPrefs, unlocks levels from
 * saved stars, clones one button per level, lays out the level grid and restores the sound, music
 * and control settings. Button handlers then start a level in the "game 1" scene or switch popups.
 * Sound and music each keep two saved values: an on/off flag and a slider volume. Update watches
 * both sliders, so dragging one below 0.05 switches that channel off and raising it above 0.05
 * switches it on.
 */
using UnityEngine;

namespace LANRIDOR {
	public class MenuManager : MonoBehaviour {
		
		// Game manager for Main Menu
		[Header("Game Parameters")]
		public int LevelMax = 5;
		public int scores;
		public int crystals;
		public int xp;
		
		[Header("GUI")]
		public GameObject popupMainMenu;
		public GameObject popupLevels;
		public GameObject popupOptions;
		public GameObject textLoading;
		public GameObject textLoadingLevel;
		
		public UnityEngine.UI.Text textScores;
		public UnityEngine.UI.Text textCrystals;
		public UnityEngine.UI.GridLayoutGroup panelLevel;
		public SwipePanelLevel panelLevelSwipe;
		public UnityEngine.UI.Image[] controlTypeImage;
		
		[Header("Button Audio On/Off")]
		public UnityEngine.UI.Image	imageSoundButton;
		public UnityEngine.UI.Image	imageMusicButton;
		public Sprite		soundEnabled;
		public Sprite		soundDisabled;
		public Sprite		musicEnabled;
		public Sprite		musicDisabled;
		public UnityEngine.UI.Slider	soundSlider;
		public UnityEngine.UI.Slider	musicSlider;
		public float	soundValue;
		public float	musicValue;
		public GameObject	SoundEffects;
		
		[Header("Buttons Select Level")]
		public GameObject panelLevels;
		public GameObject levelButton;
		public LevelButton[] levelButtons;
		
		
		[Header("Main")]
		public Camera cameraMain;
		public AudioListener cameraAudioListener;
		public AudioSource soundEffects;
		public AudioSource music;
		public bool	soundOn;
		public bool	musicOn;
		public int	controlType;
		private float ftimer;
		
		[Header("IAP")]
		public GameObject iapMessage;
		public GameObject iapMessageGold;
		public GameObject shop;
		
		public void OpenGameURL(string sURL) {
			Application.OpenURL(sURL);
		}
		
		public void btnQuit() {
			Application.Quit();                                    
		}
		
		public void btnStart() {     
			Time.timeScale = 1; 
			shop.SetActive(false);
			
			// With only one level, the picker is skipped and level 1 loads at once.
			if (PlayerPrefs.GetInt("levelMax") == 1) {
				PlayerPrefs.SetInt("LevelCurrent", 1);
				textLoading.SetActive(true);
				Application.LoadLevel("game 1");
			}
			else {
				popupMainMenu.SetActive(false);
				popupLevels.SetActive(true);
			}			
		}
		public void btnLevel(int n) {
			Debug.Log("<color=yellow><b>Уровень " + n.ToString() + " загружен</b></color>");
			
			Time.timeScale = 1;
			PlayerPrefs.SetInt("LevelCurrent", n);
			textLoadingLevel.SetActive(true);
			
			Application.LoadLevel("game 1");
		}
		public void btnSurvival() {
			PlayerPrefs.SetInt("GAMEMODE", 1);
			Application.LoadLevel("game 1");
		}
		
		public void PlayerPrefsLoad() {
			// Rewritten from the inspector value on every menu start, so GameManager's next-level
			// limit follows it.
			PlayerPrefs.SetInt("levelMax", LevelMax);
			
			if (!PlayerPrefs.HasKey("sound"))
				PlayerPrefs.SetFloat("sound", 1);
			if (!PlayerPrefs.HasKey("music"))
				PlayerPrefs.SetFloat("music", 1);
			if (!PlayerPrefs.HasKey("scores"))
				PlayerPrefs.SetInt("scores", 0);
			if (!PlayerPrefs.HasKey("LevelCurrent"))
				PlayerPrefs.SetInt("LevelCurrent", 0);
			// Level 1 gets 0 stars up front, which marks it as opened so it can be played first.
			if (!PlayerPrefs.HasKey("levelStars1"))
				PlayerPrefs.SetInt("levelStars1", 0);
			
			// A missing star key becomes -1, which means locked. A level with at least one star
			// opens the next one by raising its -1 to 0: levelStars1 = 2 with levelStars2 = -1
			// makes levelStars2 equal 0. The last level has no next level and is skipped.
			for (int i = 1; i <= LevelMax; i++) {
				if (!PlayerPrefs.HasKey("levelStars" + i.ToString())) {
					PlayerPrefs.SetInt("levelStars" + i.ToString(), -1);
				}
				else if (PlayerPrefs.GetInt("levelStars" + i.ToString()) > 0 && i != PlayerPrefs.GetInt("levelMax")) {
					if (PlayerPrefs.GetInt("levelStars" + (i + 1).ToString()) == -1) {
						PlayerPrefs.SetInt("levelStars" + (i + 1).ToString(), 0);
					}
				}
			}
			
			if (LevelMax != 1) {
				levelButtons = new LevelButton[LevelMax];
				// The scene's own button becomes level 1, and its copies fill the slots for levels
				// 2 onward.
				levelButtons[0] = levelButton.GetComponent<LevelButton>();
				for (int i = 2; i <= LevelMax; i++) {
					GameObject tempButton = Instantiate(levelButton);
					tempButton.transform.parent = panelLevels.transform;
					tempButton.name = "btnLevel" + i.ToString();
					tempButton.GetComponent<LevelButton>().levelNumber = i;
					tempButton.GetComponent<LevelButton>().textLevelNumber.text = i.ToString();
					// Setting transform.parent keeps the world scale, so the local scale is put
					// back to 1.
					tempButton.transform.localScale = new Vector3(1, 1, 1);
					levelButtons[i - 1] = tempButton.GetComponent<LevelButton>();
				}
				LoadLevelButtons();
			}
			
			
			SoundEffects.SetActive((PlayerPrefs.GetInt("soundOnOff", 1) == 1) ? true : false);
			
			if (SoundEffects.activeInHierarchy) {
				imageSoundButton.sprite = soundEnabled;
				soundSlider.value = PlayerPrefs.GetFloat("sound");
			}
			else {
				imageSoundButton.sprite = soundDisabled;
				soundSlider.value = 0;
			}
			
			music.enabled = (PlayerPrefs.GetInt("musicOnOff", 1) == 1) ? true : false;
			if (music.enabled) {
				imageMusicButton.sprite = musicEnabled;
				musicSlider.value = PlayerPrefs.GetFloat("music");
			}
			else {
				imageMusicButton.sprite = musicDisabled;
				musicSlider.value = 0;
			}
			
			// Up to 4 levels sit in one centred line nudged up by a tenth of the screen width.
			// Levels 5 to 8 use two centred lines, and 9 or more use two lines that swipe.
			if (LevelMax <= 4) {
				panelLevel.transform.position += new Vector3(0, Screen.width / 10, 0);
				panelLevel.constraintCount = 1;
				panelLevel.childAlignment = TextAnchor.MiddleCenter;
				panelLevelSwipe.enabled = false; 
			}
			else if (LevelMax < 9) {
				panelLevel.constraintCount = 2;
				panelLevel.childAlignment = TextAnchor.MiddleCenter;
				panelLevelSwipe.enabled = false; 
			}
			else if (LevelMax > 8) {
				panelLevel.constraintCount = 2;
				panelLevelSwipe.enabled = true; 
				// LevelMax / 2 is integer division. With 9 levels and a screen 1080 tall: 9 / 2 =
				// 4, then 4 * 1080 / 4.5 = 960, and 1080 * 1.33 - 960 = 476.4.
				panelLevelSwipe.leftBorderX = Screen.height * 1.33f - LevelMax / 2 * Screen.height / 4.5f;
			}
			
			SetControlType(PlayerPrefs.GetInt("controlType", 0));
		}
		
		public void LoadLevelButtons() {
			for (int i = 0; i < LevelMax; i++) {
				levelButtons[i].SetStars(PlayerPrefs.GetInt("levelStars" + (i + 1).ToString()));
			}
		}
		
		public void btnSoundOnOff() {
			bool sound;
			
			// Switching off stores the slider volume in "sound" and then drops the slider to 0.
			// That is under Update's 0.05 mark, so Update leaves the sound off.
			if (PlayerPrefs.GetInt("soundOnOff", 1) == 0) {
				PlayerPrefs.SetInt("soundOnOff", 1);
				sound = true;
				imageSoundButton.sprite = soundEnabled;
				soundSlider.value = PlayerPrefs.GetFloat("sound");
				// A volume saved under Update's switch-off mark (0.05) comes back full, or Update
				// would switch the sound off again.
				if (soundSlider.value < 0.05f) soundSlider.value = 1;
			}
			else {
				PlayerPrefs.SetInt("soundOnOff", 0);
				PlayerPrefs.SetFloat("sound", soundSlider.value);
				sound = false;
				imageSoundButton.sprite = soundDisabled;
				soundSlider.value = 0;
			}
			
			SoundEffects.SetActive(sound);
		}
		/// <summary>
		/// Works the same way as btnSoundOnOff, but toggles the music AudioSource's enabled flag
		/// instead of a GameObject.
		/// </summary>
		public void btnMusicOnOff() {
			bool music2;
			
			if (PlayerPrefs.GetInt("musicOnOff", 1) == 0) {
				PlayerPrefs.SetInt("musicOnOff", 1);
				music2 = true;
				imageMusicButton.sprite = musicEnabled;
				musicSlider.value = PlayerPrefs.GetFloat("music");
				if (musicSlider.value < 0.05f) musicSlider.value = 1;
			}
			else {
				PlayerPrefs.SetInt("musicOnOff", 0);
				PlayerPrefs.SetFloat("music", musicSlider.value);
				music2 = false;
				imageMusicButton.sprite = musicDisabled;
				musicSlider.value = 0;
			}
			
			music.enabled = music2;
		}
		
		void Awake() {
			PlayerPrefsLoad();
		}
		
		public void SaveSoundValue () {
			PlayerPrefs.SetFloat("sound", soundSlider.value);
			SoundEffects.GetComponent<AudioSource>().volume = soundSlider.value;
		}
		
		public void SaveMusicValue () {
			PlayerPrefs.SetFloat("music", musicSlider.value);
			music.volume = musicSlider.value;
		}
		
		public void SetControlType(int n) {
			controlType = n;
			for (int i = 0; i < controlTypeImage.Length; i++) {
				// Every choice is dimmed to a quarter of full alpha, then the chosen one is drawn
				// opaque. n must be a valid index into controlTypeImage.
				controlTypeImage[i].color = new Color(1, 1, 1, 0.25f);
			}
			controlTypeImage[controlType].color = new Color(1, 1, 1, 1);
			PlayerPrefs.SetInt("controlType", controlType);
		}
		
		
		void Update() {
			if (SoundEffects.activeInHierarchy)				
				soundOn = true;
			else
				soundOn = false;
			
			// On/Off using slider
			if (soundOn && soundSlider.value < 0.05f) {
				btnSoundOnOff();
			}
			if (!soundOn && soundSlider.value > 0.05f) {
				btnSoundOnOff();
			}
			
			if (music.enabled)
				musicOn = true;
			else
				musicOn = false;
			if (musicOn && musicSlider.value < 0.05f) {
				btnMusicOnOff();
			}
			if (!musicOn && musicSlider.value > 0.05f) {
				btnMusicOnOff();
			}
			
			// Unscaled time keeps counting even when timeScale is 0.
			ftimer += Time.unscaledDeltaTime;
		}
	}
}
