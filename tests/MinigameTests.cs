/*
 * Plays the cake minigame entered from level 13 or 33 of the map. The tests rebuild the template
 * shown on DemoPanel with scripted drags and check the per-part marks from ComparerCakes, the Done
 * result, the piaster reward and the Skip, Replay, Pause and Restart exits. Template and Cake read
 * live scene objects, so they are read only while the minigame is open, and Cake stays null until
 * a base is on the table. Rebuild turns the template into drop coordinates, and Place turns those
 * into drag commands, clicking the decor tabs as needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minigame;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Minigame jobs: reached from the map, the template shown then hidden, the cake built by drags, Done, the rewards and the ways out.
public class MinigameTests : GameTest
{
	string Scene => SceneManager.GetActiveScene().name;
	static CakeInfo Template => GameObject.Find("DemoPanel").transform.GetChild(0).GetComponent<CakeInfo>();
	static CakeInfo Cake => CakeDrawer.I.GetCake() == null ? null : CakeDrawer.I.GetCake().GetComponent<CakeInfo>();
	/// <summary>
	/// The last segment of the sprite's name, such as 'Topping2' or 'Decor1_3', is also the name
	/// Place hands to the drag command.
	/// </summary>
	static string Item(GameObject piece) => piece.GetComponent<Image>().sprite.name.Split('/').Last();
	static string Earned(int n) => string.Format(LocalizationManager.GetLocalizedString("lable_earned_piasters"), n);

	// The cheat key passes one level a press; the level's button and Play lead to its minigame, whose start panel opens.
	void ToMinigame(int level = 13)
	{
		NewProfile();
		// For the default level 13, twelve 'key Z' commands come before the waits, so the level's
		// button is enabled by the time it is clicked.
		Run(Enumerable.Repeat("key Z", level - 1).Concat(new[] { "wait 5", "click Level" + level, "click Play", "wait 9" }).ToArray());
	}

	// The drops that rebuild the shown template: the base onto the table, the tier onto the base, every other piece at its
	// offset from the template's root, counted from the base's centre (512,300).
	static List<(string Item, float X, float Y)> Rebuild()
	{
		var t = Template;
		(string, float, float) At(GameObject p) { var d = p.transform.position - t.transform.position; return (Item(p), 512 + d.x, 300 + d.y); }
		// The drop order is the first base, its topping, the second tier at (512,280) if there is
		// one, then the remaining toppings, then the decors.
		var drops = new List<(string, float, float)> { (Item(t.Shortcakes[0]), 512, 220), At(t.Toppings[0].Topping) };
		if (t.Shortcakes.Count > 1) drops.Add((Item(t.Shortcakes[1]), 512, 280));
		drops.AddRange(t.Toppings.Skip(1).Select(p => At(p.Topping)));
		drops.AddRange(t.Decors.Select(p => At(p.Decor)));
		return drops;
	}

	void Place(IEnumerable<(string Item, float X, float Y)> drops)
	{
		foreach (var d in drops)
		{
			// Each decor lives on the tab named by the digit after 'Decor', so 'Decor3_2' clicks
			// ButtonTab3 first.
			if (d.Item.StartsWith("Decor")) Run("click ButtonTab" + d.Item[5], "wait 1");
			// Invariant formatting writes the coordinates with a decimal point whatever the
			// current culture.
			Run(FormattableString.Invariant($"drag {d.Item} {d.X} {d.Y}"));
		}
	}

	/// <summary>
	/// One flag per comparer, in the order ComparerCakes returns them; the tests identify each part
	/// by its position in this array.
	/// </summary>
	static bool[] Marks() => ComparerCakes.I.GetComparers(Cake, Template, MinigameManager.I.ErrorDecorDistance).Select(c => c.Success).ToArray();

	string Finish() => Run("click ButtonDone", "wait 25", "show");

	[Fact]
	public void LevelThirteenLeadsToTheTemplateAndAMatchingCakeEarnsTheFullReward()
	{
		ToMinigame();
		Assert.Equal(1, TransitionManager.I.NumberMinigame);
		Assert.Contains("StartPanel=Open", Run("show"));
		var demo = GameObject.Find("DemoPanel").GetComponent<CanvasGroup>();
		// The template stays fully visible three seconds after Start; by seven seconds it is
		// hidden and the game has started.
		Run("click ButtonStart", "wait 3");
		Assert.Equal(1f, demo.alpha);
		Assert.False(MinigameManager.I.GameStarted);
		Run("wait 4");
		Assert.Equal(0f, demo.alpha);
		Assert.True(MinigameManager.I.GameStarted);

		Place(Rebuild());
		Assert.True(ComparerCakes.I.EqualCakes(Cake, Template, MinigameManager.I.ErrorDecorDistance));
		var shown = Finish();
		Assert.Contains("Precent success comparers: 100", shown);
		// A full match turns all four progress-bar slots green and pays 2 piasters.
		Assert.Equal(4, shown.Split('\n').Count(l => l.StartsWith("Canvas2D/ProgressBar1(Clone)/Slot") && l.EndsWith("/Green")));
		Assert.Contains("FinishPanel=Open", shown);
		Assert.Contains("Reward text=\"" + Earned(2) + "\"", shown);
		Assert.Equal(2, UserData.I.GetPiasters());
		Run("click ButtonContinue", "wait 5");
		Assert.Equal("World01_Shop", Scene);
		Assert.Empty(Errors());
	}

	[Fact]
	public void ReplayThenAWrongCakeEarnsLessAndKeepsTheBest()
	{
		ToMinigame();
		Run("click ButtonStart", "wait 7");
		Place(Rebuild());
		Finish();
		Run("click ButtonReplay", "wait 9");
		Assert.Equal("Minigame", Scene);
		Assert.Contains("StartPanel=Open", Run("show"));
		Run("click ButtonStart", "wait 7");
		// Only the base and its first topping are placed, which earns 1 piaster; after a restart
		// the saved minigame reward is still the better result, 2.
		Place(Rebuild().Take(2));
		var shown = Finish();
		Assert.Contains("Reward text=\"" + Earned(1) + "\"", shown);
		Game.Boot();
		Run("wait 4");
		Assert.Equal(2, UserData.I.GetMinigameRewards());
	}

	[Fact]
	public void SkipGoesOnToTheShopWithNoReward()
	{
		ToMinigame();
		Run("click ButtonStart", "wait 7", "click ButtonSkip", "wait 5");
		Assert.Equal("World01_Shop", Scene);
		// Skip sets the minigame number to -1 and pays no piasters.
		Assert.Equal(-1, TransitionManager.I.NumberMinigame);
		Assert.Equal(0, UserData.I.GetPiasters());
	}

	[Fact]
	public void PauseContinuesOpensSettingsRestartsAndLeavesForTheMenu()
	{
		ToMinigame();
		Run("click ButtonPause", "wait 1");
		Assert.True(GameTimer.I.IsPause);
		Assert.Contains("PausePanel=Closed", Run("click PausePanel/Continue", "wait 1", "show"));
		Assert.False(GameTimer.I.IsPause);
		Assert.Contains("SettingsPanel=Open", Run("click ButtonPause", "wait 1", "click PausePanel/Settings", "wait 1", "show"));
		Run("click SettingsPanel/Close", "wait 1", "click PausePanel/Restart", "wait 1", "click CommonPanel1/Ok", "wait 9");
		Assert.Contains("StartPanel=Open", Run("show"));
		Assert.Equal(1, TransitionManager.I.NumberMinigame);
		Run("click ButtonPause", "wait 1", "click PausePanel/Menu", "wait 1", "click CommonPanel1/Ok", "wait 5");
		Assert.Equal("Menu", Scene);
		Assert.Empty(Errors());
	}

	[Fact]
	public void TheComparerMarksAWrongToppingADecorOfTheWrongKindAndAMovedDecor()
	{
		ToMinigame();
		Run("click ButtonStart", "wait 7");
		var drops = Rebuild();
		// The first topping is swapped for the next of four kinds, so 'Topping3' becomes
		// 'Topping0'.
		drops[1] = ("Topping" + (int.Parse(drops[1].Item.Substring(7)) + 1) % 4, drops[1].X, drops[1].Y);
		// The first decor is replaced by 'Decor5_1' at the same spot; together with the topping,
		// this turns the second and third marks false.
		drops[2] = ("Decor5_1", drops[2].X, drops[2].Y);
		Place(drops);
		Assert.Equal(new[] { true, false, false, true }, Marks());
		var moved = Cake.Decors[1].Decor.transform;
		// After the second decor is dragged 40 down, it must end 26 to 40 below its planned y, and
		// the fourth mark then fails as well.
		Run(FormattableString.Invariant($"drag {moved.name} {moved.position.x} {moved.position.y - 40}"));
		Assert.InRange(moved.position.y, drops[3].Y - 40, drops[3].Y - 26);
		Assert.Equal(new[] { true, false, false, false }, Marks());
	}

	[Fact]
	public void TheComparerMarksAMissingTierAndItsDecor()
	{
		ToMinigame(33);
		Assert.Equal(3, TransitionManager.I.NumberMinigame);
		Run("click ButtonStart", "wait 8");
		// Drops at y 350 or above and the second tier at y 280 are left out, which makes the
		// second and sixth marks fail.
		Place(Rebuild().Where(x => x.Y < 350 && x.Y != 280));
		Assert.Equal(new[] { true, false, true, true, true, false }, Marks());
	}

	[Fact]
	public void RefusedDropsLeaveTheCakeAsItWas()
	{
		ToMinigame();
		// Drags made before Start, and the one made right after it while the template still shows,
		// leave no cake.
		Run("drag Shortcake0 512 220", "click ButtonStart", "wait 1", "drag Shortcake0 512 220", "wait 5");
		Assert.Null(Cake);
		Run("drag Topping0 512 300", "click ButtonTab1", "wait 1", "drag Decor1_1 487 270", "drag Shortcake0 512 600", // a base off the table: nothing, no error
			"click ButtonDone", "wait 1");
		Assert.Null(Cake);
		Assert.Contains("FinishPanel=Closed", Run("show"));
		// Three toppings dropped in turn leave a single topping on the base, the last one dropped.
		Run("drag Shortcake0 512 220", "drag Topping0 512 300", "drag Topping1 512 300", "drag Topping2 512 250");
		Assert.Equal("Topping2", Item(Cake.Toppings.Single().Topping));
		// Decor1_2, dropped close to Decor1_1, is refused, while Decor1_3 is kept.
		Place(new[] { ("Decor1_1", 487f, 270f), ("Decor1_2", 500f, 280f), ("Decor1_3", 540f, 270f) });
		Assert.Equal(new[] { "Decor1_1", "Decor1_3" }, Cake.Decors.Select(x => Item(x.Decor)));
		var at = Cake.Decors.Select(x => x.Decor.transform.position).ToList();
		Run("drag Decor_First 512 600");
		Assert.Equal(at, Cake.Decors.Select(x => x.Decor.transform.position));
		Assert.Empty(Errors());
	}
}
