/*
 * Checks fighting, kill rewards, eating, drinking and carrying food in mission levels. Player
 * actions are called on the PlayerController of the GameManager object or come from pressing the
 * named buttons. Bots are placed at Player.trForward or by GameTest.Spawn, and Turn and Walk move
 * the horse until it reaches the level's food or water. The tests then read currency, counters,
 * bars and missions.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightAndFoodTests : GameTest
{
	[Fact]
	public void ACalmBotKilledPaysTwentyFive()
	{
		Play(1);
		// The stag already in level 1 is attacked without moving; one hit shows the enemy bar and
		// leaves 20 health.
		BotController stag = Get<BotController>("BotStag");
		Run("call GameManager PlayerController PlayerAttack", "wait 0.1");
		Assert.True(Obj("barEnemy").activeSelf);
		Assert.Equal(20, stag.healthCurrent);
		// The third attack, a second after the second, kills it, paying 25 and counting one calm
		// kill and one mission kill; 2.5 seconds later it is gone.
		Run("wait 1", "call GameManager PlayerController PlayerAttack", "wait 1", "call GameManager PlayerController PlayerAttack", "wait 0.1");
		Assert.Equal(25, Gm.playerInfo.xpCurrency);
		Assert.Equal(1, Player.currentUnagressive);
		Assert.Equal(1, Gm.GetComponent<MissionManager>().killCurrent);
		Run("wait 2.5");
		Assert.True(stag == null);
	}

	[Fact]
	public void SpecialMovesHitHarderAndHealCostsEnergy()
	{
		Play(1);
		BotController stag = Get<BotController>("BotStag");
		// One swipe takes the stag to 10 health, locks its button and leaves 55 energy.
		Run("call btnSwipe Button Press");
		Assert.Equal(10, stag.healthCurrent);
		Assert.False(Get<Button>("btnSwipe").interactable);
		Assert.Equal(55, Player.energyCurrent);

		Run("wait 1");
		// A fox 1.8 units back along world z from the player drops to 10 health from
		// btnBeckAttack.
		BotController fox = Spawn("BotFox", Player.player.transform.position - 1.8f * Vector3.forward);
		Run("wait 0.1", "call btnBeckAttack Button Press");
		Assert.Equal(10, fox.healthCurrent);

		Player.healthCurrent = 10;
		Player.energyCurrent = 100;
		// Healing turns 10 health into 60 for 80 energy (100 to 20), and the button unlocks within
		// 3.1 seconds.
		Run("call btnHeal Button Press");
		Assert.Equal(60, Player.healthCurrent);
		Assert.Equal(20, Player.energyCurrent);
		Run("wait 3.1");
		Assert.True(Get<Button>("btnHeal").interactable);
	}

	[Fact]
	public void KillRewardsCountPredatorsFoxesBearsAndTheBoss()
	{
		// Level 6 starts only once MaxOpenLevel reaches 6.
		PlayerPrefs.SetInt("MaxOpenLevel", 6);
		Play(6);
		Turn(2);
		BotController fox = Spawn("BotFox", Player.trForward.position);
		// Bots spawned with 0 health die on the next frame; fox, bear and wolf each add 50, so
		// currency runs 50, 100, 150.
		fox.healthCurrent = 0;
		Run("wait 0.1");
		Assert.Equal((50, 1, 1), (Gm.playerInfo.xpCurrency, Player.currentAgressive, Player.currentFox));
		BotController bear = Spawn("BotBear", Player.trForward.position);
		bear.healthCurrent = 0;
		Run("wait 0.1");
		Assert.Equal((100, 2, 1), (Gm.playerInfo.xpCurrency, Player.currentAgressive, Player.currentBear));
		BotController wolf = Spawn("BotWolf", Player.trForward.position);
		wolf.healthCurrent = 0;
		Run("wait 0.1");
		Assert.Equal((150, 1, 0), (Gm.playerInfo.xpCurrency, Player.currentWofs, Player.currentUnagressive));
		Run("wait 2");
		BotController boss = Get<BotController>("Boss");
		boss.transform.position = Player.trForward.position;
		boss.healthCurrent = 10;
		// The Boss, moved in front with 10 health, dies from one attack; 500 + 400 are added to
		// the 150 already held, 1050 in all, and screenWin opens.
		Run("wait 0.1", "call GameManager PlayerController PlayerAttack", "wait 0.1");
		Assert.Equal((150 + 500 + 400, 1), (Gm.playerInfo.xpCurrency, Player.currentBoss));
		Assert.True(Obj("screenWin").activeSelf);
	}

	[Fact]
	public void FoodEatenFillsTheBarsAndIsGone()
	{
		Play(1);
		// Walking 1.8 seconds straight from the start reaches food, which shows btnFood.
		Walk(1.8f);
		Player.foodCurrent = 50;
		Player.healthCurrent = 50;
		Assert.True(Obj("btnFood").activeSelf);
		// Eating for 3.5 seconds raises food from 50 to between 63 and 65, health from 50 to 60,
		// and counts one meal.
		Run("call GameManager PlayerController PlayerFood", "wait 3.5");
		Assert.Equal(1, Player.currentEat);
		Assert.InRange(Player.foodCurrent, 63, 65);
		Assert.Equal(60, Player.healthCurrent);
		// Food-tagged objects minus those spawned under _Bots, counted by IfToBig, must number 10
		// afterwards.
		Assert.Equal(10, GameObject.FindGameObjectsWithTag("food").Length - CountSpawnedFood());
	}

	static int CountSpawnedFood() => GameObject.Find("_Bots").GetComponentsInChildren<IfToBig>().Length;

	[Fact]
	public void WaterGivesLittleAndDoesNotCount()
	{
		Play(1);
		// A 90-degree turn and 1.2 seconds of walking reach water; drinking raises food by at most
		// 2 and counts no meal.
		Turn(1);
		Walk(1.2f);
		Player.foodCurrent = 50;
		Run("call GameManager PlayerController PlayerFood", "wait 3.5");
		Assert.Equal(0, Player.currentEat);
		Assert.InRange(Player.foodCurrent, 50, 52);
	}

	[Fact]
	public void FoodIsCarriedInTheMouthAndDropped()
	{
		Play(1);
		Walk(1.8f);
		// The object PTC holds as colobj is taken; put replaces take, and attack hides.
		GameObject acorn = Get<PlayerTriggerCollider>("PTC").colobj;
		Run("call GameManager PlayerController Take", "wait 0.1");
		Assert.Equal(acorn, Player.takenMaterial);
		Assert.True(Obj("put").activeSelf);
		Assert.False(Obj("btnAttack").activeSelf);
		// A 90-degree turn carries the acorn with the horse, taking its x past 0.5.
		Turn(1);
		Assert.True(acorn.transform.position.x > 0.5f);
		// A second Take drops it: the acorn loses its parent and take comes back.
		Run("call GameManager PlayerController Take", "wait 0.1");
		Assert.Null(acorn.transform.parent);
		Assert.Null(Player.takenMaterial);
		Assert.True(Obj("take").activeSelf);
	}

	[Fact]
	public void AnAcornCollectionPaysFiftyAndCountsForTheCollectMission()
	{
		Play(1);
		// A collect mission for 1 acorns is set, then the horse turns round and walks 0.9 seconds
		// to an acorn.
		Run("call GameManager MissionManager GetMission 1 acorns");
		Turn(2);
		Walk(0.9f);
		Run("call GameManager PlayerController PlayerFood", "wait 3.5");
		// Eating it pays 50 and counts one object, shown as 1/ followed by objectMax.
		Assert.Equal(50, Gm.playerInfo.xpCurrency);
		MissionManager missions = Gm.GetComponent<MissionManager>();
		Assert.Equal(1, missions.objectCurrent);
		Assert.Equal("1/" + missions.objectMax, missions.misProgress.text);
	}
}
