using UnityEngine.SceneManagement;
using Xunit;

// Comics jobs: a comic plays its pages frame by frame, then Continue or Skip goes on to the level it stands before.
public class ComicsTests : GameTest
{
	string Scene => SceneManager.GetActiveScene().name;

	bool Shown(string path) => Run("show").Contains("Canvas/" + path + " ");

	[Fact]
	public void TheComicPlaysFrameByFrameAndContinueStartsItsLevelWithoutTheComic()
	{
		NewProfile();
		Run("click Play", "wait 4");
		Assert.Equal("Comics1", Scene);
		// The first page waits for a press after each frame.
		Assert.True(Shown("Page1/Frame1"));
		Assert.False(Shown("Page1/Frame2"));
		Run("key Space", "wait 1");
		Assert.True(Shown("Page1/Frame2"));
		Assert.False(Shown("Page1/Frame3"));
		Run("key Space", "wait 1");
		Assert.True(Shown("Page1/Frame3"));
		Assert.False(Shown("ComicsButton"));
		Run("key Space", "wait 1", "click ComicsButton", "wait 1");
		Assert.False(Shown("Page1/Frame1"));
		Assert.True(Shown("Page2/Frame1"));
		// The other pages go on by themselves; the button turns the page.
		Run("wait 3", "click ComicsButton", "wait 3");
		Assert.True(Shown("Page3/Frame3"));
		Run("click ComicsButton", "wait 6");
		Assert.Equal("World01", Scene);
		Assert.Contains("LevelStartPanel=Open", Run("show"));
		Assert.Empty(Errors());
	}

	[Fact]
	public void SkipGoesToTheLevelAtOnceAndTheLastComicToTheMap()
	{
		NewProfile();
		Run("call TransitionManager.LoadLevel 21", "wait 5");
		Assert.Equal("Comics2", Scene);
		Run("click Skip", "wait 6");
		Assert.Equal("World02", Scene);
		Assert.Equal(21, LevelLoopManager.I.Level.Number);
		Run("call TransitionManager.LoadLevel 61", "wait 5", "click Skip", "wait 8");
		Assert.Equal("Map", Scene);
	}
}
