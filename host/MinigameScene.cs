using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Minigame;
using static SceneKit;

// Minigame (15): the cake-decorating minigame with its managers, the drawing table on "Canvas2D", the ingredient
// windows, the start/finish/pause windows, and the prefabs it loads (MinigameCakes/1..5, MinigameProgressBars/1..5).
// Screen and world coincide: Canvas2D sits at the origin, so positions below are screen points.
public static partial class Scenes
{
	const int DecorLevels = 3; // decors per CakeDecorTypes tab, IDs 1..3

	public static void Minigame()
	{
		var wm = Common(true);
		var s = new CakeSprites();
		if (Resources.Load<GameObject>("MinigameCakes/1") == null) MinigamePrefabs(s);

		var canvas2D = Obj("Canvas2D");
		var canvas = canvas2D.AddComponent<Canvas>();
		canvas2D.AddComponent<GraphicRaycaster>();
		var table = Obj("Table", canvas2D.transform, 512, 200, 600, 120);
		table.AddComponent<Image>();
		var cakeParent = Obj("CakeParent", canvas2D.transform);
		var pointShortcake = Obj("PointShortcake", canvas2D.transform, 512, 300);
		var pointLeft = Obj("PointLeftCake", canvas2D.transform, 380, 330);
		var pointRight = Obj("PointRightCake", canvas2D.transform, 660, 330);
		// The template shown on DemoPanel stays there at alpha 0 and still catches raycasts, so it sits beside the cake.
		var demo = Obj("DemoPanel", canvas2D.transform, 780, 500, 300, 300);
		demo.AddComponent<CanvasGroup>().alpha = 0;
		var cursor = Obj("CursorIngredient", canvas2D.transform).AddComponent<Image>();
		cursor.raycastTarget = false;
		cursor.color = Color.clear;

		var hud = Obj("HUD").transform;
		var done = ClickButton("ButtonDone", hud, 512, 60);
		var pause = ClickButton("ButtonPause", hud, 980, 720);
		var skip = ClickButton("ButtonSkip", hud, 880, 720);

		var manager = Add<MinigameManager>(Obj("MinigameManager"), "pointLeftCake", pointLeft, "pointRightCake", pointRight,
			"demoPanel", demo, "doneButton", done.gameObject);
		var gui = Add<MinigameGUIManager>(Obj("MinigameGUIManager"), "cursorIngredientImage", cursor, "canvas2D", canvas,
			"greenSlotPrefab", GreenSlotPrefab());
		Add<CakeDrawer>(Obj("CakeDrawer"), "shortcakeSprites", s.Shortcakes, "shortcakeSpritesUI", s.ShortcakesUI,
			"toppingSprites", s.Toppings, "toppingSpritesUI", s.ToppingsUI,
			"decorFirstSprites", s.Decors[0], "decorSecondSprites", s.Decors[1], "decorThirdSprites", s.Decors[2],
			"decorFourthSprites", s.Decors[3], "decorFifthSprites", s.Decors[4],
			"maskShortcake", s.Mask, "pointShortcake", pointShortcake.transform, "cakeParent", cakeParent, "table", table);
		Obj("ComparerCakes").AddComponent<ComparerCakes>();
		Obj("PointOverUIChecker").AddComponent<PointOverUIChecker>();
		Obj("GameTimer").AddComponent<GameTimer>();
		done.onClick.AddListener(manager.OnButtonDoneClick);
		pause.onClick.AddListener(gui.OnButtonPauseClick);
		skip.onClick.AddListener(gui.OnButtonSkipClick);

		// Ingredient windows: the item ID is the enum value (decor items: their level, 1-based).
		var shortcakes = new IngredientItem[s.Shortcakes.Length];
		var sp = Window("ShortcakePanel", wm);
		for (int i = 0; i < shortcakes.Length; i++)
			shortcakes[i] = Ingredient<IngredientItem>("Shortcake" + i, sp.transform, 60, 650 - i * 90, s.ShortcakesUI[i], "ID", i);
		Add<ShortcakePanel>(sp, "items", shortcakes);
		var toppings = new IngredientItem[s.Toppings.Length];
		var tp = Window("ToppingPanel", wm);
		for (int i = 0; i < toppings.Length; i++)
			toppings[i] = Ingredient<IngredientItem>("Topping" + i, tp.transform, 160, 650 - i * 90, s.ToppingsUI[i], "ID", i);
		Add<ToppingPanel>(tp, "items", toppings);
		var dp = Window("DecorPanel", wm);
		var tabs = new Transform[5];
		for (int t = 0; t < tabs.Length; t++)
		{
			var tab = Window("DecorTab" + (t + 1), dp.transform);
			tab.AddComponent<HGL.HGL_Panel>();
			var items = new IngredientDecorItem[DecorLevels];
			for (int l = 1; l <= DecorLevels; l++)
				items[l - 1] = Ingredient<IngredientDecorItem>("Decor" + (t + 1) + "_" + l, tab.transform, 840 + l * 50, 600 - t * 90, s.Decors[t][l - 1], "DecorType", t, "ID", l);
			Add<DecorTabPanel>(tab, "decorType", t, "items", items);
			tabs[t] = tab.transform;
		}
		var decorPanel = Add<DecorPanel>(dp, "tabs", tabs);
		for (int t = 0; t < tabs.Length; t++)
		{
			int tabNumber = t + 1;
			ClickButton("ButtonTab" + tabNumber, dp.transform, 820, 600 - t * 90).onClick.AddListener(() => decorPanel.OpenTab(tabNumber));
		}

		var start = Window("StartPanel", wm);
		var startPanel = start.AddComponent<StartPanel>();
		ClickButton("ButtonStart", start.transform).onClick.AddListener(startPanel.OnButtonStartClick);

		var fin = Window("FinishPanel", wm);
		var finish = Add<FinishPanel>(fin, "rewardText", Text("Reward", fin.transform));
		ClickButton("ButtonContinue", fin.transform, 100, -200).onClick.AddListener(finish.OnButtonContinueClick);
		ClickButton("ButtonReplay", fin.transform, -100, -200).onClick.AddListener(finish.OnButtonReplayClick);

		var pp = Window("PausePanel", wm);
		var ppm = pp.AddComponent<PausePanelMinigame>();
		ClickButton("Continue", pp.transform, 0, 150).onClick.AddListener(ppm.Continue);
		ClickButton("Settings", pp.transform, 0, 50).onClick.AddListener(ppm.Settings);
		ClickButton("Restart", pp.transform, 0, -50).onClick.AddListener(ppm.Restart);
		ClickButton("Menu", pp.transform, 0, -150).onClick.AddListener(ppm.Menu);
		Settings(wm);
		CommonPanel(wm);
	}

