// The scenes, built in code as Unity's scene files would hold them: "menu" (index 0), "game 1"
// (index 1) and the prefabs that Resources.Load finds. Art is blank. Only what a script needs in
// particular is set by hand; Fill gives every other empty inspector reference a blank object.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
	const int GroundLayer = 8, StumpLayer = 31;
	/// <summary> References that are empty in the inspector and filled by the scripts themselves. </summary>
	static readonly string[] leaveEmpty = { "takenMaterial", "colobj" };

	public static void Register()
	{
		Engine.AddScene("menu", Menu);
		Engine.AddScene("game 1", Game);
	}

	static GameObject Obj(string name, Transform parent = null, Vector3 position = default, bool active = true)
	{
		var g = new GameObject(name);
		g.transform.SetParent(parent);
		g.transform.localPosition = position;
		g.SetActive(active);
		return g;
	}

	static T Add<T>(string name, Transform parent = null, Vector3 position = default) where T : Component =>
		Obj(name, parent, position).AddComponent<T>();

	static Button Btn(string name, UnityAction click, Transform parent = null)
	{
		var b = Add<Button>(name, parent);
		b.gameObject.AddComponent<Image>();
		b.onClick.AddListener(click);
		return b;
	}

	static T Box<T>(GameObject g, Vector3 center, Vector3 size, bool trigger) where T : Collider
	{
		T c = g.AddComponent<T>();
		c.center = center;
		c.isTrigger = trigger;
		if (c is BoxCollider b) b.size = size;
		return c;
	}

	/// <summary> A bar that BarUpdater sizes: the Image of 200 x 20 with its updater. </summary>
	static Image Bar(string name)
	{
		var img = Add<Image>(name);
		var up = img.gameObject.AddComponent<BarUpdater>();
		up.self = img;
		up.initSize = new Vector2(200, 20);
		return img;
	}

	static Sprite Sprite(string name) => new Sprite { name = name };

	/// <summary> Gives each empty public reference of the scripts a blank object named after the field. </summary>
	static void Fill()
	{
		for (bool made = true; made;)
		{
			made = false;
			foreach (GameObject g in Engine.SceneObjects())
				foreach (MonoBehaviour c in g.GetComponents<MonoBehaviour>().Where(c => c.GetType().Assembly == typeof(GameManager).Assembly))
					foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					{
						if (!(f.GetValue(c) is null) || leaveEmpty.Contains(f.Name)) continue;
						object v = Blank(f.FieldType, f.Name);
						f.SetValue(c, v);
						made |= v != null;
					}
		}
	}

	static object Blank(System.Type t, string name)
	{
		if (t.IsArray && typeof(Object).IsAssignableFrom(t.GetElementType())) return System.Array.CreateInstance(t.GetElementType(), 0);
		if (t == typeof(GameObject)) return Obj(name);
		if (t == typeof(Transform)) return Obj(name).transform;
		// A script is the scene's own one where there is one; an engine part is a blank of its own.
		if (typeof(Component).IsAssignableFrom(t))
			return (t.Assembly == typeof(Object).Assembly ? null : Object.FindObjectOfType(t)) ?? Obj(name).AddComponent(t);
		if (typeof(Object).IsAssignableFrom(t)) { var o = (Object)System.Activator.CreateInstance(t); o.name = name; return o; }
		return null;
	}

	static void Menu()
	{
		Add<LANRIDORFlurry>("LANRIDORFlurry");
		var menu = Add<MenuManager>("MenuManager");
		menu.textLoading = Obj("textLoading", active: false);
		// Level 1 is always open; the others show a lock until MaxOpenLevel reaches them.
		menu.locked = Enumerable.Range(1, 20).Select(i => Obj("locked" + i, menu.transform, active: i > 1)).ToArray();

		var levels = Add<LANRIDOR.MenuManager>("LevelMenu");
		levels.LevelMax = 20;
		levels.popupLevels = Obj("popupLevels", active: false);
		levels.popupOptions = Obj("popupOptions", active: false);
		levels.textLoading = Obj("textLoadingStart", active: false);
		levels.textLoadingLevel = Obj("textLoadingLevel", active: false);
		levels.panelLevel = Add<GridLayoutGroup>("panelLevel", levels.popupLevels.transform);
		levels.panelLevelSwipe = levels.panelLevel.gameObject.AddComponent<SwipePanelLevel>();
		levels.panelLevels = levels.panelLevel.gameObject;
		levels.controlTypeImage = new[] { Add<Image>("controlType0"), Add<Image>("controlType1") };
		levels.SoundEffects = Add<AudioSource>("SoundEffects").gameObject;
		var template = Obj("btnLevel1", levels.panelLevels.transform);
		var button = template.AddComponent<LANRIDOR.LevelButton>();
		template.AddComponent<Image>();
		template.AddComponent<Button>().onClick.AddListener(button.LoadLevel);
		button.levelNumber = 1;
		button.textLevelNumber = Add<Text>("textLevelNumber", template.transform);
		button.locker = Add<Image>("locker", template.transform);
		button.needInfo = Obj("needInfo", template.transform);
		button.buyLevel = Obj("buyLevel", template.transform);
		button.starsBack = Obj("starsBack", template.transform);
		button.starsOpened = Enumerable.Range(1, 3).Select(i => Obj("starOpened" + i, template.transform)).ToArray();
		button.starsLocked = Enumerable.Range(1, 3).Select(i => Obj("starLocked" + i, template.transform)).ToArray();
		button.needInfoFlags = new bool[levels.LevelMax];
		button.buyLevelFlags = new bool[levels.LevelMax];
		levels.levelButton = template;

		UpgradeMenu();
		Add<OverralShop>("OverralShop");
		Add<ToGame>("ToGame");
		Add<AdsControl>("AdsControl");
		Add<GBNHZinit>("GBNHZinit");
		Add<GBNHZCrosspromoShow>("GBNHZCrosspromoShow");
		Add<ButtonYouTube>("ButtonYouTube");
		Add<ShowHide>("ShowHide").menu = new[] { levels.popupLevels, levels.popupOptions };
		Fill();
	}

	/// <summary> The upgrade menu, in both scenes: the skins, the four skills' buttons and bars of five cells. </summary>
	static SP_upgradeMenu UpgradeMenu()
	{
		var menu = Add<SP_upgradeMenu>("SP_upgradeMenu");
		menu.Images = new[] { Sprite("skin0"), Sprite("skin1"), Sprite("skin2") };
		string[] skills = { "Damage", "Speed", "Dash", "Herd" };
		for (int i = 0; i < 4; i++)
		{
			int skill = i;
			typeof(SP_upgradeMenu).GetField("Button_Upgrade" + skills[i]).SetValue(menu, Btn("Button_Upgrade" + skills[i], () => menu.BTN_UpgradeSkill(skill), menu.transform));
			var bar = Add<Image>("Bar_" + skills[i], menu.transform);
			var cells = bar.gameObject.AddComponent<BarUpdater2>();
			cells.cells = Enumerable.Range(1, 5).Select(n => Add<Image>("cell" + n, bar.transform)).ToArray();
			typeof(SP_upgradeMenu).GetField("Bar_" + skills[i]).SetValue(menu, bar);
		}
		return menu;
	}

	static void Game()
	{
		Prefabs();
		var ground = Obj("Ground", position: new Vector3(0, -0.5f, 0));
		ground.layer = GroundLayer;
		Box<BoxCollider>(ground, Vector3.zero, new Vector3(400, 1, 400), false);

		// The player's controller and the game's managers share the object "GameManager".
		var gmObj = Obj("GameManager");
		var gm = gmObj.AddComponent<GameManager>();
		var pc = gmObj.AddComponent<PlayerController>();
		gmObj.AddComponent<UpgradeManager>();
		gmObj.AddComponent<AdsControl>();
		gmObj.AddComponent<MissionManager>();
		gmObj.AddComponent<LANRIDORFlurry>();
		// A purchase's reward: nothing is bought here, so it stays off.
		gmObj.AddComponent<IfYouBuyItIGiveYouMoney>().enabled = false;
		gm.age = 2;
		gm.screenWin = Obj("screenWin", active: false);
		gm.screenLose = Obj("screenLose", active: false);
		gm.allyDeath = Obj("allyDeath", active: false);
		var sounds = Obj("Sounds");
		string[] named = { "soundWin", "soundDie", "soundEat", "soundJump", "soundPlayerAttack", "soundPunch", "soundRespawn", "soundMissionActive" };
		gm.SoundEffects = Enumerable.Range(0, 23).Select(i => Add<AudioSource>(i < named.Length ? named[i] : "sound" + i, sounds.transform)).ToArray();
		Obj("GameMenu");
		var fade = Add<Image>("FadeRed");
		fade.color = new Color(1, 0, 0, 0);
		fade.gameObject.AddComponent<FadeRed>();
		pc.FadeDeath = Add<Image>("FadeDeath").gameObject;
		pc.FadeDeath.GetComponent<Image>().enabled = false;
		pc.FadeDeath.AddComponent<FadeRed>();
		gm.totObj = Obj("Tutorial");
		Add<TutorSc>("TutorialHint", gm.totObj.transform);

		// The horse: its body, the feet that find the ground, the triggers in front and behind.
		var player = Obj("Player");
		player.tag = "Player";
		player.AddComponent<Rigidbody>();
		Box<CapsuleCollider>(player, new Vector3(0, 1, 0), default, false);
		pc.an = player.AddComponent<Animator>();
		pc.player = gm.PL = player;
		Transform bone = player.transform;
		foreach (string part in PlayerController.mouth.Split('/')) bone = Obj(part, bone, new Vector3(0, 0, 0.5f)).transform;
		// Each foot ray must hit the ground on lm; the corners go round so that the ground's normal comes out up.
		pc.FrontLeft = Obj("FrontLeft", player.transform, new Vector3(0.3f, 0.5f, 0.7f)).transform;
		pc.FrontRight = Obj("FrontRight", player.transform, new Vector3(-0.3f, 0.5f, 0.7f)).transform;
		pc.BackLeft = Obj("BackLeft", player.transform, new Vector3(0.3f, 0.5f, -0.7f)).transform;
		pc.BackRight = Obj("BackRight", player.transform, new Vector3(-0.3f, 0.5f, -0.7f)).transform;
		pc.RayOrigin = Obj("RayOrigin", player.transform, new Vector3(0, 0.5f, 0)).transform;
		pc.lm = pc.trlm = 1 << GroundLayer;
		pc.PTC = Trigger("PTC", player.transform, 1.2f);
		pc.trForward = pc.PTC.transform;
		pc.PTCBack = Trigger("PTCBack", player.transform, -1.2f);
		pc.textures = new[] { new Texture { name = "skin0" }, new Texture { name = "skin1" }, new Texture { name = "skin2" } };
		pc.boughtTextures = new bool[3];
		pc.Damage = 10;
		pc.runSpeed = 4;
		pc.turnSpeed = 45;
		pc.attackSpeed = 5;
		pc.barHealth = Bar("barHealth");
		pc.barEnergy = Bar("barEnergy");
		pc.barFood = Bar("barFood");
		pc.barWater = Bar("barWater");
		pc.barActionProgress = Bar("barActionProgress");
		pc.barEnemyHealth = Bar("barEnemyHealth");
		pc.sleepProgress = Bar("sleepProgress");
		pc.barAction = Add<Image>("barAction");
		pc.barAction.gameObject.SetActive(false);
		pc.sleepPanel = Obj("sleepPanel", active: false);
		pc.inHp = Add<Image>("iconHealth").gameObject.AddComponent<fadeStats>();
		pc.ibEn = Add<Image>("iconEnergy").gameObject.AddComponent<fadeStats>();
		pc.inFd = Add<Image>("iconFood").gameObject.AddComponent<fadeStats>();
		pc.inWt = Add<Image>("iconSpirit").gameObject.AddComponent<fadeStats>();
		pc.btnHeal = SkillButton("btnHeal", pc.SpellHeal, new Vector3(100, 50, 0));
		pc.btnSwipe = SkillButton("btnSwipe", pc.SpellSwipe, new Vector3(200, 50, 0));
		pc.btnBeckAttack = SkillButton("btnBeckAttack", pc.SpellBeckAttack, new Vector3(300, 50, 0));

		// What lies within a few steps of the start (the player faces +z): a calm stag where the
		// wanderer stands, a row of food ahead, water to the right, the lair to the left, an
		// acorn collection behind, a wolf further out, the boss further still.
		Add<wandrer>("wandrer", position: new Vector3(0, 0, 2.5f)).speed = 0.5f;
		Place("BotStag", new Vector3(0, 0, 2.5f));
		Place("BotWolf", new Vector3(30, 0, -35));
		// The boss, far out on the other side: worth 500 and kept at any distance.
		var boss = Place("BotBear", new Vector3(-30, 0, 30)).GetComponent<BotController>();
		boss.name = "Boss";
		boss.isBoss = boss.iNeed = true;
		for (int z = 6; z <= 24; z += 2) Place("Acorn", new Vector3(0, 0, z));
		Place("Acorn_colection", new Vector3(0, 0, -4));
		Box<BoxCollider>(Obj("Water", position: new Vector3(5, 0, 0)), new Vector3(0, 0.5f, 0), new Vector3(3, 1, 3), true).tag = "water";
		Box<BoxCollider>(Obj("Lair", position: new Vector3(-5, 0, 0)), new Vector3(0, 1, 0), new Vector3(3, 2, 3), true).tag = "home";
		Box<BoxCollider>(Obj("BotBorder", position: new Vector3(0, 1, -48)), Vector3.zero, new Vector3(100, 4, 1), true).tag = "BotBorder";
		Box<BoxCollider>(Obj("DeadForAnimal", position: new Vector3(-48, 1, 0)), Vector3.zero, new Vector3(1, 4, 100), true).tag = "DeadForAnimal";
		var stump = Obj("Stump", position: new Vector3(8, 0.5f, -8));
		stump.layer = StumpLayer;
		Box<BoxCollider>(stump, Vector3.zero, Vector3.one, false);
		var log = Obj("Log", position: new Vector3(8, 4, -8));
		log.AddComponent<Rigidbody>();
		Box<BoxCollider>(log, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), false);
		log.AddComponent<DownOnEarth>();

		var allies = Add<AllayManager>("AllayManager");
		allies.StartPos = Obj("AllyStart", position: new Vector3(-2, 0, -2)).transform;
		allies.hChild = Horse("Child", Vector3.zero);
		Engine.AddPrefab(allies.hChild);
		for (int i = 0; i < 3; i++) Horse("Horse" + i, new Vector3(12 + 2 * i, 0, -12));

		Obj("_Bots");
		var init = Add<SpawnBotInit>("SpawnBotInit");
		init.step = 2;
		init.VillageCenter = Obj("Village", position: new Vector3(40, 0, 0)).transform;
		init.VillageCenter.gameObject.AddComponent<SphereCollider>().radius = 15;
		for (int i = 0; i < 8; i++)
		{
			float a = i * Mathf.PI / 4;
			Add<SpawnBot>("SpawnPoint" + i, init.transform, new Vector3(45 * Mathf.Cos(a), 0, 45 * (float)System.Math.Sin(a))).lm = 1 << GroundLayer;
		}
		var radar = Add<Radar>("Radar");
		radar.gr = Enumerable.Range(1, 10).Select(i => Add<Image>("dot" + i, radar.transform).gameObject).ToArray();

		// In the game the upgrade menu is the shop's panel, closed until its button opens it.
		pc.Shop = UpgradeMenu().gameObject;
		pc.Shop.SetActive(false);
		Btn("btnShop", () => pc.Shop.SetActive(true));
		Btn("btnCloseShop", () => pc.Shop.SetActive(false), pc.Shop.transform);
		Add<MoneyUpgrader>("MoneyUpgrader");
		Add<BtnAp>("BtnAp");
		Add<HideRestart>("btnRestart");
		Add<Resizer>("Resizer").btn = new[] { pc.btnHeal.gameObject, pc.btnSwipe.gameObject };
		RenderSettings.skybox = new Material { name = "Skybox" };
		Add<DayAndNight>("DayAndNight");
		Add<Map_ArrowRotator>("MapArrow");
		gm.gb = pc.lanridor = Add<GBNHZshow>("GBNHZshow");
		for (int type = 0; type < 3; type++) RewardButton(new[] { "btnReward100", "btnRewardDouble", "btnRewardRestart" }[type], type);

		var levelGame = Add<LANRIDOR.GameManager>("LevelGame");
		levelGame.popupPause = Obj("popupPause", active: false);
		levelGame.popupWin = Obj("popupWin", active: false);
		levelGame.popupLose = Obj("popupLose", active: false);
		levelGame.starsEnabled = Enumerable.Range(1, 3).Select(i => Obj("starEnabled" + i, active: false)).ToArray();
		levelGame.starsDisabled = Enumerable.Range(1, 3).Select(i => Obj("starDisabled" + i)).ToArray();
		Fill();
	}

	static PlayerTriggerCollider Trigger(string name, Transform player, float z)
	{
		var g = Obj(name, player, new Vector3(0, 1, z));
		Box<BoxCollider>(g, Vector3.zero, new Vector3(1.2f, 1.2f, 1.2f), true);
		return g.AddComponent<PlayerTriggerCollider>();
	}

	static Button SkillButton(string name, UnityAction spell, Vector3 position)
	{
		Button b = Btn(name, spell);
		b.transform.position = position;
		b.gameObject.AddComponent<btnCd>();
		return b;
	}

	/// <summary> A rewarded-ad button of that reward type, with the inactive ad that each press copies. </summary>
	static void RewardButton(string name, int rewardType)
	{
		var press = Add<GBNHZbtnReward>(name);
		var ad = Obj("RewardAd", press.transform, active: false).AddComponent<GBNHZshowReward>();
		ad.rewardType = rewardType;
		ad.btn = press.gameObject;
		press.rewardAd = ad.gameObject;
		press.loading = Obj("loading", press.transform, active: false);
		press.gameObject.AddComponent<Button>().onClick.AddListener(press.ShowReward);
	}

	static GameObject Horse(string name, Vector3 position)
	{
		var g = Obj(name, position: position);
		g.tag = "neutral";
		g.AddComponent<allyScript>();
		Box<SphereCollider>(g, new Vector3(0, 1, 0), default, true).enabled = false;
		var body = Box<CapsuleCollider>(g, new Vector3(0, 0.86f, 0.27f), default, false);
		body.radius = 0.8f;
		return g;
	}

	static GameObject Place(string prefab, Vector3 position)
	{
		GameObject g = Object.Instantiate(Resources.Load(prefab) as GameObject, position, Quaternion.identity);
		g.name = prefab;
		return g;
	}

	/// <summary> Every name in SpawnBotInit.botsToSpawn: the bots, then the food. </summary>
	static void Prefabs()
	{
		// name, type, health, speed, aggressive
		var bots = new (string, int, float, float, bool)[] {
			("BotBear", 10, 120, 2, true), ("BotWolf", 9, 50, 3, true), ("BotFox", 7, 30, 2.5f, true), ("BotStag", 4, 30, 1.5f, false),
			("BotBoar", 8, 40, 1.5f, false), ("BotRabbit", 2, 10, 2, false), ("BotRat", 1, 10, 1.5f, false) };
		foreach ((string name, int type, float health, float speed, bool aggressive) in bots)
		{
			var g = new GameObject(name) { tag = "Animal" };
			var bot = g.AddComponent<BotController>();
			g.AddComponent<Pathfinding.AIPathCustom>();
			g.AddComponent<AnimationsHelper>();
			g.AddComponent<Animator>();
			Box<BoxCollider>(g, new Vector3(0, 0.5f, 0), new Vector3(0.8f, 1, 1.4f), false);
			bot.botType = type;
			bot.healthMax = health;
			bot.speed = speed;
			bot.agressive = aggressive;
			bot.distToFollow = 12;
			bot.distToAttack = 1.5f;
			bot.head = Obj("head", g.transform, new Vector3(0, 0.5f, 0.6f));
			Engine.AddPrefab(g);
		}
		foreach (string name in new[] { "Acorn", "Flowers1", "Mushroom", "Acorn_colection" })
		{
			var g = new GameObject(name) { tag = "food" };
			g.AddComponent<IfToBig>();
			Box<BoxCollider>(g, new Vector3(0, 0.25f, 0), new Vector3(0.6f, 0.5f, 0.6f), true);
			Engine.AddPrefab(g);
		}
	}
}
