/*
 * Drives the map scene through scripted commands on a new profile. It checks the level buttons'
 * images and enabled state against the saved level dumps, and the scene that Play, a direct level
 * load or Back ends in. Each test passes command strings to Run and then reads either the display
 * text Run returns or the active scene's name.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Xunit;

// Map jobs: the level buttons' states from the saved progress, and the routing of Play.
public class MapTests : GameTest
{
	string Scene => SceneManager.GetActiveScene().name;

	[Fact]
	public void LevelStatesFollowTheSavedProgress()
	{
		NewProfile();
		var shown = Run("show");
		// The trailing newline pins the end of the line, so a level 1 button shown as
		// 'button(disabled)' would not match.
		Assert.Contains("Canvas/Level1 image=LevelEnabled button\n", shown);
		Assert.Contains("Canvas/Level2 image=LevelDisabled button(disabled)", shown);

		var one = LevelData.I.GetLevel(1);
		var tasks = new Dictionary<string, bool>();
		// Level 1 is saved with every task done and its Expert score, which the map shows as
		// LevelPassedExpertTasks; level 2 is saved at its Goal, which shows as LevelPassedGoal.
		foreach (var t in one.Tasks) tasks[t.Name] = true;
		UserData.I.SaveLevelDump(new LevelDump(1, one.Expert, tasks));
		UserData.I.SaveLevelDump(new LevelDump(2, LevelData.I.GetLevel(2).Goal));
		// The map is reloaded after saving so that its buttons read the new dumps.
		shown = Run("call TransitionManager.LoadMap", "wait 5", "click Level2", "show");
		Assert.Contains("Canvas/Level1 image=LevelPassedExpertTasks button", shown);
		Assert.Contains("Canvas/Level2 image=LevelPassedGoal button", shown);
		Assert.Contains("Canvas/Level3 image=LevelEnabled button", shown);
		Assert.Contains("Canvas/Level4 image=LevelDisabled button(disabled)", shown);
		// Level 4 is disabled, so clicking it changes nothing and Play goes to level 2's shop, the
		// same scene the routing theory expects for level 2.
		Run("click Level4", "click Play", "wait 5");
		Assert.Equal("World01_Shop", Scene);
	}

	[Fact]
	public void PlayOnLevelOneShowsTheComicThenTheWorld()
	{
		NewProfile();
		Run("click Play", "wait 5");
		Assert.Equal("Comics1", Scene);
		Run("call ComicsManager.ContinueComix", "wait 5");
		Assert.Equal("World01", Scene);
		Assert.Empty(Errors());
	}

	/// <summary>
	/// Each row pairs a level number with the scene LoadLevel must end in; level 0 expects the map.
	/// </summary>
	[Theory]
	[InlineData(2, "World01_Shop")]
	[InlineData(13, "Minigame")]
	[InlineData(21, "Comics2")]
	[InlineData(25, "Comics3")]
	[InlineData(41, "Comics4")]
	[InlineData(61, "Comics5")]
	[InlineData(0, "Map")]
	public void LevelsRouteToTheirScenes(int level, string scene)
	{
		NewProfile();
		Run("call TransitionManager.LoadLevel " + level, "wait 5");
		Assert.Equal(scene, Scene);
	}

	[Fact]
	public void BackReturnsToTheMenu()
	{
		NewProfile();
		Run("click Back", "wait 5");
		Assert.Equal("Menu", Scene);
	}
}
