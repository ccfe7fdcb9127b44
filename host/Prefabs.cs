/*
 * Builds, on first use, the prefab objects the scenes draw from: four coin prefabs and the
 * achievement pop-up in one pool array, a firework particle effect, one registered tutorial prefab
 * per tutorial id, and a cache of kitchen stations made lazily per key and level. Every public
 * accessor calls Ensure first. Ensure rebuilds the whole set whenever the first tutorial prefab
 * registered under its path is no longer the one it remembers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// The prefabs that the world and shop scenes hand out: the pooled coins and achievement pop-up, the firework effect,
// the tutorial implementations (TutorialImplementations/TutorialImplementNN) and the kitchen stations that
// BaseUpgradeableObject swaps per upgrade level. Made once; made again after EngineHost.Reset forgot them.
public static class Prefabs
{
	// The layer the coins lie on, which ItemManager raycasts.
	public const int CoinLayer = 10;

	/// <summary>
	/// The first tutorial prefab. Ensure compares it with what Resources returns for its path to
	/// tell whether the built set is still registered.
	/// </summary>
	static GameObject marker;
	static GameObject[] pool;
	static GameObject fireworkEffect;
	/// <summary>
	/// Stations keyed by upgrade key, or by key plus level for the oven trays; emptied with each
	/// rebuild.
	/// </summary>
	static readonly Dictionary<string, GameObject> stations = new Dictionary<string, GameObject>();

	static void Ensure()
	{
		// Returns early only while the remembered marker exists and is still what that path loads;
		// otherwise everything below is rebuilt and the station cache cleared.
		if (Resources.Load<GameObject>("TutorialImplementations/TutorialImplement01") == marker && marker != null) return;
		stations.Clear();
		pool = new GameObject[6];
		foreach (CoinItem.Types t in new[] { CoinItem.Types.Copper, CoinItem.Types.Silver, CoinItem.Types.Gold, CoinItem.Types.Extra })
		{
			// A prefab with no path, so it is not registered; its name is "Coin" plus the type
			// name.
			var coin = Prefab(null, "Coin" + t);
			coin.layer = CoinLayer;
			((RectTransform)coin.transform).sizeDelta = new Vector2(60, 60);
			coin.AddComponent<SpriteRenderer>();
			coin.AddComponent<SortingObject>();
			Obj("Trail", coin.transform).AddComponent<TrailRenderer>();
			// Fields set by name: the coin's type and its speeds when appearing and when taken.
			Add<CoinItem>(coin, "coinType", t, "appearMoveSpeed", 500f, "takeMoveSpeed", 1500f);
			pool[(int)t] = coin;
		}
		var popup = Prefab(null, "UIAchievment");
		Add<UIAchievment>(popup, "canvasGroup", popup.AddComponent<CanvasGroup>(), "iconAchievment", Obj("Icon", popup.transform).AddComponent<Image>(),
			"description", Text("Description", popup.transform), "speedIn", 1500f, "speedOut", 1500f, "timeStop", 2f, "timePool", 0.5f);
		pool[5] = popup;

		// Built before any station, because the Firework station stores this object as its effect
		// prefab.
		fireworkEffect = Prefab(null, "FireworkEffect");
		var main = fireworkEffect.AddComponent<ParticleSystem>().main;
		main.startLifetime = 2f;

		marker = Tutorial<TutorialImplementation01>("01");
		Tutorial<TutorialImplementation02>("02");
		Tutorial<TutorialImplementation03>("03");
		Tutorial<TutorialImplementation04>("04");
		Tutorial<TutorialImplementation05>("05");
		Tutorial<TutorialImplementation07>("07");
		Tutorial<TutorialImplementation09>("09");
		Tutorial<TutorialImplementation14>("14");
		Tutorial<TutorialImplementation18>("18");
		Tutorial<TutorialImplementation47>("47");
		Tutorial<TutorialImplementationShop>("Shop");
		Tutorial<TutorialImplementationCollection>("Collection");
	}

	static GameObject Tutorial<T>(string postfix) where T : TutorialImplementation
	{
		// Registered under its Resources path, which is where Ensure looks for the 01 marker.
		var go = Prefab("TutorialImplementations/TutorialImplement" + postfix);
		go.AddComponent<T>();
		return go;
	}

	// ObjectPool's prefabs: 0..3 the coins by CoinItem.Types, 5 the achievement pop-up.
	public static GameObject[] Pool() { Ensure(); return pool; }

	public static GameObject FireworkEffect() { Ensure(); return fireworkEffect; }

	// The station of that upgrade key at that level (only the oven trays differ by level: one tray a level).
	public static GameObject Station(string key, int level)
	{
		Ensure();
		// Only the trays get one cached prefab per level: key "CakeOvenTrays" at level 3 is cached
		// as "CakeOvenTrays3", while "Decor2" is one entry for every level.
		string id = key == "CakeOvenTrays" ? key + level : key;
		if (!stations.TryGetValue(id, out var go)) stations[id] = go = MakeStation(key, level);
		return go;
	}

	static GameObject MakeStation(string key, int level)
	{
		var go = Prefab(null, key);
		((RectTransform)go.transform).sizeDelta = new Vector2(80, 80);
		// The key's last digit, used by the branches whose keys end in one: "Decor2" gives 2, so
		// Decor1 + 1 is its ingredient.
		int n = key[key.Length - 1] - '0';
		if (key.StartsWith("CakeOven") && key != "CakeOvenTrays")
		{
			Obj("CakeOvenSprite", go.transform).AddComponent<Animator>();
			Add<CakeOven>(go, "cakeTemple", new CakeTemple { Ingredients = new List<CakeIngredientTypes> { CakeIngredientTypes.Shortcake1 + n - 1 } });
		}
		else if (key == "CakeOvenTrays")
		{
			// The trays are the station's children; the station itself takes no clicks.
			((RectTransform)go.transform).sizeDelta = Vector2.zero;
			Add<CakeOvenTrays>(go);
			// One tray per level, 80 apart: level 3 puts trays 01, 02 and 03 at x 0, 80 and 160.
			for (int i = 1; i <= level; i++)
			{
				var tray = Obj("CakeOvenTray0" + i, go.transform);
				tray.transform.localPosition = new Vector3((i - 1) * 80, 0, 0);
				((RectTransform)tray.transform).sizeDelta = new Vector2(70, 70);
				Add<TrayObject>(tray, "productParent", Obj("Product", tray.transform), "NameObject", tray.name);
			}
		}
		else if (key.StartsWith("ShortcakeTopping"))
		{
			var particles = Obj("Particles", go.transform).AddComponent<ParticleSystem>();
			Add<CakeToppingMixer>(go, "mixerParticleSystem", particles, "topping", CakeIngredientTypes.Topping1 + n - 1, "cakeParent", Obj("Cake", go.transform));
		}
		else if (key.StartsWith("Decor"))
			Add<CakeDecorDispenser>(go, "decor", CakeIngredientTypes.Decor1 + n - 1);
		else if (key == "IceCream")
			Add<IceCreamDispenser>(go, "iceCreamType", IceCreamIngredientTypes.IceCream);
		else if (key.StartsWith("IceCreamTopping"))
			Add<IceCreamToppingMixer>(go, "toppingType", IceCreamIngredientTypes.Topping1 + n - 1);
		else if (key == "Soda" || key == "Biscuit")
			Add<SimpleProductsDispenser>(go, "product", new Product((ProductTypes)Enum.Parse(typeof(ProductTypes), key)));
		else if (key == "Firework")
		{
			var ready = Obj("ReadyParticles", go.transform).AddComponent<ParticleSystem>();
			ready.gameObject.SetActive(false);
			Add<FireworkObject>(go, "readyParticles", ready, "fireworkEffectPrefab", fireworkEffect);
		}
		else throw new ArgumentException("no station for " + key);
		go.GetComponent<BaseObject>().NameObject = key;
		return go;
	}
}