	static T Ingredient<T>(string name, Transform parent, float x, float y, Sprite sprite, params object[] fields) where T : Component
	{
		var go = Obj(name, parent, x, y, 80, 80);
		go.AddComponent<Image>().sprite = sprite;
		return Add<T>(go, fields);
	}

	// The sprites (placeholders, one object per path): the drawer's arrays (indexed by the enum values / decor level - 1) and the
	// templates' randomizer pick among the same objects, since the comparer matches pieces by sprite.
	class CakeSprites
	{
		public Sprite[] Shortcakes, ShortcakesUI, Toppings, ToppingsUI;
		public Sprite[][] Decors = new Sprite[5][];
		public Sprite Mask = Load("Mask");

		public CakeSprites()
		{
			int shortcakeCount = Enum.GetValues(typeof(CakeShortcakeTypes)).Length, toppingCount = Enum.GetValues(typeof(CakeToppingTypes)).Length;
			Shortcakes = Loads(shortcakeCount, i => "Shortcake" + i);
			ShortcakesUI = Loads(shortcakeCount, i => "ShortcakeUI" + i);
			Toppings = Loads(toppingCount, i => "Topping" + i);
			ToppingsUI = Loads(toppingCount, i => "ToppingUI" + i);
			for (int t = 0; t < 5; t++)
				Decors[t] = Loads(DecorLevels, l => "Decor" + (t + 1) + "_" + (l + 1));
		}

		static Sprite Load(string name) { return Resources.Load<Sprite>("Sprites/Minigame/" + name); }

		static Sprite[] Loads(int n, Func<int, string> name)
		{
			var r = new Sprite[n];
			for (int i = 0; i < n; i++) r[i] = Load(name(i));
			return r;
		}
	}

	// Template cakes 1..5 as CakeDrawer builds a cake: the base shortcake is the root (CakeInfo, CakeRandomizer), each
	// shortcake and topping has a transparent "Mask" child, a topping sits on its shortcake at scale 1, the second
	// tier sits 115 above at scale 0.8 (on the base's topping when there is one), decors have a bottom pivot.
	// Decor offsets lie on the masks (which the stand-in places below their shortcake's centre: it puts anchoredPosition
	// at the parent's origin) and at least 1.5 x 25 apart, so a player can rebuild each cake. Registered once a boot.
	// Progress bars: one slot per template piece; Coin slots add one piaster each when opened. The bar sits near the
	// compared template (PointRightCake) so a green slot (14 units a frame) lands within DrawComparers' 1.5 s wait.
	static readonly int[][] Bars = {
		new[] { 0, 1, 0, 1 },
		new[] { 0, 1, 0, 1, 1 },
		new[] { 0, 1, 0, 1, 0, 1 },
		new[] { 0, 1, 0, 1, 0, 1, 1 },
		new[] { 0, 1, 0, 1, 0, 1, 0, 1, 1 },
	};

