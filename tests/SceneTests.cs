using RENDATIA;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The start: every scene composes with nothing logged as an error, and the window manager opens and closes windows.
public class SceneTests : GameTest
{
	[Fact]
	public void EverySceneLoadsWithNoError()
	{
		NewProfile();
		Assert.Equal("Map", SceneManager.GetActiveScene().name);
		Run("call TransitionManager.LoadLevel 3", "wait 6");
		for (int index = TransitionManager.ID_SCENE_MAIN_MENU; index <= TransitionManager.ID_SCENE_SOUNDTRACKS; index++)
		{
			int from = EngineHost.Log.Count;
			// The map forgets the minigame's number, so the minigame is reached as a player reaches it.
			Run(index == TransitionManager.ID_SCENE_MINIGAME ? "call TransitionManager.LoadLevel 13" : "call TransitionManager.LoadScene " + index, "wait 6");
			Assert.Equal(index, SceneManager.GetActiveScene().buildIndex);
			Assert.Empty(Errors(from));
		}
	}

	[Fact]
	public void AWindowsCallbackRunsOnceItHasClosed()
	{
		var windows = RENDATIA_WindowManager.I;
		Run("wait 4", "type InputField Anna");
		Assert.True(windows.IsOpen("CreatingProfilePanel"));
		// The name window hands the name on in its after-close callback.
		Run("click CreatingProfilePanel/Ok");
		Assert.True(windows.IsClosing("CreatingProfilePanel"));
		Assert.Null(UserData.I.CurrentProfile);
		Run("wait 1");
		Assert.False(windows.IsOpenOrOpening("CreatingProfilePanel"));
		Assert.Equal("Anna", UserData.I.CurrentProfileName);
	}

	[Fact]
	public void AProfilesProgressSurvivesARestart()
	{
		NewProfile();
		UserData.I.AddPiasters(7);
		UserData.I.SaveUpgrade(1, "CakeOven1", 2);
		UserData.I.SaveArtifact("speedwaiter", 1);
		UserData.I.SaveLevelDump(new LevelDump(1, 30));
		Game.Boot();
		Run("wait 4");
		Assert.Equal("Anna", UserData.I.CurrentProfileName);
		Assert.Equal(7, UserData.I.GetPiasters());
		Assert.Equal(2, UserData.I.GetUpgrades(1)["CakeOven1"]);
		Assert.Equal(1, UserData.I.GetArtifact("speedwaiter"));
		Assert.Equal(30, UserData.I.GetLevelDump(1).Scores);
	}
}
