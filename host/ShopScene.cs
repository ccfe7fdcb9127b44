using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// World01_Shop..03_Shop (4/6/8): the shop before a level. The kitchen (Scenes.Kitchen) is shown as a preview with an
// upgrade plate beside each upgradeable object and each environment sprite; the artifact shop is a second canvas.
public static partial class Scenes
{
	static readonly string[] ArtifactKeys = { "speedwaiter", "startmood", "speeddog", "timewait", "firework" };
	// The level whose goal unlocks each artifact slot (the dog's and the firework's with the levels that bring them).
	static readonly int[] ArtifactUnlock = { 2, 7, 21, 12, 22 };

	public static void Shop(int world)
	{
		var wm = Common(true);
		Manager<LevelShopStarter>();
		Manager<LevelLoopManager>();
		Manager<GameTimer>();
		Manager<AchievementManager>("autoInit", true);
		var kitchen = Kitchen();

		var plates = new List<BasePlateUpgrade>();
		var platesRoot = Obj("Plates").transform;
		foreach (var o in kitchen.Objects)
			plates.Add(Plate<ObjectPlateUpgrade>(o.Key, platesRoot, o.transform.position, "upgradeableObject", o));
		foreach (var e in kitchen.Environments)
			plates.Add(Plate<EnvironmentPlateUpgrade>(e.Key, platesRoot, e.transform.position, "environmentObject", new[] { e }));
		Manager<UpgradeShopManager>("plates", plates.ToArray());

		var ui = Obj("ShopUI").transform;
		var start = ClickButton("ButtonStart", ui, 1700, 100);
		var chest = ClickButton("Chest", ui, 1700, 500);
		Obj("TriggerButtonArtifact", chest.transform);
		var pause = ClickButton("ButtonPause", ui, 1850, 1030);

		var canvas = Obj("ArtifactShopCanvas");
		var elements = new ArtifactElement[ArtifactKeys.Length];
		var doors = new GameObject[ArtifactKeys.Length];
		for (int i = 0; i < elements.Length; i++)
		{
			var el = Obj("artifact" + (i + 1), canvas.transform, 300 + i * 300, 600, 150, 150);
			el.AddComponent<Image>();
			var cost = Text("Cost", Obj("PlateCost", el.transform, 0, -60).transform);
			elements[i] = Add<ArtifactElement>(el, "costText", cost, "buttonBuy", ClickButton("ButtonBuy", el.transform, 0, -120),
				"plateTitle", Obj("PlateTitle", el.transform, 0, 90), "levelUnlock", ArtifactUnlock[i],
				"buttonBuyNormalSprite", Art("button_buy"), "buttonBuyDisabledSprite", Art("button_buy_disabled"),
				"pointDescPanel", Obj("PointDescPanel", el.transform, 0, 300), "keyArtifact", ArtifactKeys[i], "ID", i + 1);
			doors[i] = Obj("Door" + (i + 1), canvas.transform, 300 + i * 300, 600, 150, 150);
			Text("Text", doors[i].transform);
			doors[i].SetActive(false);
		}
		var back = ClickButton("ButtonBackArtifact", canvas.transform, 100, 100);
		canvas.SetActive(false);
		Manager<ArtifactShop>("doors", doors, "artifactElements", elements);

		var gui = Manager<LevelShopGUIManager>("moneyText", Text("Money", ui), "piastersText", Text("Piasters", ui), "buttonArtifact", chest.gameObject,
			"artifactShopCanvas", canvas, "buttonStart", start);
		start.onClick.AddListener(gui.StartGame);
		pause.onClick.AddListener(gui.ButtonPauseClicked);
		back.onClick.AddListener(gui.CloseArtifactShop);

		// The upgrade window: shown without buttons while a plate is hovered, with OK and Close when one is clicked.
		var up = Window("UpgradePanel", wm).transform;
		var accept = ClickButton("ButtonAcceptUpgrade", up, -100, -150);
		var close = ClickButton("ButtonCloseUpgrade", up, 100, -150);
		var upgradePanel = Add<UpgradePanel>(up.gameObject, "titleText", Text("Title", up), "descriptionText", Text("Description", up), "costText", Text("Cost", up),
			"Buttons", new[] { accept.gameObject, close.gameObject }, "buttonClose", close.gameObject, "SkillMeterProgressBar", SkillMeter(up));
		accept.onClick.AddListener(upgradePanel.Ok);
		close.onClick.AddListener(upgradePanel.Close);

		var buy = Window("PanelArtifactBuy", wm).transform;
		var yes = ClickButton("AcceptArtifactBuy", buy, -100, -150);
		var no = ClickButton("Refuse", buy, 100, -150);
		var buyPanel = Add<PanelArtifactBuy>(buy.gameObject, "textNameUpgrade", Text("Name", buy), "textDescUpgrade", Text("Description", buy),
			"SkillMeterProgressBar", SkillMeter(buy), "Buttons", new[] { yes.gameObject, no.gameObject });
		yes.onClick.AddListener(buyPanel.AcceptButton);
		no.onClick.AddListener(buyPanel.RefuseButton);

		PauseWindows(wm);
		TutorialSetup(wm, ui);
	}

	// An upgrade plate for that key beside its object: a sprite that turns available/unavailable, and the point where
	// the upgrade window opens.
	static T Plate<T>(string key, Transform parent, Vector3 at, string field, object value) where T : BasePlateUpgrade
	{
		var go = Place(Obj("Plate" + key, parent), at.x, at.z - 60, 80, 40);
		go.AddComponent<SpriteRenderer>();
		return Add<T>(go, "Key", key, field, value, "plateAvailable", Art("plate_available"), "plateUnavailable", Art("plate_unavailable"),
			"pointPanel", Obj("PointPanel", go.transform, 0, 200), "highColor", new Color(1, 1, 0.6f, 1), "pressedColor", new Color(0.7f, 0.7f, 0.7f, 1), "normalColor", Color.white);
	}

	// The skill meter of the upgrade and artifact windows: the bars slide by their width, the icon shows the kind.
	static SkillMeterProgressBar SkillMeter(Transform parent)
	{
		var go = Obj("SkillMeter", parent, 0, -60, 200, 20);
		Image Bar(string name) { return Obj(name, go.transform, 0, 0, 200, 20).AddComponent<Image>(); }
		return Add<SkillMeterProgressBar>(go, "backProgressBarImage", Bar("Back"), "demoProgressBarFillImage", Bar("Demo"), "mainProgressBarFillImage", Bar("Fill"),
			"iconType", Obj("Icon", go.transform, -130, 0, 30, 30).AddComponent<Image>(), "amountIconSprite", Art("icon_amount"), "costIconSprite", Art("icon_cost"),
			"moodIconSprite", Art("icon_mood"), "speedIconSprite", Art("icon_speed"), "timeIconSprite", Art("icon_time"), "tipsIconSprite", Art("icon_tips"));
	}
}
