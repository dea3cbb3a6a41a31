/*
 * Checks bot behaviour: following, chasing and biting, removal far away, the border, the kill
 * zone, spawning and saved allies. Bots are made from their prefabs with GameTest.Spawn, and time
 * passes by wait commands. The tests read targets, health, Animator triggers and tags, and their
 * distance and time windows bound how far bots move and when they act.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BotTests : GameTest
{
	[Fact]
	public void CalmBotsWalkAfterTheWanderer()
	{
		// The rabbit targets the wandrer object within 0.1 seconds, then closes about 4 units in 2
		// seconds, anywhere from 3.5 to 4.5.
		Play(1);
		Transform wanderer = Object.FindObjectOfType<wandrer>().transform;
		BotController rabbit = Spawn("BotRabbit", new Vector3(-10, 0, 10));
		Run("wait 0.1");
		Assert.Equal(wanderer, rabbit.AI.target);
		float before = (rabbit.transform.position - wanderer.position).magnitude;
		Run("wait 2");
		Assert.InRange((rabbit.transform.position - wanderer.position).magnitude, before - 4.5f, before - 3.5f);
	}

	[Fact]
	public void APredatorChasesAndBites()
	{
		Play(1);
		// Turn(2) swings the horse 180 degrees at 90 degrees a second before the wolf is placed at
		// (0, 0, 6).
		Turn(2);
		BotController wolf = Spawn("BotWolf", new Vector3(0, 0, 6));
		Run("wait 3");
		Assert.Equal(Player.player.transform, wolf.AI.target);
		// At least one bite has landed: health is 97 or lower and leaves remainder 1 when divided
		// by 3, so 97 or 94 pass but 96 fails.
		Assert.True(Player.healthCurrent <= 97 && Player.healthCurrent % 3 == 1);
		Assert.Equal("attack", wolf.GetComponent<Animator>().lastTrigger);
		Assert.InRange(Gm.timeFromDamage, 8.4f, 10);
		Assert.Equal(0, Gm.timeToAds);
	}

	[Fact]
	public void FarBotsVanishTheBorderCalmsAndTheKillZoneKills()
	{
		Play(1);
		// The rat at (40, 0, 40) is gone after 0.1 seconds, the wolf at z = -47.5 is calm at full
		// health and the stag at x = -47.5 gets the die trigger.
		BotController far = Spawn("BotRat", new Vector3(40, 0, 40));
		BotController bordered = Spawn("BotWolf", new Vector3(0, 1, -47.5f));
		BotController doomed = Spawn("BotStag", new Vector3(-47.5f, 1, 0));
		Run("wait 0.1");
		Assert.True(far == null);
		Assert.False(bordered.agressive);
		Assert.Equal(bordered.healthCurrent, bordered.healthMax);
		Assert.Equal("die", doomed.GetComponent<Animator>().lastTrigger);
		// The dying stag is removed within 3.1 more seconds, and its death pays no currency.
		Run("wait 3.1");
		Assert.True(doomed == null);
		Assert.Equal(0, Gm.playerInfo.xpCurrency);
	}

	[Fact]
	public void SpawnPointsMakeBotsAndFoodByWeightVillageOrForest()
	{
		// Survival is entered by hand, since Play only loads mission levels.
		Run("call MenuManager MenuManager LoadSurvival", "call GameManager GameManager SaveTutor", "call GameManager GameManager ChangeState Play", "wait 2");
		SpawnBot[] points = Object.FindObjectOfType<SpawnBotInit>().spawns;
		Assert.True(points[0].isInsideVillage);
		// Only the first spawn point lies inside the village.
		Assert.DoesNotContain(points.Skip(1), p => p.isInsideVillage);
		GameObject[] made = Object.FindObjectsOfType<Transform>().Where(t => t.parent == GameObject.Find("_Bots").transform).Select(t => t.gameObject).ToArray();
		GameObject[] animals = made.Where(g => g.CompareTag("Animal")).ToArray();
		Assert.NotEmpty(animals);
		// Animals number at most half the length of the Radar's gr array and stand 30 to 50 units
		// from the player.
		Assert.True(GameObject.FindGameObjectsWithTag("Animal").Length <= Object.FindObjectOfType<Radar>().gr.Length / 2);
		Assert.All(animals, a => Assert.InRange((a.transform.position - Player.player.transform.position).magnitude, 30, 50));
		Assert.Contains(made, g => g.CompareTag("food"));
		Vector3 village = points[0].transform.position;
		// Within 7 units of the village only BotBoar objects appear, and every BotBoar lies within
		// those 7 units.
		Assert.All(made.Where(g => (g.transform.position - village).magnitude < 7), g => Assert.Equal("BotBoar", g.name));
		Assert.All(made.Where(g => g.name == "BotBoar"), g => Assert.InRange((g.transform.position - village).magnitude, 0, 7));
	}

	[Fact]
	public void SavedAlliesAndChildrenTakeTheirPlacesAndCanBeSentBack()
	{
		// Two saved allies and one saved child give three objects tagged ally, all at AllyStart,
		// with exactly one marked as a child.
		PlayerPrefs.SetInt("MyAlly0", 2);
		PlayerPrefs.SetInt("MyChildren0", 1);
		Play(1);
		Vector3 start = Obj("AllyStart").transform.position;
		GameObject[] allies = GameObject.FindGameObjectsWithTag("ally");
		Assert.Equal(3, allies.Length);
		Assert.All(allies, a => Assert.Equal(start, a.transform.position));
		Assert.All(allies, a => Assert.True(a.GetComponent<allyScript>().isAlly && a.GetComponent<allyScript>().iFuckedWithYou));
		Assert.Single(allies, a => a.GetComponent<allyScript>().iAmYourChild);
		Assert.False(Object.FindObjectOfType<AllayManager>().hChild.GetComponent<allyScript>().isAlly);

		// The B key sends one ally away, leaving two, and shows allyDeath.
		Run("key B");
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("ally").Length);
		Assert.True(Obj("allyDeath").activeSelf);

		GameObject ally = GameObject.FindGameObjectWithTag("ally");
		ally.transform.position = new Vector3(9, 0, 9);
		// With the player's health at 0, an ally moved to (9, 0, 9) is back at AllyStart within 4
		// seconds.
		Player.healthCurrent = 0;
		Run("wait 4");
		Assert.Equal(start, ally.transform.position);
	}
}
