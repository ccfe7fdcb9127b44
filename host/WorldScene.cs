using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using TMPro;
using static SceneKit;

// World01..03 (3/5/7): the level's managers, the five tables, the kitchen, the waiter and the dog, the HUD and the
// level's windows. The kitchen and the pause/tutorial windows are built by the helpers below, shared with the shop.
// The floor is the x/z plane (the waiter walks and coins fly on it; SortingObject turns depth into y), so kitchen
// objects are placed at (x, 0, z); the HUD and the windows are placed at screen x, y.
public static partial class Scenes
{
	const float TableZ = 100;

	public static void World(int world)
	{
		var wm = Common(true);
		var cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		Manager<LevelStarterManager>();
		Manager<LevelLoopManager>();
		Manager<GameTimer>();
		Manager<LevelTasksManager>();
		Manager<ComboManager>();
		Manager<QueueManager>();
		Manager<BaseFactory>();
		Manager<CakeFactory>();
		Manager<IceCreamFactory>();
		Manager<SimpleProductFactory>();
		Manager<ObjectPool>("prefabs", Prefabs.Pool());

		// The HUD: money, piasters, goal, tasks and the piggy meter; day and client count; pause.
		var hud = Obj("HUD").transform;
		var status = Obj("StatusPanel", hud, 1500, 950, 600, 200);
		var money = Text("Money", status.transform);
		money.transform.localPosition = new Vector3(200, 50, 0);
		var box = Obj("BoxTasks", status.transform, -100, -50, 400, 100).transform;
		var statusPanel = Add<StatusPanel>(status, "moneyText", money, "piastersText", Text("Piasters", status.transform), "goalText", Text("Goal", status.transform),
			"task1Text", Text("Task1", box), "task2Text", Text("Task2", box),
			"task1CompleteIcon", Obj("Task1Done", box).AddComponent<Image>(), "task2CompleteIcon", Obj("Task2Done", box).AddComponent<Image>(),
			"completeColor", new Color(0, 1, 0, 1), "failedColor", new Color(1, 0, 0, 1), "doingColor", Color.white,
			"pigImage", Obj("Pig", status.transform).AddComponent<Image>(), "backPigImage", Obj("PigBack", status.transform).AddComponent<Image>(),
			"pigFillSpriteGrey", Art("pig_grey"), "pigFillSpriteGoal", Art("pig_goal"), "pigFillSpriteExpert", Art("pig_expert"), "pigFillSpriteExpertFull", Art("pig_expert_full"));
		var gui = Manager<LevelGUIManager>("countClientsText", Text("Clients", hud), "statusPanel", statusPanel, "dayText", Text("Day", hud));
		ClickButton("ButtonPause", hud, 1850, 1030).onClick.AddListener(gui.ButtonPauseClicked);
		Obj("TriggerButtonArtifact", hud, 1850, 500);
		var popups = Obj("Achievements", hud, 960, 900).transform;
		Manager<AchievementManager>("parent", popups.gameObject, "pointStart", Obj("PointStart", popups, 0, 300), "pointEnd", Obj("PointEnd", popups, 0, 0));

		// The waiter with the tray she carries, and the dog that fetches coins (off while the "Dog" upgrade is 0).
		var katty = Place(Obj("Katty"), 600, 300);
		Add<KattyInteractiveAgent>(katty, "navmeshagent", katty.AddComponent<NavMeshAgent>(), "baseSpeed", 400f);
		var kattySprite = Obj("KattySprite");
		kattySprite.AddComponent<SortingObject>();
		Obj("Sprite", kattySprite.transform).AddComponent<Animator>();
		Add<KattySpriteController>(kattySprite, "offset", new Vector3(0, 0, 30));
		var inventory = Obj("Inventory");
		Add<InventoryObject>(inventory, "offset", new Vector3(0, 0, 60));
		Manager<InventoryManager>("inventorySprites", new[] { Art("tray_1"), Art("tray_2") }, "inventory", inventory.AddComponent<SpriteRenderer>());
		var dog = Place(Obj("Dog"), 1300, 150);
		var dogSprite = Obj("DogSprite");
		dogSprite.AddComponent<SortingObject>();
		var dogSpriteController = Add<DogSpriteController>(dogSprite, "agent", dog.transform, "anim", Obj("Sprite", dogSprite.transform).AddComponent<Animator>());
		Add<DogController>(dog, "nameObject", "Dog", "dogSpriteController", dogSpriteController, "baseSpeed", 300f,
			"agent", dog.AddComponent<NavMeshAgent>(), "pointHome", Place(Obj("DogHome"), 1300, 150).transform);

		// Coins land around a point far from the stations (their x, y rectangles hold no station) and fly to the money label.
		var coins = Place(Obj("CoinsPoint"), 600, -1000);
		var kitchen = Kitchen();
		Manager<ItemManager>("moneyTextTransform", money.transform, "appearEndPositionPoint", coins.transform,
			"minOffsetEndPos", new Vector3(-200, 0, -50), "maxOffsetEndPos", new Vector3(200, 0, 50), "coinLiveDuration", 20f,
			"layer", (LayerMask)(1 << Prefabs.CoinLayer), "cam", cam);
		Manager<UpgradesManager>("environmentObjects", kitchen.Environments.ToArray(), "upgradeableObjects", kitchen.Objects.ToArray());

		var tables = Obj("Tables").transform;
		var clients = new BaseClientObject[5];
		for (int i = 1; i <= 5; i++) clients[i - 1] = Table(i, tables);
		Manager<ClientManager>("Clients", clients);

		// The level's windows.
		var start = Window("LevelStartPanel", wm).transform;
		var startPanel = Add<LevelStartPanel>(start.gameObject, "titleText", Text("Title", start), "goalText", Text("Goal", start), "expertText", Text("Expert", start),
			"taskTitleText", Text("TasksTitle", start), "task1Text", Text("Task1", start), "task2Text", Text("Task2", start));
		ClickButton("Continue", start, 0, -300).onClick.AddListener(startPanel.Continue);
		FinishPanel("LevelFinishExpertPanel", wm, true);
		FinishPanel("LevelFinishGoalPanel", wm, true);
		FinishPanel("LevelFinishFailPanel", wm, false);
		PauseWindows(wm);
		TutorialSetup(wm, hud);
	}

