/*
 * Runs the level-select menu through PlayerPrefs keys that GameManager also reads. On start it
 * loads LevelCurrent, LevelEnded and GAMEMODE, raises MaxOpenLevel when the current level is
 * beyond it, and hides the lock overlay of each opened level. Choosing a level or survival writes
 * the mode and level back and loads the "game 1" scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {

	[System.Serializable]
	public struct PlayerData
	{
		public int LevelCurrent;
		public int LevelEnded;
		public int LevelMax;
        public int GAMEMODE;
	}
	
	public GameObject textLoading;
    public GameObject not;
    public GameObject modes;
    public GameObject lvls;

    public PlayerData playerInfo;

	public GameObject[] locked;
	

	private void SavePlayerData()
	{
		PlayerPrefs.SetInt("LevelCurrent", playerInfo.LevelCurrent);
		PlayerPrefs.SetInt("LevelEnded", playerInfo.LevelEnded);
        PlayerPrefs.SetInt("GAMEMODE", playerInfo.GAMEMODE);

    }

    /// <summary>
    /// Only records the action and level on ToGame.Instance; no scene is loaded here.
    /// </summary>
    public void preLoadLevel(int levelID)
    {
        ToGame.Instance.action = "mission";
        ToGame.Instance.level = levelID;
    }

    public void preLoadSurvival()
    {
        ToGame.Instance.action = "survival";
    }

    public void LoadLevel(int levelID)
    {
        
        // Levels above MaxOpenLevel are ignored silently, so a locked button does nothing.
        if (levelID <= PlayerPrefs.GetInt("MaxOpenLevel",1))
        {
            PlayerPrefs.SetInt("lvls", 0);
            // Mission levels run in Training mode, while LoadSurvival writes 1.
            playerInfo.GAMEMODE = GameMode.Training;
            playerInfo.LevelCurrent = levelID;
            SavePlayerData();
            textLoading.SetActive(true);
            LANRIDORFlurry.Instance.pSetEventStr("Start Level" + levelID.ToString());
            Debug.Log("Level " + levelID.ToString() + " loaded");
            Application.LoadLevel("game 1");
        }
       
    }



    public void LoadSurvival()
    {
        Debug.Log("SURVIVAL MODE ACTIVATED");
        playerInfo.GAMEMODE = 1;
        SavePlayerData();
        textLoading.SetActive(true);
        Application.LoadLevel("game 1");
    }

	
	// Use this for initialization
	void Start () 
	{
		LoadPlayerData();
        // Resets the "lvls" flag each time the menu opens.
        PlayerPrefs.SetInt("lvls", 0);

	}
	
	private void LoadPlayerData()
	{
		if(PlayerPrefs.HasKey("LevelCurrent"))
			playerInfo.LevelCurrent = PlayerPrefs.GetInt("LevelCurrent");
		if(PlayerPrefs.HasKey("LevelEnded"))
			playerInfo.LevelEnded = PlayerPrefs.GetInt("LevelEnded");
        if (PlayerPrefs.HasKey("GAMEMODE"))
            playerInfo.GAMEMODE = PlayerPrefs.GetInt("GAMEMODE");


        int maxOpenLevel = PlayerPrefs.GetInt("MaxOpenLevel",1);
        // MaxOpenLevel defaults to 1 and is lifted to LevelCurrent when the saved level reaches
        // past it.
        if (playerInfo.LevelCurrent >= maxOpenLevel)
        {
            maxOpenLevel = playerInfo.LevelCurrent;
            PlayerPrefs.SetInt("MaxOpenLevel", maxOpenLevel);
        }
        // Starts at 1, so locked[0] is never changed here; with MaxOpenLevel at 3 it hides
        // locked[1] and locked[2]. The array needs at least MaxOpenLevel entries.
        for(int i = 1; i < maxOpenLevel;++i)
        {
            locked[i].SetActive(false);
        }
	}

	public void OpenGameURL(string sURL)
	{
		Application.OpenURL(sURL);
	}

}
