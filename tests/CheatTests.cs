/*
 * Presses cheat keys through Run on fresh profiles and checks what each changes in the save, read
 * back through UserData, in the active scene and in the "show" dump. Keys O, Z, D and P act on the
 * Map. G, E, N, B, R and 1 act in a level, which PlayLevel6 opens straight in World01 with its
 * start panel passed. Key 1 also acts in a shop. The last test presses keys in the wrong scenes
 * and expects no change and no logged error.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Cheat keys (ProjectSettings' cheat flag is on at boot): what each changes in the saved progress or the level.
public class CheatTests : GameTest
{
	/// <summary>
	/// Read fresh on each use, so an assert sees the scene as it stands after the preceding waits.
	/// </summary>
	string Scene => SceneManager.GetActiveScene().name;

	// Level 6 straight into World01 (no shop, no tutorial), started.
	void PlayLevel6()
	{
		NewProfile();
		// The false argument skips the shop, and Continue starts the level's clock.
		Run("call TransitionManager.LoadLevel 6 false", "wait 5", "click LevelStartPanel/Continue", "wait 1");
	}

	[Fact]
	public void OnTheMapOOpensEveryLevelAtExpert()
	{
		NewProfile();
		Run("key O", "wait 5");
		Assert.Equal("Map", Scene);
		// Every level from 1 to CountLevels gets a saved score equal to its Expert value.
		Assert.All(Enumerable.Range(1, LevelData.I.CountLevels), n => Assert.Equal(LevelData.I.GetLevel(n).Expert, UserData.I.GetLevelDump(n).Scores));
		Assert.Contains("Canvas/Level60 image=LevelPassedExpertTasks button", Run("show"));
	}

	[Fact]
	public void OnTheMapZOpensOneLevelAtATimeAndDLogsTheSavedScores()
	{
		NewProfile();
		// On a fresh profile no level is saved, so D logs a sum of 0.
		Assert.Contains("Sum scores: 0", Run("key D"));
		// Each Z opens only the next level, so two presses save levels 1 and 2 and leave level 3
		// unsaved.
		Run("key Z", "wait 5", "key Z", "wait 5");
		Assert.Null(UserData.I.GetLevelDump(3));
		var log = Run("key D");
		// Level 1's score 45 plus level 2's 105 gives the logged sum 150.
		Assert.Contains("Level dump scores, ID 1 = 45\nLevel dump scores, ID 2 = 105\nSum scores: 150", log);
		Assert.True(UserData.I.GetTaskProgress(2, "GiveMenuTask"));
		// Level 3 is now open on the map but not passed.
		Assert.Contains("Canvas/Level3 image=LevelEnabled button", Run("show"));
	}

	[Fact]
	public void OnTheMapPClearsTheBoughtUpgrades()
	{
		NewProfile();
		UserData.I.SaveUpgrade(1, "CakeOven1", 2);
		UserData.I.SaveTransaction("CakeOven1_2", 1);
		// The saved upgrade and transaction give a nonzero cost, so P's clearing shows.
		Assert.NotEqual(0, UserData.I.GetUpgradesTransactionsCost(1));
		Run("key P");
		Assert.Empty(UserData.I.GetUpgrades(1));
		Assert.Equal(0, UserData.I.GetUpgradesTransactionsCost(1));
	}

	[Fact]
	public void GSetsTheGoalAndTheLevelsEndSavesIt()
	{
		PlayLevel6();
		// The long wait lets the level's clock run out, so the end of the level does the saving.
		Run("key G", "wait 200");
		Assert.Contains("LevelFinishGoalPanel=Open", Run("show"));
		// 65 is level 6's goal, set by G and saved at the level's end.
		Assert.Equal(65, UserData.I.GetLevelDump(6).Scores);
	}

	[Fact]
	public void ESetsTheExpertScoreAndTheLevelsEndSavesIt()
	{
		PlayLevel6();
		Run("key E", "wait 200");
		Assert.Contains("LevelFinishExpertPanel=Open", Run("show"));
		// E sets the expert score, 145, which the end of the level saves.
		Assert.Equal(145, UserData.I.GetLevelDump(6).Scores);
	}

	[Fact]
	public void NSavesTheLevelAtExpertWithItsTasksAndGoesToTheNext()
	{
		PlayLevel6();
		Run("key N", "wait 5");
		// N saves at once without waiting for the level's end, marks its task done and moves to
		// level 7's shop.
		Assert.Equal(145, UserData.I.GetLevelDump(6).Scores);
		Assert.True(UserData.I.GetTaskProgress(6, "TakeMoneyTask"));
		Assert.Equal("World01_Shop", Scene);
		Assert.Equal(7, TransitionManager.I.GetCurrentLevel());
	}

	[Fact]
	public void BGoesBackAndRReloadsTheLevel()
	{
		PlayLevel6();
		Run("key B", "wait 5");
		Assert.Equal("World01_Shop", Scene);
		// B goes back to the previous level's shop, level 5.
		Assert.Equal(5, TransitionManager.I.GetCurrentLevel());
		Run("click ShopUI/ButtonStart", "wait 5", "click LevelStartPanel/Continue");
		Assert.Equal("World01", Scene);
		// R reloads the current level through its shop, level 5 again, and nothing is saved for
		// it.
		Run("key R", "wait 5");
		Assert.Equal("World01_Shop", Scene);
		Assert.Equal(5, TransitionManager.I.GetCurrentLevel());
		Assert.Null(UserData.I.GetLevelDump(5));
	}

	[Fact]
	public void OneGivesMoneyInLevelsAndMoneyAndPiastersInShops()
	{
		PlayLevel6();
		Run("key Alpha1");
		// Each press adds 10000 to CheatMoney; in a level no piasters are given.
		Assert.Equal(10000, UserData.I.CheatMoney);
		Assert.Equal(0, UserData.I.GetPiasters());
		// The second press is in level 7's shop: CheatMoney reaches 20000, 30 piasters are added
		// and the shop shows them.
		Run("call TransitionManager.LoadLevel 7", "wait 5", "key Alpha1");
		Assert.Equal(20000, UserData.I.CheatMoney);
		Assert.Equal(30, UserData.I.GetPiasters());
		Assert.Contains("ShopUI/Piasters text=\"30\"", Run("show"));
	}

	[Fact]
	public void AKeyOutsideItsScenesDoesNothing()
	{
		// On the Menu before any profile exists, O neither loads the Map nor fails.
		Run("wait 4", "key O", "wait 5");
		Assert.Equal("Menu", Scene);
		NewProfile();
		// On the Map, the level keys N, G, 1 and R change nothing in the save or the scene.
		Run("key N", "key G", "key Alpha1", "key R", "wait 5");
		Assert.Equal("Map", Scene);
		Assert.Equal(0, UserData.I.CheatMoney);
		Assert.Empty(UserData.I.GetAllLevelDumps());
		Assert.Empty(Errors());
	}
}