	// The results window: earned money, the two tasks with their icons; Restart, and Continue when the goal was reached.
	static void FinishPanel(string name, Transform wm, bool next)
	{
		var w = Window(name, wm).transform;
		var p = Add<LevelFinishPanel>(w.gameObject, "earnedMoneyText", Text("Earned", w), "completeTaskColor", new Color(0, 1, 0, 1), "failedTaskColor", new Color(1, 0, 0, 1),
			"completeTaskIcon", Art("task_complete"), "failedTaskIcon", Art("task_failed"), "taskTitleText", Text("TasksTitle", w),
			"task1Text", Text("Task1", w), "task2Text", Text("Task2", w),
			"task1Icon", Obj("Task1Icon", w).AddComponent<Image>(), "task2Icon", Obj("Task2Icon", w).AddComponent<Image>());
		if (next) ClickButton("Continue", w, 100, -300).onClick.AddListener(p.Continue);
		ClickButton("Restart", w, -100, -300).onClick.AddListener(p.Restart);
	}

	// A table: the client (with its animator), mood, order bubble, the drop point for coins and the tray served onto.
	static TableClientObject Table(int id, Transform parent)
	{
		var t = Place(Obj("TableClient" + id, parent), TableX(id), TableZ, 150, 100);
		var client = Obj("Client", t.transform);
		client.AddComponent<Animator>();
		var moodGo = Obj("Mood", t.transform);
		var moods = new Sprite[10];
		for (int i = 0; i < moods.Length; i++) moods[i] = Art("mood" + (9 - i));
		var mood = Add<MoodClientObject>(moodGo, "moodUp", Particles("MoodUp", moodGo.transform), "moodDown", Particles("MoodDown", moodGo.transform),
			"moodUpLeave", Particles("MoodUpLeave", moodGo.transform), "moodDownLeave", Particles("MoodDownLeave", moodGo.transform),
			"sprite", moodGo.AddComponent<SpriteRenderer>(), "sprites", moods);
		var bubbleGo = Obj("Bubble", t.transform);
		var bubble = Add<BubbleClientObject>(bubbleGo, "angryBubbleSprite", Art("bubble_angry"), "neutralBubbleSprite", Art("bubble"),
			"bubbleSprite", Renderer("Bubble1", bubbleGo.transform), "bubble2Sprite", Renderer("Bubble2", bubbleGo.transform),
			"bubble3Sprite", Renderer("Bubble3", bubbleGo.transform), "glowBubbleSprite", Renderer("Glow", bubbleGo.transform),
			"showOrderEffect", Particles("OrderEffect", bubbleGo.transform), "firstOrderParent", Obj("Order", bubbleGo.transform));
		var tray = Place(Obj("TableTray", t.transform), 0, -40, 0, 0).AddComponent<TableTray>();
		return Add<TableClientObject>(t, "ClientObject", client, "ID", id, "MoodClientObject", mood, "BubbleClientObject", bubble,
			"PointDropItems", Place(Obj("DropPoint", t.transform), 0, -50).transform, "tableTray", tray);
	}

	static float TableX(int id) { return id * 200 - 100; }

