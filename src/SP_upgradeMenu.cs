/*
 * Runs the skill upgrade panel for three skins: the shown skin is id (0 to 2), and every level is
 * read from PlayerPrefs as "Skill_{n}_lvl{id}", where n is 0 damage, 1 speed, 2 dash, 3 herd.
 * UpdateWindow turns those levels and the "xpCurrency" balance into price labels, bar fills and
 * button states, and Update calls it every frame unless IfNotBought has locked an unowned skin.
 * Scene 0 is the menu scene; in any other scene the worn skin's levels are also pushed into
 * PlayerController and every btnCd, and GameManager saves after each redraw. BTN_UpgradeSkill
 * spends currency, raises one level and then redraws.
 */
using UnityEngine;
using UnityEngine.UI;

public class SP_upgradeMenu : MonoBehaviour {
	/// <summary>
	/// Levels run from 0 to 5, so each price table needs five entries, one for every step below the
	/// cap.
	/// </summary>
	private const float MAXUPGRADE = 5f;
	private PlayerController playerController;
	private GameManager gameManager;
	public GameObject Lock;
	public Image sqrlImage;
	public Sprite[] Images;
	public Text Text_AvailableSkillPoints;
	public Text Text_SpNeedDamage;
	public Text Text_SpNeedSpeed;
	public Text Text_SpNeedDash;
	public Text Text_SpNeedHerd;
	public Text HerdMaxAmount;
	public Button Button_UpgradeDamage;
	public Button Button_UpgradeSpeed;
	public Button Button_UpgradeDash;
	public Button Button_UpgradeHerd;
	public Image Bar_Damage;
	public Image Bar_Speed;
	public Image Bar_Dash;
	public Image Bar_Herd;
	private int AvailableSP;
	private int UpgradeLevel_Damage;
	private int UpgradeLevel_Speed;
	/// <summary>
	/// Holds skill 2, which the Dash text, button and bar display.
	/// </summary>
	private int UpgradeLevel_Jump;
	private int UpgradeLevel_Herd;
	/// <summary>
	/// Indexed by the current level to give the price of the next step: damage level 0 costs 100
	/// and level 3 costs 175.
	/// </summary>
	private int[] UpgradeDamage_price = new int[] {
		100,
		125,
		150,
		175,
		200
	};
	private int[] UpgradeSpeed_price = new int[] {
		100,
		115,
		130,
		145,
		160
	};
	private int[] UpgradeHerd_price = new int[] {
		100,
		150,
		200,
		250,
		300
	};
	private int[] UpgradeJump_price = new int[] {
		100,
		120,
		140,
		160,
		180
	};
	/// <summary>
	/// Skin shown in the menu, kept between 0 and 2 by NextId and PrevId, and appended to every
	/// per-skin PlayerPrefs key.
	/// </summary>
	private int id;
	/// <summary>
	/// Set by IfNotBought for an unowned skin so the per-frame redraw does not overwrite its
	/// "Bought" labels and disabled buttons.
	/// </summary>
	private bool doNOTUpdate = false;

	// Use this for initialization
	private void Start ()
	{
		UpdateWindow ();
	}

	// Update is called once per frame
	private void Update ()
	{
		if (!doNOTUpdate) {
			UpdateWindow ();
		}

		// Pressing Z removes every saved PlayerPrefs key, so levels, currency and owned skins all
		// fall back to their defaults.
		if (Input.GetKeyDown (KeyCode.Z)) {
			PlayerPrefs.DeleteAll ();
		}

		if (Application.loadedLevel != 0) {
			UpdateStatsInOtherScripts ();
		}
	}

	private void Awake ()
	{
		// In game the menu opens on the worn skin and needs PlayerController and GameManager; in
		// scene 0 it opens on skin 0 and leaves both unset.
		if (Application.loadedLevel != 0) {
			playerController = PlayerController.Instance;
			id = playerController.idTexture;
			switch (playerController.idTexture) {
			case 0:
				break;

			case 1:
				break;

			case 2:
				break;
			}

			gameManager = GameManager.Instance;
			UpdateWindow ();
			UpdateStatsInOtherScripts ();
		} else {
			id = 0;
		}

		// Bars are reset here even in scene 0, where the UpdateWindow call above is skipped.
		Bar_Damage.GetComponent<BarUpdater2> ().SetActiveAll ();
		Bar_Speed.GetComponent<BarUpdater2> ().SetActiveAll ();
		Bar_Dash.GetComponent<BarUpdater2> ().SetActiveAll ();
		Bar_Herd.GetComponent<BarUpdater2> ().SetActiveAll ();
	}

