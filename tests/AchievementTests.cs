/*
 * Drives the game from a fresh profile with Run's text commands and checks achievements in the
 * scene name, the "show" dump of visible objects and the save read back through UserData. The
 * first two tests play through real screens. Game.Boot in the first one stands for a restart on
 * the same save folder. The later tests build progress directly: either Achievment objects in
 * memory, or Post, which sends notifications with LevelLoopManager.I as the sender. For that
 * reason they load a level before posting. The last test changes the static EngineHost.FrameStep
 * and puts it back in a finally block, so later tests run with the usual step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Achievement jobs: a stage reached in play shows its pop-up at the level's end, is saved and shows on the trophy
// screen after a restart; the trophy hint and Back. Then the progress and unlock rules.
public class AchievementTests : GameTest
{
	/// <summary>
	/// Read fresh on each use, so an assert sees the scene as it stands after the preceding waits.
	/// </summary>
	string Scene => SceneManager.GetActiveScene().name;

	/// <summary>
	/// Looks up a trophy by its GameObject name on the Trophy screen and returns its
	/// ButtonAchievment, whose proggressValue is the number of stages reached.
	/// </summary>
	static ButtonAchievment Trophy(string name) => GameObject.Find(name).GetComponent<ButtonAchievment>();

	/// <summary>
	/// Sends an AchievmentInfo under the "AchievmentHandler" message straight to the notification
	/// center, skipping play; count defaults to 1, so Post("servecustomers", 1, false, 2) counts as
	/// two guests.
	/// </summary>
	static void Post(string name, int value, bool single, int count = 1) =>
		NotificationCenter.DefaultCenter().PostNotification(LevelLoopManager.I, "AchievmentHandler", new AchievmentInfo(name, value, single, count));

	[Fact]
	public void ServingTheFirstGuestsShowsAStageThatTheTrophiesShowAfterARestart()
	{
		NewProfile();
		// A new profile gives one achievement per name, in the same order as
		// AchievementManager._AchievmentNames.
		Assert.Equal(AchievementManager._AchievmentNames, UserData.I.GetAchievments(AchievementManager._AchievmentNames).Select(a => a.ShortName));
		// Serves table 1 a baked cake and table 2 a biscuit, takes both payments and picks up a
		// copper coin: two happy guests, enough for the first servecustomers stage.
		Run("click Play", "wait 4", "click Skip", "wait 6", "click LevelStartPanel/Continue", "wait 3", "click PanelHint/Skip", "wait 2",
			"click TableClient1", "wait 6", "click CakeOven1(Clone)", "wait 10", "click CakeOvenTray01", "wait 2", "click TableClient1", "wait 6",
			"click TableClient2", "wait 5", "click Biscuit(Clone)", "wait 3", "click TableClient2", "wait 8",
			"click TableClient1", "wait 3", "click TableClient2", "wait 5", "click CoinCopper(Clone)", "wait 3");
		// The stage's pop-up is already up before the level ends.
		Assert.Contains("Achievements/UIAchievment(Clone)/Description text=\"Host: serve 2 happy guests\"", Run("show"));
		Run("wait 8", "click LevelFinishGoalPanel/Continue", "wait 6");
		Assert.Equal("World01_Shop", Scene);
		// Saving and showing the achievement must log no error that mentions Achievment.
		Assert.DoesNotContain(Errors(), e => e.Contains("Achievment"));

		// Booting again keeps the PERSISTENT_DATA_PATH set by the base constructor, so the same
		// save folder is read as after a restart.
		Game.Boot();
		Run("wait 4", "click Trophy", "wait 8");
		Assert.Equal("Trophy", Scene);
		Assert.Equal(1, Trophy("servecustomers").proggressValue);
		// A reached trophy is drawn at full alpha; the one with no stage is dimmed to 0.3 below.
		Assert.Equal(1f, Trophy("servecustomers").GetComponent<Image>().color.a);
		Assert.Equal(0, Trophy("cookshortcake").proggressValue);
		Assert.Equal(0.3f, Trophy("cookshortcake").GetComponent<Image>().color.a);
	}

	[Fact]
	public void TheTrophyHintShowsItsTargetAndBackReturnsToTheMenu()
	{
		NewProfile();
		var serve = UserData.I.GetAchievments(new[] { "servecustomers" })[0];
		// 120 served guests is past the 100-guest stage that the hint text names.
		serve.Progress = new List<int> { 120 };
		UserData.I.SaveAchievment(serve);
		Run("call TransitionManager.LoadTrophy", "wait 4", "click Back", "wait 6");
		Assert.Equal("Trophy", Scene); // Back is ignored while the screen fades in
		Assert.Contains("PanelInfo/Message text=\"Earned: you managed to serve 100 happy guests!\"", Run("hover servecustomers", "show"));
		// An unearned trophy's hint states how many stages it has, here 0.
		Assert.Contains("PanelInfo/Message text=\"Not earned yet (0 stages reached): bake shortcakes", Run("unhover servecustomers", "hover cookshortcake", "show"));
		Assert.DoesNotContain("PanelInfo", Run("unhover cookshortcake", "show"));
		Run("click Back", "wait 5");
		Assert.Equal("Menu", Scene);
	}

	[Fact]
	public void SummedProgressAddsUpAndSingleProgressCountsEachValueOnce()
	{
		// Summed progress (last argument false) folds 3, 5 and 2 into one total, 10;
		// UpdateProgress(20, 2) then adds 20 × 2 = 40, giving 50.
		var summed = new Achievment("taketips", new List<AchievmentTarget> { new AchievmentTarget("taketips", 100, false, 1) }, new List<int> { 3, 5, 2 }, false);
		Assert.Equal(new[] { 10 }, summed.Progress);
		summed.UpdateProgress(20, 2);
		Assert.Equal(50, summed.GetSumProgress());
		// Single progress keeps distinct values: UpdateProgress(4) finds 4 already there and adds
		// nothing, so GetSumProgress counts entries, 2. Adding 7 makes 3 entries, still short of
		// the target 5, so no stage is reached.
		var single = new Achievment("passlevels", new List<AchievmentTarget> { new AchievmentTarget("passlevels", 5, false, 1) }, new List<int> { 2, 4 }, true);
		single.UpdateProgress(4);
		Assert.Equal(2, single.GetSumProgress());
		single.UpdateProgress(7);
		Assert.Equal(new[] { 2, 4, 7 }, single.Progress);
		Assert.Equal(0, single.GetProggressValue());
	}

	[Fact]
	public void AStageUnlocksOnceAndIsSavedAndReadBack()
	{
		NewProfile();
		Run("call TransitionManager.LoadLevel 1 true false", "wait 6");
		// One post with count 2 makes progress 2, the first servecustomers stage.
		Post("servecustomers", 1, false, 2);
		// The same single value posted twice is stored once, as the read back below shows.
		Post("passlevels", 4, true);
		Post("passlevels", 4, true);
		// Leaving for the map must have saved the posted progress, since it is read back from
		// UserData next.
		Run("call TransitionManager.LoadMap", "wait 6");
		var back = UserData.I.GetAchievments(new[] { "servecustomers", "passlevels" });
		Assert.Equal(new[] { 2 }, back[0].Progress);
		// servecustomers has three stages; only the first is done after 2 guests.
		Assert.Equal(new[] { true, false, false }, back[0].Targets.Select(t => t.Done));
		Assert.Equal(new[] { 4 }, back[1].Progress);

		// Back in a level, more guests reach the second stage only: the first one does not show again.
		Run("call TransitionManager.LoadLevel 1 true false", "wait 6");
		// 2 + 98 + 1 = 101 guests, past the second stage at 100 and nothing more.
		Post("servecustomers", 1, false, 98);
		Post("servecustomers", 1, false);
		// Starts the pop-up coroutine directly instead of finishing the level.
		AchievementManager.I.StartCoroutine(AchievementManager.I.StartShowAchievements());
		Assert.Contains("Description text=\"Host: serve 100 happy guests\"", Run("wait 1", "show"));
		// Only the new stage is shown; once it ends, the first stage, already done, does not come
		// up.
		Assert.DoesNotContain("UIAchievment", Run("wait 3", "show"));
	}

	[Fact]
	public void OnLongFramesThePopUpStillReachesItsEndsAndIsPooled()
	{
		NewProfile();
		Run("call TransitionManager.LoadLevel 1 true false", "wait 6");
		Post("servecustomers", 1, false, 2);
		// A slow machine's frames: each step of the fly-in and fly-out covers 0.8 of the way.
		float step = EngineHost.FrameStep;
		// With a longer frame step the fly-in and fly-out animations move in big jumps, and the
		// pop-up must still finish within the same waits.
		EngineHost.FrameStep = 0.16f;
		try
		{
			AchievementManager.I.StartCoroutine(AchievementManager.I.StartShowAchievements());
			Assert.Contains("UIAchievment(Clone)/Description", Run("wait 1", "show"));
			// The pop-up is gone from the hierarchy after the fly-out, which means it was returned
			// to the pool.
			Assert.DoesNotContain("UIAchievment", Run("wait 4", "show"));
		}
		finally { EngineHost.FrameStep = step; }
	}
}