	public class KitchenParts
	{
		public List<BaseUpgradeableObject> Objects = new List<BaseUpgradeableObject>();
		public List<EnvironmentObject> Environments = new List<EnvironmentObject>();
	}

	// The kitchen, shared by World and Shop: the room's environment sprites (floors, wall, furniture, table cloths),
	// the ovens (CakeOvenController: children 0-3 the oven slots, child 4 the trays) with Bob, the topping mixers
	// (CakeToppingController: children 0-3) with John, decor, ice cream, soda, biscuit, firework and trash bin.
	// Every upgradeable station sits in a holder named by its key, whose BaseUpgradeableObject swaps it per level.
	public static KitchenParts Kitchen()
	{
		var k = new KitchenParts();
		var kitchen = Obj("Kitchen").transform;
		var bars = Obj("Bars", kitchen).transform;
		var room = Obj("Room", kitchen).transform;
		foreach (var key in new[] { "KitchenFloor", "ClientFloor", "Wall", "Furniture" }) k.Environments.Add(Environment(key, room, 600, 400));
		for (int i = 1; i <= 5; i++) k.Environments.Add(Environment("Table" + i, room, TableX(i), TableZ));

		var ovens = Obj("CakeOvenController", kitchen).transform;
		for (int i = 1; i <= 4; i++)
			k.Objects.Add(Upgradeable("CakeOven" + i, ovens, i * 100, 700, Utility("hudbar", Bar("CakeOven" + i + "Bar", bars, i * 100, 760).gameObject)));
		k.Objects.Add(Upgradeable("CakeOvenTrays", ovens, 100, 550));
		var bob = Place(Obj("Bob", kitchen), 100, 800);
		Obj("Sprite", bob.transform).AddComponent<Animator>();
		var bobPoints = new Transform[4];
		for (int i = 0; i < 4; i++) bobPoints[i] = Place(Obj("BobPoint" + (i + 1), kitchen), (i + 1) * 100, 800).transform;
		Add<CakeOvenController>(ovens.gameObject, "bobSpriteController", Add<BobSpriteController>(bob, "points", bobPoints, "speed", 300f));

		var toppings = Obj("CakeToppingController", kitchen).transform;
		var johnPoints = new Transform[4];
		var barPoints = new Transform[4];
		for (int i = 1; i <= 4; i++)
		{
			k.Objects.Add(Upgradeable("ShortcakeTopping" + i, toppings, 500 + i * 100, 700));
			johnPoints[i - 1] = Place(Obj("JohnPoint" + i, kitchen), 500 + i * 100, 800).transform;
			barPoints[i - 1] = Place(Obj("ToppingBarPoint" + i, kitchen), 500 + i * 100, 760).transform;
		}
		var john = Place(Obj("John", kitchen), 1000, 800);
		Obj("Sprite", john.transform).AddComponent<Animator>();
		Add<CakeToppingController>(toppings.gameObject, "johnSpriteController", john.AddComponent<JohnSpriteController>(), "points", johnPoints,
			"hudBarPoints", barPoints, "hudBar", Bar("ToppingBar", bars, 1000, 760));

		for (int i = 1; i <= 4; i++) k.Objects.Add(Upgradeable("Decor" + i, kitchen, 500 + i * 100, 550));
		k.Objects.Add(Upgradeable("Soda", kitchen, 1000, 550));
		k.Objects.Add(Upgradeable("Biscuit", kitchen, 1100, 550));
		k.Objects.Add(Upgradeable("IceCream", kitchen, 300, 400));
		k.Objects.Add(Upgradeable("IceCreamTopping1", kitchen, 400, 400));
		k.Objects.Add(Upgradeable("IceCreamTopping2", kitchen, 500, 400));
		var fireworkBar = Place(Obj("FireworkBar", bars), 1200, 460);
		fireworkBar.SetActive(false);
		Obj("Fill", fireworkBar.transform).AddComponent<Image>();
		fireworkBar.AddComponent<FireworkHudBar>();
		k.Objects.Add(Upgradeable("Firework", kitchen, 1200, 400, Utility("fireworkHudBar", fireworkBar)));
		Add<TrashbinObject>(Place(Obj("Trashbin", kitchen), 0, 400), "NameObject", "Trashbin");
		return k;
	}