	static void MinigamePrefabs(CakeSprites s)
	{
		Vector2[][] baseDecors = {
			new[] { new Vector2(-25, -30), new Vector2(25, -30) },
			new[] { new Vector2(-30, -70), new Vector2(0, -25), new Vector2(30, -70) },
			new[] { new Vector2(-25, -30), new Vector2(25, -30) },
			new[] { new Vector2(-30, -60), new Vector2(30, -30) },
			new[] { new Vector2(-30, -70), new Vector2(0, -25), new Vector2(30, -70) },
		};
		Vector2[][] tierDecors = {
			new Vector2[0], new Vector2[0],
			new[] { new Vector2(0, -40) },
			new[] { new Vector2(0, -40) },
			new[] { new Vector2(-30, -40), new Vector2(30, -40) },
		};
		bool[] tier = { false, false, true, true, true }, tierTopping = { false, false, false, true, true };
		for (int n = 1; n <= 5; n++)
		{
			var cake = Prefab("MinigameCakes/" + n, "Cake" + n);
			var info = cake.AddComponent<CakeInfo>();
			var decorSprites = new List<Sprite>();
			for (int t = 0; t < Math.Min(n + 1, 5); t++) decorSprites.AddRange(s.Decors[t]);
			Add<CakeRandomizer>(cake, "shortcakeSprites", s.Shortcakes, "toppingSprites", s.Toppings, "decorSprites", decorSprites.ToArray());
			Piece(cake, s.Shortcakes[0], s.Mask);
			info.Shortcakes.Add(cake);
			var top = Topping(info, cake, s);
			foreach (var p in baseDecors[n - 1]) Decor(info, top, p, s);
			if (tier[n - 1])
			{
				var t2 = Obj("Shortcake2", top.transform);
				Piece(t2, s.Shortcakes[0], s.Mask);
				t2.transform.localPosition = new Vector3(0, 115, 0);
				t2.transform.localScale = Vector3.one * 0.8f;
				info.Shortcakes.Add(t2);
				var parent = tierTopping[n - 1] ? Topping(info, t2, s) : t2;
				foreach (var p in tierDecors[n - 1]) Decor(info, parent, p, s);
			}

			var bar = Add<ProgressBar>(Prefab("MinigameProgressBars/" + n, "ProgressBar" + n), "effectCoinSlot", EffectCoinPrefab());
			var slots = new GameObject[Bars[n - 1].Length];
			for (int i = 0; i < slots.Length; i++)
			{
				slots[i] = Obj("Slot" + (i + 1), bar.transform, 545 + i * 45, 450, 40, 40);
				slots[i].AddComponent<Image>();
				var coin = Obj("Coin", slots[i].transform);
				coin.AddComponent<Image>();
				var green = Obj("Green", slots[i].transform);
				green.AddComponent<Image>();
				Add<ProgressBarSlot>(slots[i], "type", (ProgressBarSlot.Types)Bars[n - 1][i], "coinIcon", coin, "greenIcon", green);
			}
			Set(bar, "slots", slots);
		}
	}

	// A shortcake or topping image with the transparent mask along its top edge, as CakeDrawer draws them.
	static void Piece(GameObject go, Sprite sprite, Sprite maskSprite)
	{
		var image = go.AddComponent<Image>();
		image.sprite = sprite;
		image.SetNativeSize();
		var mask = Obj("Mask", go.transform).AddComponent<Image>();
		mask.sprite = maskSprite;
		mask.color = Color.clear;
		mask.SetNativeSize();
		mask.rectTransform.pivot = new Vector2(0.5f, 1);
		mask.rectTransform.anchorMax = new Vector2(0.5f, 1);
		mask.rectTransform.anchorMin = new Vector2(0.5f, 1);
		mask.rectTransform.anchoredPosition = Vector2.zero;
	}

	static GameObject Topping(CakeInfo info, GameObject shortcake, CakeSprites s)
	{
		var top = Obj("Topping", shortcake.transform);
		Piece(top, s.Toppings[0], s.Mask);
		((RectTransform)top.transform).sizeDelta = ((RectTransform)shortcake.transform).sizeDelta;
		info.Toppings.Add(new ToppingInfo(shortcake, top));
		return top;
	}

	static void Decor(CakeInfo info, GameObject parent, Vector2 pos, CakeSprites s)
	{
		var d = Obj("Decor", parent.transform).AddComponent<Image>();
		d.rectTransform.pivot = new Vector2(0.5f, 0);
		d.sprite = s.Decors[0][0];
		d.SetNativeSize();
		d.transform.localPosition = new Vector3(pos.x, pos.y, 0);
		info.Decors.Add(new DecorInfo(parent, d.gameObject));
	}

	static GameObject EffectCoinPrefab()
	{
		var go = Prefab(null, "EffectCoinSlot");
		go.AddComponent<Image>();
		return go;
	}

	static GameObject GreenSlotPrefab()
	{
		var go = Prefab(null, "GreenSlot");
		go.AddComponent<Image>();
		go.AddComponent<SlotItem>();
		return go;
	}
}