	/// <summary>
	/// Wraps 2 to 0, so Images needs at least three sprites; the lock state is checked after the
	/// redraw so it can override it.
	/// </summary>
	public void NextId ()
	{
		if (id >= 2) {
			id = 0;
		} else {
			id++;
		}

		Debug.Log (id);
		sqrlImage.sprite = Images [id];
		UpdateWindow ();
		IfNotBought ();
	}

	public void PrevId ()
	{
		if (id <= 0) {
			id = 2;
		} else {
			id--;
		}

		Debug.Log (id);

		sqrlImage.sprite = Images [id];
		UpdateWindow ();
		IfNotBought ();
	}

	/// <summary>
	/// In game the lock comes from playerController.boughtTextures; in scene 0 it comes from the
	/// saved "boughtTexture{id}" key (missing counts as locked, but skin 0 is always owned).
	/// </summary>
	private void IfNotBought ()
	{
		// Both branches lock the same way and differ only in where ownership is read.
		if (Application.loadedLevel != 0) {
			if (!playerController.boughtTextures [id]) {
				Lock.SetActive (true);
				Text_SpNeedDamage.text = "Bought";
				Text_SpNeedSpeed.text = "Bought";
				Text_SpNeedDash.text = "Bought";
				Text_SpNeedHerd.text = "Bought";

				Button_UpgradeHerd.interactable = false;
				Button_UpgradeSpeed.interactable = false;
				Button_UpgradeDamage.interactable = false;
				Button_UpgradeDash.interactable = false;
				doNOTUpdate = true;
			} else {
				Lock.SetActive (false);
				doNOTUpdate = false;
				UpdateWindow ();
			}
		} else {
			// The default argument makes skin 0 count as owned when its key was never saved, and
			// every other skin count as unowned.
			if (PlayerPrefs.GetInt ("boughtTexture" + id.ToString (), id == 0 ? 1 : 0) == 0) {
				Lock.SetActive (true);
				Text_SpNeedDamage.text = "Bought";
				Text_SpNeedSpeed.text = "Bought";
				Text_SpNeedDash.text = "Bought";
				Text_SpNeedHerd.text = "Bought";

				Button_UpgradeHerd.interactable = false;
				Button_UpgradeSpeed.interactable = false;
				Button_UpgradeDamage.interactable = false;
				Button_UpgradeDash.interactable = false;
				doNOTUpdate = true;
			} else {
				Lock.SetActive (false);
				doNOTUpdate = false;
				UpdateWindow ();
			}
		}
	}

	public void LvlUP ()
	{
		// Adds one to the saved "AvailableSkillPoints" count; a missing key reads as 0, so the
		// first call stores 1.
		PlayerPrefs.SetInt ("AvailableSkillPoints", PlayerPrefs.GetInt ("AvailableSkillPoints") + 1);
	}

