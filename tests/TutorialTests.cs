/*
 * Follows the tutorials with tips on. After each step's commands, the open hint's text is compared
 * with its localized key; level tutorials also check the arrow and the stations that are still
 * free to click. Hint reads the PanelHint text from the shown display and gives null when no hint
 * is open, and After and NextHint run commands before reading it. Follow plays a level's tutorial
 * from a table of steps and finally requires Ended, which means the tutorial button, the arrow,
 * every LevelLoopManager lock and every station have been released.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The tutorials with tips on, through the start's scenes: each level's followed hint by hint to its end,
// stopping one (Skip, closing its hint, the tutorial button), and the shop's and the collection's.
public class TutorialTests : GameTest
{
	string After(params string[] commands) { Run(commands); return Hint(); }
	// The hint that opens next (within 10 s) after the commands.
	string NextHint(params string[] commands) { Run(commands); for (int i = 0; i < 40 && Hint() == null; i++) Run("wait 0.25"); return Hint(); }
	/// <summary>
	/// The text lies between the first pair of quotes on the PanelHint/Text line.
	/// </summary>
	string Hint() => Run("show").Split('\n').Where(l => l.StartsWith("WindowManager/PanelHint/Text")).Select(l => l.Split('"')[1]).FirstOrDefault();
	static string Text(string key) => LocalizationManager.GetLocalizedString(key);
	/// <summary>
	/// Searches inactive objects too, and matches a station by either its NameObject or its object
	/// name.
	/// </summary>
	static bool Allowed(string name) => EngineHost.RootObjects().SelectMany(r => r.GetComponentsInChildren<BaseObject>(true)).Any(b => (b.NameObject == name || b.name == name) && b.Available);
	/// <summary>
	/// Each level from 1 to last is saved at its Goal score.
	/// </summary>
	static void Pass(int last) { for (int i = 1; i <= last; i++) UserData.I.SaveLevelDump(new LevelDump(i, LevelData.I.GetLevel(i).Goal)); }
	// The level entered from its shop, its start panel closed.
	void Play(int level) => Run("call TransitionManager.LoadLevel " + level, "wait 5", "click ButtonStart", "wait 5", "click LevelStartPanel/Continue", "wait 6");
	// The stations free to click; tables never hear the dimming (their own Awake hides BaseObject's), trays take no clicks.
	static string Free() => string.Join(",", EngineHost.RootObjects().SelectMany(r => r.GetComponentsInChildren<BaseObject>()).Where(b => b.Available && !(b is BaseClientObject || b is TableTray)).Select(b => b.NameObject));
	static bool Ended() { var l = LevelLoopManager.I; return !TutorialManager.I.TutorialButton.activeSelf && !TutorialManager.I.ArrowTutorial.activeSelf && l.CanEnd && l.TimerIsUnlock && l.OrderIsOpen && l.CanClientLeave && l.CanDropTakedInFly
		&& EngineHost.RootObjects().SelectMany(r => r.GetComponentsInChildren<BaseObject>()).All(b => b.Available); }

	[Fact]
	public void Level1sTutorialFollowedHintByHintEndsAndFreesTheLevel()
	{
		NewProfile();
		Run("call TransitionManager.LoadLevel 1", "wait 5", "call ComicsManager.ContinueComix", "wait 5", "click LevelStartPanel/Continue", "wait 2");
		// The first hint appears when the start panel closes, and the second follows after eight
		// seconds with no input.
		Assert.Equal(Text("tutorial_hnt_level1_hint1"), Hint());
		Assert.Equal(Text("tutorial_hnt_level1_hint2"), After("wait 8"));
		Assert.False(Allowed("Trashbin"));
		(string step, string key)[] steps = {
			("click TableClient1", "hint5"), ("click CakeOven1(Clone)", "hint8"), ("wait 10", "hint7"), ("click CakeOvenTray01", "hint6"),
			("click TableClient1", "hint9"), ("click TableClient1", "hint10") };
		foreach (var s in steps) Assert.Equal(Text("tutorial_hnt_level1_" + s.key), After(s.step, "wait 4"));
		// The first clone whose last path segment starts with 'Coin' is hovered; 15 seconds later
		// hint 3 is open.
		var coin = Run("show").Split('\n').Select(l => l.Split(' ')[0]).First(p => p.Split('/').Last().StartsWith("Coin") && p.EndsWith("(Clone)"));
		Run("click PanelHint/Ok", "wait 2", "hover " + coin, "wait 15");
		Assert.Equal(Text("tutorial_hnt_level1_hint3"), Hint());
		foreach (var s in new[] { ("click TableClient2", "hint4"), ("click Biscuit(Clone)", "hint6"), ("click TableClient2", "hint11") })
			Assert.Equal(Text("tutorial_hnt_level1_" + s.Item2), After(s.Item1, "wait 4"));
		// The level cannot end while the last hint shows; eight seconds later no hint is open and
		// Ended holds.
		Assert.False(LevelLoopManager.I.CanEnd);
		Run("wait 8");
		Assert.Null(Hint());
		Assert.True(Ended());
		Assert.Empty(Errors());
	}

	// Plays the level (the levels before it passed, for their upgrades; not level 1, whose passing starts the shop's tutorial) and
	// follows its tutorial: after each step's commands (';'-separated) the hint open (its number, 0: none) with its arrow, and the
	// stations free to click; then it has ended.
	void Follow(int level, params (string step, int hint, string free)[] steps)
	{
		NewProfile();
		// For level 7, levels 1 to 6 are saved at their goals before play.
		if (level > 2) Pass(level - 1);
		Play(level);
		foreach (var s in steps)
		{
			// A hint number of 0 expects no hint, and the arrow must show exactly when a hint
			// does.
			Assert.Equal(s.hint == 0 ? null : Text("tutorial_hnt_level" + level + "_hint" + s.hint), After(s.step.Split(';')));
			Assert.Equal(s.hint != 0, TutorialManager.I.ArrowTutorial.activeSelf);
			// A null list skips this check, while an empty string requires that no station is
			// free.
			if (s.free != null) Assert.Equal(s.free, Free());
		}
		// The level's TutorialImplementNN object, such as TutorialImplement07, must have stopped
		// working.
		Assert.False(GameObject.Find("TutorialImplement" + level.ToString("00")).GetComponent<TutorialImplementation>().IsWork);
		Assert.True(Ended());
		Assert.Empty(Errors());
	}

	// A second cake baked along the way, picked up once the first is served, leaves the hints where they are.
	[Fact] public void Level2sTutorialBakesToppingsServesThenShowsTheTrashbinWhateverASecondCakeDoes() => Follow(2, ("wait 0", 1, ""), ("click TableClient1;wait 8", 2, "CakeOven1"),
		("click CakeOven1(Clone);wait 14", 3, "CakeOven1,CakeOvenTray01"), ("click CakeOvenTray01;wait 4", 4, "CakeOven1,CakeOvenTray01,ShortcakeTopping1"),
		("click CakeOven1(Clone);click ShortcakeTopping1(Clone);wait 8", 7, "CakeOvenTray01,ShortcakeTopping1"), ("click ShortcakeTopping1(Clone);wait 4", 5, "CakeOvenTray01"),
		("click TableClient1;click CakeOvenTray01;wait 6", 6, "CakeOvenTray01,Trashbin"), ("wait 8", 0, null));
	[Fact] public void Level3sTutorialPointsAtTheSodaThenEnds() => Follow(3, ("click TableClient1;wait 8", 1, "Soda"), ("wait 8", 0, null));
	[Fact] public void Level4sTutorialPointsAtTheIceCreamThenEnds() => Follow(4, ("click TableClient1;wait 8", 1, "IceCream"), ("wait 8", 0, null));
	[Fact] public void Level5sTutorialLeadsThroughIceCreamAndToppingToServing() => Follow(5, ("click TableClient1;wait 5", 1, ""), ("wait 4", 2, "IceCream"),
		("click IceCream(Clone);wait 3", 3, "IceCreamTopping1"), ("click IceCreamTopping1(Clone);wait 3", 4, "IceCreamTopping1"), ("click TableClient1;wait 3", 0, null));
	[Fact] public void Level7sTutorialServesThreeGuestsBiscuitsThenShowsTheArtifacts() => Follow(7, ("wait 0", 1, ""),
		("click TableClient1;click TableClient2;click TableClient3;wait 4", 2, ""), ("wait 4", 3, "Biscuit"),
		("click Biscuit(Clone);click Biscuit(Clone);wait 3;click TableClient1;click TableClient2;wait 5;click Biscuit(Clone);wait 3;click TableClient3;wait 5", 7, "Biscuit"),
		("wait 8", 0, null));
	[Fact] public void Level9sTutorialPointsAtTheDecorThenEnds() => Follow(9, ("click TableClient1;wait 8", 1, "Decor1"), ("wait 8", 0, null));
	[Fact] public void Level14sTutorialShowsTheFireworkHintThenEnds() => Follow(14, ("wait 0", 1, "Firework"), ("wait 8", 0, null));
	[Fact] public void Level18sTutorialPointsAtTheGuestsTableThenEnds() => Follow(18, ("click TableClient1;wait 6", 1, ""), ("wait 4", 0, null));
	[Fact] public void Level47sTutorialPointsAtTheTableThenEnds() => Follow(47, ("click TableClient1;wait 5", 1, ""), ("wait 4", 0, null));

	// No minigame places its arrow yet; a hint above or below it moves on screen (y), as the arrow does.
	[Fact]
	public void AMinigameHintSitsAboveOrBelowItsArrowOnScreen()
	{
		NewProfile();
		Run("call TransitionManager.LoadLevel 2", "wait 5");
		// With the arrow at (300,400) and 200 passed in, a hint 150 deep is expected at y 750 for
		// Top and 450 for Bot, which fit 400 + 200 ± 150.
		TutorialManager.I.SetArrowMinigame(new Vector3(300, 400, 0), SidesTutorialArrow.Top, 200);
		Assert.Equal(new Vector3(300, 750, 0), TutorialManager.I.GetPositionPanelHintMinigame(new Vector3(0, 0, 150), SidesTutorialArrow.Top));
		Assert.Equal(new Vector3(300, 450, 0), TutorialManager.I.GetPositionPanelHintMinigame(new Vector3(0, 0, 150), SidesTutorialArrow.Bot));
	}

	[Fact]
	public void SkipOrClosingTheLastHintStopsTheTutorial()
	{
		NewProfile();
		Play(2);
		// Skip on level 2's first hint ends its tutorial at once; in level 3, closing its only
		// hint does the same.
		Run("click PanelHint/Skip", "wait 1");
		Assert.Null(Hint());
		Assert.True(Ended());
		Play(3);
		Assert.Equal(Text("tutorial_hnt_level3_hint1"), NextHint("click TableClient1"));
		Run("wait 1", "click PanelHint/Close", "wait 1");
		Assert.Null(Hint());
		Assert.True(Ended());
		Assert.Empty(Errors());
	}

	[Fact]
	public void TheTutorialButtonAsksThenTurnsTipsOffAndNoTutorialStartsAfter()
	{
		NewProfile();
		Play(2);
		// Closing the tutorial button's question keeps tips on and the hint open. Ok turns tips
		// off, hides the hint and frees the trashbin, and level 3 then starts no tutorial.
		Run("click TutorialButton", "wait 1", "click CommonPanel1/Close", "wait 1");
		Assert.False(UserData.I.GetOffTips());
		Assert.Equal(Text("tutorial_hnt_level2_hint1"), Hint());
		Run("click TutorialButton", "wait 1", "click CommonPanel1/Ok", "wait 1");
		Assert.True(UserData.I.GetOffTips());
		Assert.Null(Hint());
		Assert.True(Allowed("Trashbin"));
		Play(3);
		Run("click TableClient1", "wait 2");
		Assert.Null(Hint());
		Assert.False(TutorialManager.I.ArrowTutorial.activeSelf);
		Assert.False(TutorialManager.I.TutorialButton.activeSelf);
		Assert.Empty(Errors());
	}

	[Fact]
	public void RefusingToTurnTipsOffLeavesThePauseMenusDialogToItsOwnWork()
	{
		NewProfile();
		Play(3);
		// Closing the tips question must not decide the pause menu's own Map question: the pause
		// stays open and paused, its Ok still reaches the map, and tips stay on.
		Run("click TutorialButton", "wait 1", "click CommonPanel1/Close", "wait 1", "click ButtonPause", "wait 1", "click PausePanel/Map", "wait 1", "click CommonPanel1/Close", "wait 1");
		Assert.Contains("PausePanel=Open", Run("show"));
		Assert.True(GameTimer.I.IsPause);
		Run("click PausePanel/Map", "wait 1", "click CommonPanel1/Ok", "wait 5");
		Assert.Equal("Map", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.False(UserData.I.GetOffTips());
	}

	[Fact]
	public void TheShopTutorialLeadsToBuyingTheOvenTrays()
	{
		NewProfile();
		Pass(1);
		// With only level 1 passed, level 2's shop runs the shop tutorial; Start stays disabled
		// until the oven trays are bought, which leaves 5.
		Run("call TransitionManager.LoadLevel 2", "wait 5");
		Assert.Equal(Text("tutorial_hnt_shop_hint1"), Hint());
		Assert.Equal(Text("tutorial_hnt_shop_hint2"), After("wait 8"));
		Assert.Contains("ShopUI/ButtonStart button(disabled)", Run("show"));
		Assert.Equal(Text("tutorial_hnt_shop_hint3"), After("click PlateCakeOvenTrays", "wait 2"));
		Run("click ButtonAcceptUpgrade", "wait 2");
		Assert.Contains("ShopUI/Money text=\"5\"", Run("show"));
		Assert.Null(Hint());
		Assert.Contains("ShopUI/ButtonStart button", Run("show").Split('\n'));
		Assert.Empty(Errors());
	}

	[Fact]
	public void TheCollectionTutorialLeadsToBuyingTheFirstArtifact()
	{
		NewProfile();
		Pass(7);
		// With seven levels passed and 100 piasters, level 8's shop runs the collection tutorial;
		// buying speedwaiter leaves 95.
		UserData.I.AddPiasters(100);
		Run("call TransitionManager.LoadLevel 8", "wait 5");
		Assert.Equal(Text("tutorial_hnt_artifactshop_hint1"), Hint());
		Assert.Equal(Text("tutorial_hnt_artifactshop_hint2"), After("click Chest", "wait 8"));
		Assert.Equal(Text("tutorial_hnt_artifactshop_hint3"), After("hover artifact1", "wait 1", "click artifact1", "wait 2"));
		Run("click AcceptArtifactBuy", "wait 2");
		Assert.NotEqual(-1, UserData.I.GetArtifact("speedwaiter"));
		Assert.Contains("ShopUI/Piasters text=\"95\"", Run("show"));
		Assert.Null(Hint());
		Assert.Empty(Errors());
	}
}