	// A holder named by the key, at (x, z), holding the level-1 station; its prefabs are the station for levels 1..N,
	// N the highest level of the key in Upgrades.json.
	static BaseUpgradeableObject Upgradeable(string key, Transform parent, float x, float z, params UtilityObjectUpgrade[] utilities)
	{
		var holder = Place(Obj(key, parent), x, z);
		int top = 1;
		var config = (JUpgrades.JRootUpgrades)typeof(ConfigManager).GetField("jUpgrades", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ConfigManager.I);
		foreach (var u in config.upgrades)
			if (u.tag.StartsWith(key + "_") && int.TryParse(u.tag.Substring(key.Length + 1), out int n)) top = Math.Max(top, n);
		var prefabs = new UpgradeablePrefab[top];
		for (int i = 1; i <= top; i++) prefabs[i - 1] = new UpgradeablePrefab { ID = i, Prefab = Prefabs.Station(key, i) };
		var station = UnityEngine.Object.Instantiate(Prefabs.Station(key, 1), holder.transform);
		return Add<BaseUpgradeableObject>(holder, "Key", key, "UtilityObjectUpgrades", new List<UtilityObjectUpgrade>(utilities),
			"baseObject", station.GetComponent<BaseObject>(), "prefabs", prefabs);
	}

	static UtilityObjectUpgrade Utility(string name, GameObject go) { return new UtilityObjectUpgrade { Name = name, Object = go }; }

	static EnvironmentObject Environment(string key, Transform parent, float x, float z)
	{
		var go = Place(Obj(key, parent), x, z);
		go.AddComponent<SpriteRenderer>();
		return Add<EnvironmentObject>(go, "resourcesKey", key, "Key", key);
	}

	// A work bar (HudBar: Background and Fill images), hidden until its station works.
	static HudBar Bar(string name, Transform parent, float x, float z)
	{
		var go = Place(Obj(name, parent), x, z, 80, 10);
		go.SetActive(false);
		return Add<HudBar>(go, "Background", Obj("Background", go.transform).AddComponent<Image>(), "Fill", Obj("Fill", go.transform).AddComponent<Image>());
	}

	// PausePanel (Continue, Settings, Restart, Map, Menu) with the SettingsPanel and CommonPanel1 it opens.
	public static void PauseWindows(Transform wm)
	{
		var w = Window("PausePanel", wm).transform;
		var p = Add<PausePanel>(w.gameObject);
		ClickButton("Continue", w, 0, 200).onClick.AddListener(p.Continue);
		ClickButton("Settings", w, 0, 100).onClick.AddListener(p.Settings);
		ClickButton("Restart", w, 0, 0).onClick.AddListener(p.Restart);
		ClickButton("Map", w, 0, -100).onClick.AddListener(p.Map);
		ClickButton("Menu", w, 0, -200).onClick.AddListener(p.Menu);
		Settings(wm);
		CommonPanel(wm);
	}

	// TutorialManager with its arrow (beside the PanelHint window) and its button (turns the tips off after a
	// confirmation), the PanelHint window (Close/Ok close it, Skip stops the tutorials) and PanelShowBox.
	public static void TutorialSetup(Transform wm, Transform hud)
	{
		var hint = Window("PanelHint", wm);
		((RectTransform)hint.transform).sizeDelta = new Vector2(400, 200);
		var close = ClickButton("Close", hint.transform, 180, 80);
		var ok = ClickButton("Ok", hint.transform, 0, -80);
		var panel = Add<PanelHint>(hint, "textHint", Text("Text", hint.transform), "button", close.gameObject, "buttonOk", ok.gameObject);
		close.onClick.AddListener(panel.ClosePanel);
		ok.onClick.AddListener(panel.ClosePanel);
		ClickButton("Skip", hint.transform, -180, 80).onClick.AddListener(panel.SkipTutorial);
		Window("PanelShowBox", wm);
		var arrow = Obj("ArrowTutorial", wm);
		arrow.AddComponent<Image>();
		arrow.AddComponent<PulsationArrow>();
		arrow.SetActive(false);
		var button = ClickButton("TutorialButton", hud, 1850, 900);
		button.gameObject.SetActive(false);
		var manager = Manager<TutorialManager>("ArrowTutorial", arrow, "TutorialButton", button.gameObject);
		button.onClick.AddListener(manager.TurnOffTutorials);
	}

	// A manager on its own object named after its class.
	public static T Manager<T>(params object[] fields) where T : Component { return Add<T>(Obj(typeof(T).Name), fields); }

	// On the floor at (x, 0, z), with a rectangle of w×h.
	public static GameObject Place(GameObject go, float x, float z, float w = 100, float h = 100)
	{
		go.transform.localPosition = new Vector3(x, 0, z);
		((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
		return go;
	}

	// A blank sprite named after what it shows (Resources hands out placeholders).
	public static Sprite Art(string name) { return Resources.Load<Sprite>("Sprites/GUI/" + name); }

	static ParticleSystem Particles(string name, Transform parent) { return Obj(name, parent).AddComponent<ParticleSystem>(); }

	static SpriteRenderer Renderer(string name, Transform parent) { return Obj(name, parent).AddComponent<SpriteRenderer>(); }
}