	/// <summary>
	/// Reads every level straight from PlayerPrefs for the shown id, so any change saved elsewhere
	/// shows up on the next call.
	/// </summary>
	private void UpdateWindow ()
	{
		AvailableSP = 0;
		UpgradeLevel_Damage = PlayerPrefs.GetInt ("Skill_0_lvl" + id);
		UpgradeLevel_Speed = PlayerPrefs.GetInt ("Skill_1_lvl" + id);
		UpgradeLevel_Jump = PlayerPrefs.GetInt ("Skill_2_lvl" + id);
		UpgradeLevel_Herd = PlayerPrefs.GetInt ("Skill_3_lvl" + id);

		// A level below 5 shows the next price; level 5 shows "Bought".
		if (PlayerPrefs.GetInt ("Skill_0_lvl" + id) < MAXUPGRADE) {
			Text_SpNeedDamage.text = UpgradeDamage_price [PlayerPrefs.GetInt ("Skill_0_lvl" + id)].ToString ();
		} else {
			Text_SpNeedDamage.text = "Bought";
		}
		if (PlayerPrefs.GetInt ("Skill_1_lvl" + id) < MAXUPGRADE) {
			Text_SpNeedSpeed.text = UpgradeSpeed_price [PlayerPrefs.GetInt ("Skill_1_lvl" + id)].ToString ();
		} else {
			Text_SpNeedSpeed.text = "Bought";
		}
		if (PlayerPrefs.GetInt ("Skill_2_lvl" + id) < MAXUPGRADE) {
			Text_SpNeedDash.text = UpgradeJump_price [PlayerPrefs.GetInt ("Skill_2_lvl" + id)].ToString ();
		} else {
			Text_SpNeedDash.text = "Bought";
		}
		if (PlayerPrefs.GetInt ("Skill_3_lvl" + id) < MAXUPGRADE) {
			Text_SpNeedHerd.text = UpgradeHerd_price [PlayerPrefs.GetInt ("Skill_3_lvl" + id)].ToString ();
		} else {
			Text_SpNeedHerd.text = "Bought";
		}

		// Each bar gets SetActiveAll before SetAmount receives its level.
		Bar_Damage.GetComponent<BarUpdater2> ().SetActiveAll ();
		Bar_Speed.GetComponent<BarUpdater2> ().SetActiveAll ();
		Bar_Dash.GetComponent<BarUpdater2> ().SetActiveAll ();
		Bar_Herd.GetComponent<BarUpdater2> ().SetActiveAll ();

		Bar_Damage.GetComponent<BarUpdater2> ().SetAmount (UpgradeLevel_Damage);
		Bar_Speed.GetComponent<BarUpdater2> ().SetAmount (UpgradeLevel_Speed);
		Bar_Dash.GetComponent<BarUpdater2> ().SetAmount (UpgradeLevel_Jump);
		Bar_Herd.GetComponent<BarUpdater2> ().SetAmount (UpgradeLevel_Herd);

		// A button is enabled only when the skill is below the cap and the balance covers the next
		// price: with 160 currency, speed at level 4 (price 160) is enabled and damage at level 3
		// (price 175) is not.
		if (PlayerPrefs.GetInt ("Skill_0_lvl" + id) < MAXUPGRADE) {
			if (PlayerPrefs.GetInt ("xpCurrency") >= UpgradeDamage_price [PlayerPrefs.GetInt ("Skill_0_lvl" + id)]) {
				Button_UpgradeDamage.interactable = true;
			} else {
				Button_UpgradeDamage.interactable = false;
			}
		} else {
			Button_UpgradeDamage.interactable = false;
		}
		if (PlayerPrefs.GetInt ("Skill_1_lvl" + id) < MAXUPGRADE) {
			if (PlayerPrefs.GetInt ("xpCurrency") >= UpgradeSpeed_price [PlayerPrefs.GetInt ("Skill_1_lvl" + id)]) {
				Button_UpgradeSpeed.interactable = true;
			} else {
				Button_UpgradeSpeed.interactable = false;
			}
		} else {
			Button_UpgradeSpeed.interactable = false;
		}
		if (PlayerPrefs.GetInt ("Skill_2_lvl" + id) < MAXUPGRADE) {
			if (PlayerPrefs.GetInt ("xpCurrency") >= UpgradeJump_price [PlayerPrefs.GetInt ("Skill_2_lvl" + id)]) {
				Button_UpgradeDash.interactable = true;
			} else {
				Button_UpgradeDash.interactable = false;
			}
		} else {
			Button_UpgradeDash.interactable = false;
		}
		if (PlayerPrefs.GetInt ("Skill_3_lvl" + id) < MAXUPGRADE) {
			if (PlayerPrefs.GetInt ("xpCurrency") >= UpgradeHerd_price [PlayerPrefs.GetInt ("Skill_3_lvl" + id)]) {
				Button_UpgradeHerd.interactable = true;
			} else {
				Button_UpgradeHerd.interactable = false;
			}
		} else {
			Button_UpgradeHerd.interactable = false;
		}
		// Saves only outside scene 0, since gameManager is set only there.
		if (Application.loadedLevel != 0) {
			gameManager.SavePlayerData ();	
		} else {
		}
	}

