/*
 * Runs one gameplay scene. It keeps the player's progress in a PlayerData struct and moves it to
 * and from PlayerPrefs. It drives the Play, Pause, Win and Lose states through Time.timeScale and
 * the screen objects, and restores the audio settings. Awake applies the saved sound and music
 * toggles to the sliders and records the base effect volumes before entering Play. Update then
 * keeps the toggles in step with the sliders, reads joystick axes while playing and counts toward
 * ads. Every scene change here resets Time.timeScale to 1 first, because the paused states leave
 * it at 0 and the value carries into the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;

public class GameManager : MonoBehaviour 
{
	public enum GameState
	{
		Play,
		Pause,
		Win,
		Lose
	}
	
	/// <summary>
	/// Cached by the Instance getter on first access.
	/// </summary>
	private static GameManager _instance;
	
	public static GameManager Instance
	{
		get
		{
			// Searches the scene with FindObjectOfType only while the cache is null, so a
			// destroyed manager is looked up again; the getter returns null when the scene has
			// none.
			if (_instance == null)
			{
				_instance = FindObjectOfType<GameManager>();
			}
			
			return _instance;
		}
	}

   

    /// <summary>
    /// Serializable so Unity shows and stores it in the inspector. GameMode holds an int compared
    /// against GameMode.Training, and MenuManager writes 1 for survival.
    /// </summary>
    [System.Serializable]
    public struct PlayerData
    {
        public int PLEVEL;
        public int PHEALTH;
        public int PENERGY;
        public int PFOOD;
        public int MyAlly;
        public int MyChildren;
        public int allyAmount;
        public int childAmount;

        public int xpCurrency;

        public int LevelCurrent;
        public int LevelEnded;
        public int GameMode;
    }

    /// <summary>
    /// Read from the "tutor" key: 0 means the tutorial is not done yet, and SaveTutor writes 1.
    /// </summary>
    private int tutor;
    
    public float[] ageHealthMultipliers = new float[] {0.5f, 1, 1, 1,     1000};
    public float[] ageEnergyMultipliers = new float[] {2, 2, 1, 0.5f,     1000};
    public float[] ageFoodMultipliers = new float[] {4, 2, 1, 2,     1000};
    public float[] ageWaterMultipliers = new float[] {4, 1, 1, 1,     1000};
    public float[] ageRegenMultipliers = new float[] {2, 1, 1, 0.25f,     1000};
    public float[] ageDamageMultipliers = new float[] {0.25f, 0.5f, 1, 1,     0};
    public float[] ageSpeedMultipliers = new float[] {0.5f, 1, 1, 0.5f,     2};
    public float[] ageCooldownMultipliers = new float[] {2, 1, 1, 2,     1000};

    public UnityEngine.UI.Text grewUpText;
    public UnityEngine.UI.Text[] mults;
    public GameObject allyDeath;
    
    public Image ageBar;
    public GameObject adsDeadBtn;

    public Text MoneyEarned;
    public GBNHZshow gb;
    public GameObject btnNextLevel;

    /// <summary>
    /// Seconds Update counts down before ad timing starts; while it stays above zero, timeToAds
    /// does not grow.
    /// </summary>
    public float timeFromDamage = 10;

    public GameObject screenGame;
    public GameObject screenPause;
    public GameObject screenWin;
    public GameObject screenLose;

    public GameState gameState;
    public GameObject PL;


    /// <summary>
    /// Seconds of scaled play time gathered toward the next ad; it goes back to 0 after each
    /// ShowNow at 150.
    /// </summary>
    public float timeToAds = 0;
    public string gameURL;



    public Vector2 JoyPos;
    public int age;
    public PlayerData playerInfo;

    public Text CurrencyText;

    public Image xpBar;   
    public GameObject totObj;


	//	Sound Settings
	public Slider soundSlider;		//	Settings Sound Slider
	public Slider musicSlider;		//	Settings Music Slider

    /// <summary>
    /// Base volume of each effect, captured once in Awake so the slider scales from the original
    /// level and does not compound. SoundEffects needs at least 23 entries, because Awake and
    /// SaveSoundValue index it up to this length.
    /// </summary>
    private float[] SoundVolumeBase = new float[23];

	public AudioSource[] SoundEffects;	//	All Sound Effects
	public AudioSource music;			//	Background Music


	public Image imageSoundButton;		//	Image at Settings Menu
	public Image imageMusicButton;		//	Image at Settings Menu

	public Sprite soundEnabled;			//	Soud Enabled Sprite
	public Sprite soundDisabled;		//	Soud Disabled Sprite

	public Sprite musicEnabled;			//	Music Enabled Sprite
	public Sprite musicDisabled;		//	Music Disabled Sprite


	public void SaveSoundValue()
	{
		//	Save Value from Volume Slider!
		PlayerPrefs.SetFloat("sound", soundSlider.value);

        // An effect with a base of 0.8 and a slider at 0.5 plays at 0.4.
        for(int i = 0; i < SoundVolumeBase.Length; i++)
            SoundEffects[i].volume = SoundVolumeBase[i] * soundSlider.value;
	}

	public void SaveMusicValue()
	{
		//	Save Value from Volume Slider!
		PlayerPrefs.SetFloat("music", musicSlider.value);
		music.volume = musicSlider.value;
	}
	

	/// <summary>
	/// Flips sound effects on or off and keeps the "soundOnOff" flag, the button sprite, the slider
	/// and each AudioSource's enabled state in step.
	/// </summary>
	public void btnSoundOnOff()
	{
        //	If Sound Effects setting == true,
        //		setting = false
        //		and hide Sound Effects ON Image

        bool isOn;

		// A missing key reads as 1, so sound counts as on until it is first turned off.
		if(PlayerPrefs.GetInt("soundOnOff", 1) == 0)	//  disabled
		{
			PlayerPrefs.SetInt("soundOnOff", 1);		//  enable
            isOn = true;
			imageSoundButton.sprite = soundEnabled;
            // Setting the slider here matters because Update compares it against 0.05 and would
            // toggle again if it stayed near zero, so a volume saved under that comes back full.
            soundSlider.value = PlayerPrefs.GetFloat("sound");
            if (soundSlider.value < 0.05f) soundSlider.value = 1;
		}
		else
		{
            PlayerPrefs.SetInt("soundOnOff", 0);
            // The slider value is saved before it is zeroed, so the next switch-on can bring it
            // back.
            PlayerPrefs.SetFloat("sound", soundSlider.value);
            isOn = false;
            imageSoundButton.sprite = soundDisabled;
            soundSlider.value = 0;
		}

        foreach(AudioSource AS in SoundEffects)
        {
            AS.enabled = isOn;
        }

	}

	/// <summary>
	/// Same toggle for music, using the "musicOnOff" and "music" keys and a single AudioSource.
	/// </summary>
	public void btnMusicOnOff()
	{
        //	If Music setting == true,
        //		setting = false
        //		and hide Music ON Image

        bool isOn;

        if (PlayerPrefs.GetInt("musicOnOff", 1) == 0)  //  disabled
        {
			PlayerPrefs.SetInt("musicOnOff", 1);		//  enable
			isOn = true;
			imageMusicButton.sprite = musicEnabled;
            musicSlider.value = PlayerPrefs.GetFloat("music");
            if (musicSlider.value < 0.05f) musicSlider.value = 1;

        }
        else
        {
			PlayerPrefs.SetInt("musicOnOff", 0);
            PlayerPrefs.SetFloat("music", musicSlider.value);
            isOn = false;
            imageMusicButton.sprite = musicDisabled;
            musicSlider.value = 0;
        }


        music.enabled = isOn;
    }
    void Start()
    {
        // Only level 2 in Training mode spawns extras. It places five "BotStag" prefabs from
        // Resources around the player, with the integer Random.Range giving offsets from -7 to 6
        // on each axis and a yaw from 0 to 358 degrees.
        if (playerInfo.GameMode == GameMode.Training && playerInfo.LevelCurrent == 2)
        {
            for (int i = 0; i < 5; i++)
            {
                Instantiate(Resources.Load("BotStag") as GameObject, PlayerController.Instance.player.transform.position + new Vector3(Random.Range(-7, 7), Random.Range(-7, 7), Random.Range(-7, 7)), Quaternion.Euler(0, Random.Range(0, 359), 0));
            }
        }
    }

	/// <summary>
	/// Awake runs before the Start methods of the scene's other scripts, so the audio and play
	/// states are set before they begin.
	/// </summary>
	void Awake()
	{
        if(PlayerPrefs.GetInt("soundOnOff", 1) == 1)
        {
			imageSoundButton.sprite = soundEnabled;
			soundSlider.value = PlayerPrefs.GetFloat("sound");
        }
        else
        {
            imageSoundButton.sprite = soundDisabled;
            soundSlider.value = 0;
            foreach (AudioSource AS in SoundEffects)
                AS.enabled = false;
        }
        Debug.Log(PlayerPrefs.GetInt("musicOnOff"));
        // Sound and music default to on when the key is missing.
        if (PlayerPrefs.GetInt("musicOnOff", 1) == 1)
        {
            imageMusicButton.sprite = musicEnabled;
            musicSlider.value = PlayerPrefs.GetFloat("music");
        }
        else
        {
            imageMusicButton.sprite = musicDisabled;
            musicSlider.value = 0;
            music.enabled = false;
        }
        
        // Disabling an AudioSource leaves its volume as it was, so these are the inspector volumes
        // even when sound starts switched off.
        for (int ii = 0; ii < SoundVolumeBase.Length; ii++)
            SoundVolumeBase[ii] = SoundEffects[ii].volume;

        // Entering Play sets Time.timeScale to 1, so a scene loaded while paused starts running.
        ChangeState("Play");
    }

    /// <summary>
    /// Update overwrites this vector every frame while in Play, so a value set here lasts only
    /// outside that state.
    /// </summary>
    public void SetJoy(Vector2 v)
    {
        JoyPos = v;
    }

    // Update is called once per frame
    void Update() 
	{
        // The enabled state of the first effect stands for the whole set. A slider dragged below
        // 0.05 switches sound off, and one raised above 0.05 switches it back on; exactly 0.05
        // triggers neither.
        bool isOn = SoundEffects[0].enabled;
        if (isOn && soundSlider.value < 0.05f)
            btnSoundOnOff();
        if (!isOn && soundSlider.value > 0.05f)
            btnSoundOnOff();

        bool isOnMus = music.enabled;
        if (isOnMus && musicSlider.value < 0.05f)
            btnMusicOnOff();
        if (!isOnMus && musicSlider.value > 0.05f)
            btnMusicOnOff();

        // Time.deltaTime is 0 while Time.timeScale is 0, so paused, won or lost time counts toward
        // neither timer.
        if (timeFromDamage <= 0)
        {
            timeToAds += Time.deltaTime;
            if (timeToAds >= 150)
            {
                GBNHZshow.Instance.ShowNow();
                timeToAds = 0;
            }
        }
        else
            timeFromDamage -= Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.B) && Random.Range(0, 100) < 90)
        {
            FindObjectOfType<AllayManager>().allyDies();
            allyDeath.SetActive(true);
        } 

		// Refreshed every frame from the in-memory value, so rewards appear before they are saved.
		CurrencyText.text = playerInfo.xpCurrency.ToString();
        if(gameState == GameState.Play)
        {
            JoyPos.x = CrossPlatformInputManager.GetAxis("Horizontal");
            JoyPos.y = CrossPlatformInputManager.GetAxis("Vertical");
        }
    }
	
	public void ChangeState(string state)
	{
		// Play sets Time.timeScale to 1 and every other state sets it to 0. An unknown string only
		// logs a warning and leaves the state and the time scale unchanged.
		switch(state)
		{
			case "Play":
				gameState = GameState.Play;
				LANRIDORFlurry.Instance.pSetEventStr("Resumed play");
                Time.timeScale = 1;
			break;
			
			case "Pause":
				gameState = GameState.Pause;
				LANRIDORFlurry.Instance.pSetEventStr("Paused");
                Time.timeScale = 0;
			break;
			
			case "Win":
				gameState = GameState.Win;
				LANRIDORFlurry.Instance.pSetEventStr("Complited mission");
                Time.timeScale = 0;
			break;
			
			case "Lose":
				gameState = GameState.Lose;
				LANRIDORFlurry.Instance.pSetEventStr("Mission failed");
                Time.timeScale = 0;
			break;
			
			default:
				Debug.LogWarning("STATE NOT FOUND!");
				LANRIDORFlurry.Instance.pSetEventStr("somthing strange happened");
			break;
		}
	}

    public void LoadMenu(int lvls)
    {
        // Both branches save and load "menu"; they differ only in the "lvls" value, which is 0 for
        // 0 and 1 for any other argument.
        if (lvls == 0)
        {
            PlayerPrefs.SetInt("lvls", 0);
            SavePlayerData();
            Time.timeScale = 1;
            Application.LoadLevel("menu");
        }
        else
        {
            PlayerPrefs.SetInt("lvls", 1);
            SavePlayerData();
            Time.timeScale = 1;
            Application.LoadLevel("menu");
        }

    }

    public void LevelRestart()
    {
        // Wipes every PlayerPrefs key, including audio settings, currency and MaxOpenLevel, before
        // returning to the menu.
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Application.LoadLevel("menu");
    }

    public void WatchAndRestart()
    {
        // Saves progress and reloads "game 1"; kkkk below does the same without hiding the lose
        // screen first.
        screenLose.SetActive(false);
        SavePlayerData();
        Time.timeScale = 1;
        Application.LoadLevel("game 1");
    }
    public void kkkk()
    {
        SavePlayerData();
        Time.timeScale = 1;
        Application.LoadLevel("game 1");
    }
    public void Reborn()
    {
        // Clears everything and then writes back only the in-memory currency, so that order is
        // what keeps the money.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("xpCurrency", playerInfo.xpCurrency);
        Time.timeScale = 1;
        Application.LoadLevel("game 1");
    }
	
    
    public void LevelNext()
    {
        // At level 10 the number stays the same, and the scene just reloads after saving.
        if (playerInfo.LevelCurrent != 10)
        {
            SavePlayerData();
            playerInfo.LevelCurrent++;
        }
        SavePlayerData();
        Time.timeScale = 1;
        Application.LoadLevel("game 1");
    }



    public void Win()
    {
        // LevelEnded takes the finished level before LevelCurrent is advanced.
        playerInfo.LevelEnded = playerInfo.LevelCurrent;
        // Level 3 pays 100 + 50 × 3 = 250, which is also the figure shown in MoneyEarned.
        playerInfo.xpCurrency += 100 + 50 * playerInfo.LevelCurrent;
        
        MoneyEarned.text = (100 + 50*playerInfo.LevelCurrent).ToString();
        playerInfo.LevelCurrent++;
        GetComponent<AdsControl>().CountWinLose();
        if (playerInfo.GameMode != GameMode.Training)
            btnNextLevel.SetActive(true);
        else
            btnNextLevel.SetActive(false);
        // Saving after the increment lets SavePlayerData raise MaxOpenLevel to the next level.
        SavePlayerData();
        gameState = GameState.Win;
        Time.timeScale = 0;
        screenGame.SetActive(false);
        screenWin.SetActive(true);
        // Stores the time modulo 180, so the value is always from 0 up to but not including 180.
        PlayerPrefs.SetFloat("ADS_Timer", Time.time % 180);

    }
	


	public void Lose()
	{
        // Shows an ad at once, then freezes time and swaps to the lose screen.
        GBNHZshow.Instance.ShowNow ();
        GetComponent<AdsControl>().CountWinLose();
        gameState = GameState.Lose;
		Time.timeScale = 0;

        Debug.Log("Lose");


        screenGame.SetActive(false);
        screenLose.SetActive(true);
        // An active object named "soundWin" with an AudioSource must exist in the scene, or this
        // line throws.
        GameObject.Find("soundWin").GetComponent<AudioSource>().mute = true;

    }

    public void LoadPlayerData()
    {

        // Level and mode keys overwrite the struct only when present, so inspector values stay as
        // defaults otherwise.
        if (PlayerPrefs.HasKey("LevelCurrent"))
            playerInfo.LevelCurrent = PlayerPrefs.GetInt("LevelCurrent");
        Debug.Log(playerInfo.LevelCurrent);
        if (PlayerPrefs.HasKey("LevelEnded"))
            playerInfo.LevelEnded = PlayerPrefs.GetInt("LevelEnded");
        if (PlayerPrefs.HasKey("GAMEMODE"))
            playerInfo.GameMode = PlayerPrefs.GetInt("GAMEMODE");

        // Ally, child and stat keys carry PlayerController.Instance.idTexture as a suffix, so each
        // value is stored per that id, while currency, PLEVEL and PENERGY are shared.
        playerInfo.allyAmount = PlayerPrefs.GetInt("allyAmount" + PlayerController.Instance.idTexture);
        playerInfo.childAmount = PlayerPrefs.GetInt("childAmount" + PlayerController.Instance.idTexture);

        playerInfo.MyAlly = PlayerPrefs.GetInt("MyAlly" + PlayerController.Instance.idTexture);
        playerInfo.MyChildren = PlayerPrefs.GetInt("MyChildren" + PlayerController.Instance.idTexture);
        playerInfo.PLEVEL = PlayerPrefs.GetInt("PLEVEL", 1);
        playerInfo.xpCurrency = PlayerPrefs.GetInt("xpCurrency", 0);        
        playerInfo.PENERGY = PlayerPrefs.GetInt("PENERGY", 50);

        tutor = PlayerPrefs.GetInt("tutor", 0);

        // Each stat level adds 5 to a base of 100, so a saved healthLvl of 4 gives 120. The
        // current value starts full.
        PlayerController.Instance.healthMax = 100 + 5 * PlayerPrefs.GetInt("healthLvl" + PlayerController.Instance.idTexture);
        PlayerController.Instance.healthCurrent = PlayerController.Instance.healthMax;
        PlayerController.Instance.foodMax = 100 + 5 * PlayerPrefs.GetInt("foodLvl"+ PlayerController.Instance.idTexture);
        PlayerController.Instance.foodCurrent = PlayerController.Instance.foodMax;
        PlayerController.Instance.spiritMax = 100+5 * PlayerPrefs.GetInt("waterLvl" + PlayerController.Instance.idTexture);
        PlayerController.Instance.spiritCurrent = PlayerController.Instance.spiritMax;
        PlayerController.Instance.energyMax = 100+5 * PlayerPrefs.GetInt("agilityLvl" + PlayerController.Instance.idTexture);
        PlayerController.Instance.energyCurrent = PlayerController.Instance.energyMax;

        // With the tutorial unfinished, its object is shown and the game paused; otherwise play
        // resumes.
        if (tutor == 0)
        {
            totObj.SetActive(true);
            ChangeState("Pause");
        }
        else
        {
            totObj.SetActive(false);
            ChangeState("Play");
        }
        // A Skill_0 level of 5 with Horn at 1 gives (1 + 0.5) × (1 + 1) = 3.
        GetComponent<PlayerController>().dmg_multiplier = (1 + PlayerPrefs.GetInt("Skill_0_lvl" + PlayerController.Instance.idTexture, 0) / 10f)*(1+PlayerPrefs.GetInt("Horn", 0));
    }

	public void SaveTutor()
	{
        // The "money" check below makes the getMoney grant run once: getMoney sets that key to
        // 100, so later calls see a non-zero value.
        PlayerPrefs.SetInt("tutor", 1);
        int a = PlayerPrefs.GetInt("money", 0);
        if (a == 0 && GetComponent<IfYouBuyItIGiveYouMoney>().enabled)
        {
            GetComponent<IfYouBuyItIGiveYouMoney>().getMoney();
        }
		// Flushes PlayerPrefs to disk right away and does not wait for the application to quit.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Writes progress and per-id counts, but not GameMode; only the menu stores that.
	/// </summary>
	public void SavePlayerData()
	{
        PlayerPrefs.SetInt("LevelCurrent", playerInfo.LevelCurrent);
        PlayerPrefs.SetInt("LevelEnded", playerInfo.LevelEnded);
        // Resets the star count stored for the level after LevelEnded.
        PlayerPrefs.SetInt("levelStars" + (playerInfo.LevelEnded + 1).ToString(), 0);
       
        PlayerPrefs.SetInt("MyChildren" + PlayerController.Instance.idTexture, playerInfo.MyChildren);
        PlayerPrefs.SetInt("MyAlly" + PlayerController.Instance.idTexture, playerInfo.MyAlly);
        PlayerPrefs.SetInt("allyAmount" + PlayerController.Instance.idTexture, playerInfo.allyAmount);
        PlayerPrefs.SetInt("childAmount" + PlayerController.Instance.idTexture, playerInfo.childAmount);
        PlayerPrefs.SetInt("xpCurrency", playerInfo.xpCurrency);
        GetComponent<UpgradeManager>().SavePP();

        // MaxOpenLevel only ever grows, and MenuManager reads it to unlock buttons.
        int maxOpenLevel = PlayerPrefs.GetInt("MaxOpenLevel", 1);
        if (playerInfo.LevelCurrent > maxOpenLevel)
        {
            PlayerPrefs.SetInt("MaxOpenLevel", playerInfo.LevelCurrent);
        }
	}
	public void OpenGameURL(string sURL)
	{
		Application.OpenURL(sURL);
	}

    static Dictionary<string, int> dd;

}
