/*
 * Drives the skill upgrade menu, opened from the main menu with "load menu" or in a level through
 * btnShop. Each skill button spends xpCurrency at the next price in its table, raises a level
 * stored in PlayerPrefs and disables itself when the money or the table runs out. Skill levels are
 * kept per skin, which NextId and PrevId switch between. The skins not bought are locked.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests : GameTest
{
	[Fact]
	public void AnUpgradeIsBoughtAtItsPriceAndRefusedWithoutTheMoney()
	{
		// With 150, the first damage level costs 100, leaving 50, and the next price shown is 125.
		PlayerPrefs.SetInt("xpCurrency", 150);
		Run("load menu", "wait 0.1", "call Button_UpgradeDamage Button Press", "wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("Skill_0_lvl0"));
		Assert.Equal(50, PlayerPrefs.GetInt("xpCurrency"));
		Assert.Equal("125", Get<Text>("Text_SpNeedDamage").text);
		Assert.Equal("50", Get<Text>("moneyText").text);

		// With 50 left, the second press is refused and the button is disabled. BTN_BuyExp spends
		// nothing.
		Run("call Button_UpgradeDamage Button Press", "wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("Skill_0_lvl0"));
		Assert.False(Get<Button>("Button_UpgradeDamage").interactable);
		Run("call SP_upgradeMenu SP_upgradeMenu BTN_BuyExp");
		Assert.Equal(50, PlayerPrefs.GetInt("xpCurrency"));
	}

	[Fact]
	public void EachSkillClimbsItsPriceTableUpToBought()
	{
		// 3100 is exactly five levels of each skill: 750 for damage, 650 for speed, 700 for dash
		// and 1000 for herd. After the presses the balance ends at 0.
		PlayerPrefs.SetInt("xpCurrency", 750 + 650 + 700 + 1000);
		Run("load menu", "wait 0.1");
		for (int i = 0; i < 5; i++)
			Run("call Button_UpgradeDamage Button Press", "call Button_UpgradeSpeed Button Press",
				"call Button_UpgradeDash Button Press", "call Button_UpgradeHerd Button Press", "wait 0.1");
		Assert.Equal(0, PlayerPrefs.GetInt("xpCurrency"));
		Assert.Equal("Bought", Get<Text>("Text_SpNeedHerd").text);
		Assert.False(Get<Button>("Button_UpgradeSpeed").interactable);
		// Five herd levels save allyAmount0 as 5, and the fifth dash cell shows the on sprite.
		Assert.Equal(5, PlayerPrefs.GetInt("allyAmount0"));
		BarUpdater2 dash = Get<BarUpdater2>("Bar_Dash");
		Assert.Equal(dash.onImage, dash.cells[4].sprite);
	}

	[Fact]
	public void ASkinNotBoughtIsLocked()
	{
		PlayerPrefs.SetInt("xpCurrency", 500);
		PlayerPrefs.SetInt("boughtTexture2", 1);
		// NextId moves to skin 1, which has no boughtTexture1 flag. It shows the lock, and its
		// button reads "Bought" and is disabled.
		Run("load menu", "wait 0.1", "call SP_upgradeMenu SP_upgradeMenu NextId", "wait 0.1");
		Assert.True(Obj("Lock").activeSelf);
		Assert.Equal("Bought", Get<Text>("Text_SpNeedDamage").text);
		Assert.False(Get<Button>("Button_UpgradeDamage").interactable);
		// Skin 2, saved as bought, is unlocked and can upgrade. Going back, skin 1 is locked again
		// and skin 0 is unlocked.
		Run("call SP_upgradeMenu SP_upgradeMenu NextId", "wait 0.1");
		Assert.False(Obj("Lock").activeSelf);
		Assert.True(Get<Button>("Button_UpgradeDamage").interactable);
		Run("call SP_upgradeMenu SP_upgradeMenu PrevId", "wait 0.1");
		Assert.True(Obj("Lock").activeSelf);
		Run("call SP_upgradeMenu SP_upgradeMenu PrevId", "wait 0.1");
		Assert.False(Obj("Lock").activeSelf);
	}

	[Fact]
	public void InTheGameTheLevelsActOnThePlayer()
	{
		PlayerPrefs.SetInt("xpCurrency", 1000);
		PlayerPrefs.SetInt("boughtTexture1", 1);
		Play(1);
		// One level each of dash, speed and herd costs 300 in total, leaving 700. The player gets
		// jump 6, sprint 1.35, heal cooldown multiplier 0.9 and one ally at once.
		Run("call btnShop Button Press", "wait 0.1", "call Button_UpgradeDash Button Press", "call Button_UpgradeSpeed Button Press", "call Button_UpgradeHerd Button Press", "wait 0.1");
		Assert.Equal(6, Player.jumpLenth);
		Assert.Equal(1.35f, Player.sprintMultiplier, 3);
		Assert.Equal(0.9f, Get<btnCd>("btnHeal").CD_multiplier, 3);
		Assert.Equal(1, Gm.playerInfo.allyAmount);
		Assert.Equal(700, Gm.playerInfo.xpCurrency);
		// BTN_BuyExp costs 200, taking the currency from 700 to 500, and LvlUP saves one skill
		// point.
		Run("call SP_upgradeMenu SP_upgradeMenu BTN_BuyExp");
		Assert.Equal(500, Gm.playerInfo.xpCurrency);
		Run("call SP_upgradeMenu SP_upgradeMenu LvlUP");
		Assert.Equal(1, PlayerPrefs.GetInt("AvailableSkillPoints"));
		// After NextId the herd press is saved as allyAmount1, while the live jump and ally values
		// stay at 6 and 1.
		Run("call SP_upgradeMenu SP_upgradeMenu NextId", "call Button_UpgradeHerd Button Press", "wait 0.1");
		Assert.Equal((6, 1, 1), (Player.jumpLenth, Gm.playerInfo.allyAmount, PlayerPrefs.GetInt("allyAmount1")));
	}

	[Fact]
	public void LiveCurrencyShowsBeforeItIsSaved()
	{
		Play(1);
		// The label shows the live in-game currency before anything is saved.
		Gm.playerInfo.xpCurrency = 321;
		Run("wait 0.1");
		Assert.Equal("321", Get<Text>("text").text);
	}
}