	private void UpdateStatsInOtherScripts ()
	{
		// The worn skin's levels act on the player, whichever skin the menu shows.
		// Example: damage level 3 with Horn 1 gives (1 + 0.3) * 2 = 2.6; Horn defaults to 0, which
		// leaves the factor at 1.
		playerController.dmg_multiplier = (1f + PlayerPrefs.GetInt ("Skill_0_lvl" + playerController.idTexture) / 10f) * (1 + PlayerPrefs.GetInt ("Horn", 0));
		// Skill 2 drives both jump length and cooldown: level 2 gives jumpLenth 7 and
		// CD_multiplier 0.8; speed level 3 gives sprintMultiplier 1.25 + 0.3 = 1.55.
		playerController.jumpLenth = 5 + PlayerPrefs.GetInt ("Skill_2_lvl" + playerController.idTexture);
		playerController.sprintMultiplier = 1.25f + 0.1f * PlayerPrefs.GetInt ("Skill_1_lvl" + playerController.idTexture);
		playerController.runSpeed_multiplier = 1f;
		// Every btnCd in the scene gets the same factor.
		btnCd[] cds = FindObjectsOfType<btnCd> ();
		foreach (btnCd cd in cds) {
			cd.CD_multiplier = 1f - PlayerPrefs.GetInt ("Skill_2_lvl" + playerController.idTexture) / 10f;
		}
	}

	/// <summary>
	/// The key uses the menu's id, so the upgrade goes to the shown skin even when another is worn;
	/// the balance check lives in UpdateWindow, which disables buttons the player cannot afford.
	/// </summary>
	public void BTN_UpgradeSkill (int index)
	{

		string skillIndex = "Skill_" + index + "_lvl" + id;
		int price = 0;
		if (index == 0) {
			if (PlayerPrefs.GetInt (skillIndex) < MAXUPGRADE) {
				price = UpgradeDamage_price [PlayerPrefs.GetInt (skillIndex)];
			}
		} else if (index == 1) {
			if (PlayerPrefs.GetInt (skillIndex) < MAXUPGRADE) {
				price = UpgradeSpeed_price [PlayerPrefs.GetInt (skillIndex)];
			}
		} else if (index == 2) {
			if (PlayerPrefs.GetInt (skillIndex) < MAXUPGRADE) {
				price = UpgradeJump_price [PlayerPrefs.GetInt (skillIndex)];
			}
		} else if (index == 3) {
			if (PlayerPrefs.GetInt (skillIndex) < MAXUPGRADE) {
				price = UpgradeHerd_price [PlayerPrefs.GetInt (skillIndex)];
			}
		} 
		// A skill already at level 5 keeps price 0 and is still raised by one.
		PlayerPrefs.SetInt (skillIndex, PlayerPrefs.GetInt (skillIndex) + 1);
		PlayerPrefs.SetInt ("xpCurrency", PlayerPrefs.GetInt ("xpCurrency") - price);

		if (Application.loadedLevel != 0) {
			// Copied into playerInfo before UpdateWindow calls SavePlayerData.
			gameManager.playerInfo.xpCurrency = PlayerPrefs.GetInt ("xpCurrency");
		}
		UpdateWindow ();
		if (Application.loadedLevel != 0) {
			UpdateStatsInOtherScripts ();
		}
		// In game the worn skin's extra ally goes to playerInfo; otherwise it is saved per skin
		// as "allyAmount{id}".
		if (index == 3) {//herd upgrade
			if (Application.loadedLevel != 0 && id == playerController.idTexture) {
				gameManager.playerInfo.allyAmount++;
			} else {
				PlayerPrefs.SetInt ("allyAmount" + id, PlayerPrefs.GetInt ("allyAmount" + id) + 1);
			}
			
		}

		// Reports the skill index as an analytics event and lets AdsControl count the upgrade.
		FindObjectOfType<LANRIDORFlurry> ().pSetEventKeyVal ("Player upgraded skill", index.ToString ());
		AdsControl.Instance.CountUpgrades ();
	}

	public void BTN_BuyExp ()
	{
		// The cost of 200 is only taken in the game, when the balance covers it.
		if (Application.loadedLevel != 0 && gameManager.playerInfo.xpCurrency >= 200) {
			gameManager.playerInfo.xpCurrency -= 200;
			playerController.UpdateStatsNow ();
		}

		UpdateWindow ();

		FindObjectOfType<LANRIDORFlurry> ().pSetEventStr ("Buy Exp for money");
	}
}
