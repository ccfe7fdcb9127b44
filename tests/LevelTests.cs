/*
 * Plays world levels through Run's text commands and checks three things: the "show" dump of
 * visible objects, the game's manager singletons and the save read back through UserData. Enter
 * builds the state each test needs: a profile, every earlier level saved at its goal, and the
 * level reached through its shop or comic, left waiting on the start panel. Most tests then run
 * Menu so that table 1's client orders. They read the order bubble through Order and the coins
 * through Coins. Some tests skip play and set EarnedMoney, a client's Mood or the tray's contents
 * directly, then let the game react.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using Xunit;

// World level jobs: the start panel, clients and their orders, the kitchen's products, paying, pause and the level's end;
// then the rules they rest on.
public class LevelTests : GameTest
{
	// A profile (tips off) that passed the levels before, entering the level from its shop (or its comic for level 1).
	void Enter(int level)
	{
		// Makes the profile by a call rather than through the menu window, and turns tips off with
		// SaveOffTips.
		Run("call UserData.AddAndSetProfile Anna", "call UserData.SaveOffTips true");
		// Saving levels 1 to level-1 at their goal scores opens the requested level; Enter(1)
		// saves none.
		for (int i = 1; i < level; i++) UserData.I.SaveLevelDump(new LevelDump(i, LevelData.I.GetLevel(i).Goal));
		Run("call TransitionManager.LoadLevel " + level, "wait 5");
		// Level 1 begins with its comic and is entered through ContinueComix; the other levels
		// begin with a shop and are entered through ButtonStart.
		Run(SceneManager.GetActiveScene().name.StartsWith("Comics") ? "call ComicsManager.ContinueComix" : "click ButtonStart", "wait 5");
	}

	// Continue, then the first client seated at table 1 is given the menu and orders.
	static readonly string[] Menu = { "click LevelStartPanel/Continue", "wait 6", "click TableClient1", "wait 8" };

	/// <summary>
	/// Gathers the text after "Order/" on each shown line under table N's bubble, joined by spaces.
	/// A line ending "TableClient1/Bubble/Order/Money sprite=x" gives "Money sprite=x", and a table
	/// with no bubble gives "".
	/// </summary>
	string Order(int table) => string.Join(" ", Run("show").Split('\n').Where(l => l.Contains("TableClient" + table + "/Bubble/Order/")).Select(l => l.Substring(l.IndexOf("Order/") + 6)));

	[Fact]
	public void TheStartPanelShowsTheLevelAndContinueStartsTheClockAndClients()
	{
		Enter(3);
		var shown = Run("show");
		Assert.Contains("LevelStartPanel=Open", shown);
		Assert.Contains("LevelStartPanel/Title text=\"Day 3\"", shown);
		Assert.Contains("LevelStartPanel/Goal text=\"$50\"", shown);
		Assert.Contains("LevelStartPanel/Task1 text=\"Serve 3 happy guests\"", shown);
		Run("wait 3");
		// Before Continue, 3 seconds pass with the clock held at 0 and no order at table 1.
		Assert.Equal(0f, LevelLoopManager.I.Time);
		Assert.Equal("", Order(1));
		Run("click LevelStartPanel/Continue", "wait 3");
		Assert.True(LevelLoopManager.I.Time > 1);
		Assert.Contains("menu", Order(1));
	}

	[Fact]
	public void AClientGetsTheMenuOrdersIsServedAndPaysACoinTakenByHover()
	{
		Enter(3);
		Run(Menu);
		Assert.Contains("sprite=Sprites/Products/World01/soda/01/soda", Order(1));
		// The soda is served on the second table click and the order turns into a money bubble;
		// the third click takes the payment.
		Run("click Soda(Clone)", "wait 3", "click TableClient1", "wait 6");
		Assert.Contains("Money sprite=Sprites/Common/Game/money", Order(1));
		Run("click TableClient1", "wait 4");
		int before = LevelLoopManager.I.EarnedMoney;
		Assert.True(before > 0);
		Assert.Contains("StatusPanel/Money text=\"" + before + "$\"", Run("show"));
		// Takes the first shown path whose last part starts with "Coin" and which ends in
		// "(Clone)", the dropped coin.
		var coin = Run("show").Split('\n').Select(l => l.Split(' ')[0]).First(p => p.Split('/').Last().StartsWith("Coin") && p.EndsWith("(Clone)"));
		// Hovering over the coin collects it, which raises EarnedMoney above the payment alone.
		Run("hover " + coin, "wait 3");
		Assert.True(LevelLoopManager.I.EarnedMoney > before);
		Assert.Empty(Errors());
	}

	[Fact]
	public void ACakeIsBakedToppedDecoratedAndServed()
	{
		Enter(9);
		Run(Menu);
		Run("click CakeOven1(Clone)", "wait 10", "click CakeOvenTray01", "wait 3");
		Assert.Contains("Inventory/Cake", Run("show"));
		// The topping station is clicked twice: first to start it, then after 8 seconds to put the
		// topping on the cake in the tray.
		Run("click ShortcakeTopping1(Clone)", "wait 8", "click ShortcakeTopping1(Clone)", "wait 3", "click Decor1(Clone)", "wait 3");
		var shown = Run("show");
		// The first tray line naming Topping1 must show it under the Shortcake1 layer.
		Assert.Contains("Shortcake1/Topping1 sprite=", shown.Split('\n').First(l => l.StartsWith("Inventory/Cake") && l.Contains("Topping1")));
		Assert.Contains(shown.Split('\n'), l => l.StartsWith("Inventory/Cake") && l.EndsWith("Decor1 sprite=Sprites/Ingredients/World01/cake/decor1/01/decor1"));
		Run("click TableClient1", "wait 5");
		Assert.Contains("Money", Order(1));
		// Serving the cake leaves the tray empty.
		Assert.Empty(InventoryManager.I.Products);
	}

	[Fact]
	public void TheToppingUpgradesExtraCostIsAddedToTheCakesPayment()
	{
		// Each pass serves the same cake with the topping upgrade at level 1, then at level 2. The
		// payment rises from 45 to 47, so the upgrade's extra cost of 2 reaches the cake's price.
		foreach (var (upgrade, paid) in new[] { (1, 45), (2, 47) })
		{
			// The profile is made again before each pass saves its upgrade, so the second pass
			// does not start from the first one's state.
			Run("call UserData.AddAndSetProfile Anna");
			UserData.I.SaveUpgrade(1, "ShortcakeTopping1", upgrade);
			Enter(9);
			Run(Menu);
			Run("click CakeOven1(Clone)", "wait 10", "click CakeOvenTray01", "wait 3", "click ShortcakeTopping1(Clone)", "wait 8",
				"click ShortcakeTopping1(Clone)", "wait 3", "click Decor1(Clone)", "wait 3", "click TableClient1", "wait 6", "click TableClient1", "wait 2");
			Assert.Equal(paid, LevelLoopManager.I.EarnedMoney);
		}
	}

	[Fact]
	public void AnIceCreamWithItsToppingIsServed()
	{
		Enter(5);
		Run(Menu);
		// Ice cream then its topping: the tray line for the product must name Topping1.
		Run("click IceCream(Clone)", "wait 6", "click IceCreamTopping1(Clone)", "wait 6");
		Assert.Contains(Run("show").Split('\n'), l => l.StartsWith("Inventory/") && l.Contains("Topping1"));
		Run("click TableClient1", "wait 5");
		Assert.Contains("Money", Order(1));
	}

	[Fact]
	public void TheFactoriesDrawEveryLayerFromTheWorldTheyAreAskedFor()
	{
		Enter(9);
		var cake = new Cake(new List<CakeIngredientTypes> { CakeIngredientTypes.Shortcake1, CakeIngredientTypes.Topping1, CakeIngredientTypes.Decor1 });
		var iceCream = new IceCream1(new List<IceCreamIngredientTypes> { IceCreamIngredientTypes.IceCream, IceCreamIngredientTypes.Topping1 });
		foreach (var product in new Product[] { cake, iceCream, new Product(ProductTypes.Soda) })
		{
			// World 2 is asked for while the game stands in level 9, so every sprite renderer of
			// the cake, the ice cream and the soda must come from /World02/.
			var layers = BaseFactory.GetProduct(product, 2).GetComponentsInChildren<UnityEngine.SpriteRenderer>();
			Assert.NotEmpty(layers);
			Assert.All(layers, r => Assert.Contains("/World02/", r.sprite.name));
		}
	}

	[Fact]
	public void AWrongProductIsNotServedTheTrashBinEmptiesTheTrayAndABiscuitIsServed()
	{
		Enter(7);
		Run(Menu);
		Assert.Contains("Biscuit", Order(1));
		// The soda is not the biscuit that was ordered: the order stays and the soda stays on the
		// tray.
		Run("click Soda(Clone)", "wait 2", "click TableClient1", "wait 4");
		Assert.Contains("Biscuit", Order(1));
		Assert.Single(InventoryManager.I.Products);
		// The trash bin empties the tray.
		Run("click Trashbin", "wait 4");
		Assert.Empty(InventoryManager.I.Products);
		Run("click Biscuit(Clone)", "wait 3", "click TableClient1", "wait 6");
		Assert.Contains("Money", Order(1));
	}

	[Fact]
	public void LevelsOfTheSecondAndThirdWorldServeAnOrder()
	{
		// Level 21 opens World02 and level 41 opens World03; Enter saves all levels before each
		// one.
		foreach (var (level, scene, product) in new[] { (21, "World02", "IceCream(Clone)"), (41, "World03", "Biscuit(Clone)") })
		{
			Enter(level);
			Assert.Equal(scene, SceneManager.GetActiveScene().name);
			Run(Menu);
			Run("click " + product, "wait 6", "click TableClient1", "wait 6");
			Assert.Contains("Money", Order(1));
		}
		Assert.Empty(Errors());
	}

	[Fact]
	public void PauseStopsTheClockContinueGoesOnAndRestartReloads()
	{
		Enter(3);
		Run("click LevelStartPanel/Continue", "wait 2", "click ButtonPause", "wait 1");
		float t = LevelLoopManager.I.Time;
		Assert.Contains("PausePanel=Open", Run("wait 3", "show"));
		// While paused, the clock does not move across 3 seconds.
		Assert.Equal(t, LevelLoopManager.I.Time);
		Run("click PausePanel/Continue", "wait 2");
		Assert.True(LevelLoopManager.I.Time > t);
		// Restart asks for confirmation in CommonPanel1 and, after Ok, reloads the level through
		// its shop.
		Run("click ButtonPause", "wait 1", "click PausePanel/Restart", "wait 1", "click CommonPanel1/Ok", "wait 5");
		Assert.Equal("World01_Shop", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ReachingTheGoalThenExpertPlaysEachOwnSoundOnce()
	{
		Enter(3);
		Run("click LevelStartPanel/Continue", "wait 1");
		// Takes the fourth space-separated word of each logged line that names "sfx complete_",
		// the sound's name.
		string[] Sounds() => UnityEngine.EngineHost.Log.Where(l => l.Contains("sfx complete_")).Select(l => l.Split(' ')[3]).ToArray();
		// 50 is level 3's goal, shown as $50 on its start panel. Reaching it plays complete_goal,
		// and rising to 60 plays nothing more.
		LevelLoopManager.I.EarnedMoney = 50;
		LevelLoopManager.I.EarnedMoney = 60;
		Assert.Equal(new[] { "complete_goal" }, Sounds());
		// Reaching 105 plays complete_expert; rising to 110 does not repeat either sound.
		LevelLoopManager.I.EarnedMoney = 105;
		LevelLoopManager.I.EarnedMoney = 110;
		Assert.Equal(new[] { "complete_goal", "complete_expert" }, Sounds());
	}

	[Fact]
	public void AtTheEndTheGoalPanelOpensTheScoreIsSavedAndContinueGoesToTheNextLevel()
	{
		Enter(1);
		// The cake client's menu, the biscuit client's menu, both products taken and served, both paid.
		Run("click LevelStartPanel/Continue", "wait 2", "click TableClient1", "wait 4", "click CakeOven1(Clone)", "wait 8", "click TableClient2", "wait 5",
			"click CakeOvenTray01", "click Biscuit(Clone)", "wait 3", "click TableClient1", "click TableClient2", "wait 8", "click TableClient1", "click TableClient2", "wait 60");
		int earned = LevelLoopManager.I.EarnedMoney;
		var shown = Run("show");
		Assert.Contains("LevelFinishGoalPanel=Open", shown);
		Assert.Contains("LevelFinishGoalPanel/Earned text=\"" + earned + "$\"", shown);
		Assert.Contains("LevelFinishGoalPanel/Task1Icon image=Sprites/GUI/task_complete", shown);
		// The saved score equals the earned money and every task is marked done. Passing level 1
		// gives 5 piasters.
		Assert.Equal(earned, UserData.I.GetLevelDump(1, true).Scores);
		Assert.True(UserData.I.GetLevelDump(1, true).ProgressTasks.Values.All(v => v));
		Assert.Equal(5, UserData.I.GetPiasters());
		Run("click LevelFinishGoalPanel/Continue", "wait 5");
		Assert.Equal("World01_Shop", SceneManager.GetActiveScene().name);
		Assert.Equal(2, TransitionManager.I.GetCurrentLevel());
	}

	[Fact]
	public void TheCoinFollowsTheMood()
	{
		Enter(3);
		Run("click LevelStartPanel/Continue", "wait 3");
		var client = ClientManager.I.PublicClients[0];
		// A mood of 9 drops gold, 8 and 7 silver, 6 and 5 copper, and 4 no coin.
		foreach (var (mood, coin) in new[] { (9, "CoinGold"), (8, "CoinSilver"), (7, "CoinSilver"), (6, "CoinCopper"), (5, "CoinCopper"), (4, null) })
		{
			int before = Coins().Length;
			client.Client.Mood = mood;
			ItemManager.I.DropCoin(client);
			var now = Coins();
			if (coin == null) Assert.Equal(before, now.Length);
			else Assert.Equal(coin + "(Clone)", Assert.Single(now.Skip(before).ToArray()));
		}
	}

	/// <summary>
	/// The last part of each shown path that starts with "Coin" and ends in "(Clone)": the coins on
	/// screen.
	/// </summary>
	string[] Coins() => Run("show").Split('\n').Select(l => l.Split(' ')[0].Split('/').Last()).Where(n => n.StartsWith("Coin") && n.EndsWith("(Clone)")).ToArray();

	[Fact]
	public void TheTrayHoldsTwoAServedCakeMustMatchTheOrderAndADecorJoinsItsCake()
	{
		Enter(9);
		Run(Menu);
		var tray = InventoryManager.I;
		// The tray holds two products, so the third add returns false and is not stored.
		Assert.True(tray.AddToInventory(new Cake(new List<CakeIngredientTypes> { CakeIngredientTypes.Shortcake1, CakeIngredientTypes.Topping1 })));
		Assert.True(tray.AddToInventory(new Product(ProductTypes.Soda)));
		Assert.False(tray.AddToInventory(new Product(ProductTypes.Biscuit)));
		Assert.Equal(2, tray.Products.Count);
		// The cake lacks the decor of the order, so the first serve takes nothing from the tray.
		Run("click TableClient1", "wait 6");
		Assert.Equal(2, tray.Products.Count);
		// The decor joins the cake already on the tray: Shortcake1, Topping1 and Decor1 make three
		// ingredients. The next serve takes the cake and leaves the soda.
		tray.AddDecorToInventory(new Cake(new List<CakeIngredientTypes> { CakeIngredientTypes.Decor1 }));
		Assert.Equal(3, tray.Products[0].Ingredients.Count);
		Run("click TableClient1", "wait 6");
		Assert.Equal(new[] { ProductTypes.Soda }, tray.Products.Select(p => p.Type));
		Assert.Contains("Money", Order(1));
	}

	[Fact]
	public void BelowTheGoalTheFailPanelOpensAndNothingIsSavedAboveItTheBestScoreIsKept()
	{
		Enter(3);
		// A best score of 80 is saved before play. 60 is at least level 3's goal of 50, so the
		// goal panel opens, but the saved 80 stays.
		UserData.I.SaveLevelDump(new LevelDump(3, 80));
		Run("click LevelStartPanel/Continue", "wait 1");
		LevelLoopManager.I.EarnedMoney = 60;
		Run("wait 200");
		Assert.Contains("LevelFinishGoalPanel=Open", Run("show"));
		Assert.Equal(80, UserData.I.GetLevelDump(3, true).Scores);
		Run("call TransitionManager.LoadLevel 4", "wait 5", "click ButtonStart", "wait 5", "click LevelStartPanel/Continue", "wait 1");
		// 10 is below level 4's goal: the fail panel opens, no score is saved and no piasters are
		// given.
		LevelLoopManager.I.EarnedMoney = 10;
		Run("wait 200");
		Assert.Contains("LevelFinishFailPanel=Open", Run("show"));
		Assert.Null(UserData.I.GetLevelDump(4, true));
		Assert.Equal(0, UserData.I.GetPiasters());
	}

	/// <summary>
	/// The first shown line for exactly that path, which is followed by a space, or "" when it is
	/// not shown.
	/// </summary>
	string Line(string path) => Run("show").Split('\n').FirstOrDefault(l => l.StartsWith(path + " ")) ?? "";

	[Fact]
	public void AWaitingClientsMoodFallsWithTime()
	{
		Enter(3);
		Run("click LevelStartPanel/Continue", "wait 3");
		var client = ClientManager.I.PublicClients[0].Client;
		int mood = client.Mood;
		string sprite = Line("Tables/TableClient1/Mood");
		Run("wait 20");
		// 20 seconds of waiting cost 2 mood points, and the mood icon above the table changes.
		Assert.Equal(mood - 2, client.Mood);
		Assert.NotEqual(sprite, Line("Tables/TableClient1/Mood"));
	}

	[Fact]
	public void TheChargedFireworkLiftsAllMoodsCountsItsTaskAndRechargesWithItsReadySound()
	{
		Enter(14);
		// Counts the logged firework-ready sounds.
		int Ready() => UnityEngine.EngineHost.Log.Count(l => l.Contains("sfx firework_ready"));
		Run("click LevelStartPanel/Continue", "wait 30");
		// After 30 seconds the firework has charged once, and the waiting clients are below mood
		// 9.
		Assert.Equal(1, Ready());
		var clients = ClientManager.I.PublicClients.Where(c => c.Client != null).Select(c => c.Client).ToArray();
		Assert.True(clients.Length > 1);
		Assert.All(clients, c => Assert.True(c.Mood < 9));
		Assert.Contains("Task1 text=\"Fireworks: 0/1\"", Run("show"));
		Run("click Firework(Clone)", "wait 8");
		// The firework lifts every one of those clients to mood 8 or more, and its task counts 1/1
		// and shows as done.
		Assert.All(clients, c => Assert.True(c.Mood >= 8));
		var shown = Run("show");
		Assert.Contains("Task1 text=\"Fireworks: 1/1\"", shown);
		Assert.DoesNotContain("Task1Done image-off", shown);
		var bar = UnityEngine.Object.FindObjectOfType<FireworkHudBar>();
		// Using the firework drains the bar. 55 seconds recharge it to MaxValue, and the ready
		// sound plays a second time.
		Assert.True(bar.Value < 30);
		Run("wait 55");
		Assert.Equal(bar.MaxValue, bar.Value);
		Assert.Equal(2, Ready());
		Assert.Empty(Errors());
	}

	[Fact]
	public void TheDogFetchesADroppedCoinAndTheMoneyRises()
	{
		Enter(11);
		Run(Menu);
		// The pointer is moved to 0 0 after the payment, so the coin is not taken by hover and
		// stays on the floor for the dog.
		Run("click IceCream(Clone)", "wait 6", "click IceCreamTopping1(Clone)", "wait 6", "click TableClient1", "wait 6", "click TableClient1", "mouse 0 0", "wait 1");
		int paid = LevelLoopManager.I.EarnedMoney;
		Assert.NotEmpty(Coins());
		Run("wait 10");
		// Within 10 seconds the dog has taken the coin and its money is added to EarnedMoney.
		Assert.Empty(Coins());
		Assert.True(LevelLoopManager.I.EarnedMoney > paid);
		Assert.Empty(Errors());
	}

	[Fact]
	public void MenusGivenInARowMakeACountedComboAndTheHudShowsTheTasks()
	{
		Enter(7);
		// Menus given to tables 1 and 2 in a row do not yet unlock the combo task, and the HUD
		// shows its done mark off.
		Run("click LevelStartPanel/Continue", "wait 5", "click TableClient1", "click TableClient2", "wait 8");
		var tasks = LevelTasksManager.I.Tasks;
		Assert.False(tasks[0].Unlocked);
		Assert.Contains("Task1Done image-off", Run("show"));
		// The third menu in a row unlocks it.
		Run("click TableClient3", "wait 6");
		Assert.True(tasks[0].Unlocked);
		Assert.DoesNotContain("Task1Done image-off", Run("show"));
		Assert.Contains("Task2 text=\"Happy guests: 0/5\"", Run("show"));
		// The biscuit client is served and pays, which counts one happy guest toward Task2's 5.
		Run("click Biscuit(Clone)", "wait 3", "click TableClient1", "wait 6", "click TableClient1", "wait 10");
		Assert.Contains("Task2 text=\"Happy guests: 1/5\"", Run("show"));
	}
}
