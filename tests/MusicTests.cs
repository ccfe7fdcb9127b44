using System.Linq;
using UnityEngine;
using Xunit;

// Music per scene (the audio replacement logs what plays and stops) and the click sounds.
public class MusicTests : GameTest
{
	string[] Music(int from) => EngineHost.Log.Skip(from).Where(l => l.StartsWith("Audio:") && l.Contains("music")).ToArray();

	[Fact]
	public void EachSceneLoadPlaysItsTrackAndStopsTheOthers()
	{
		Assert.Equal(new[] { "Audio: play music mainmenu (loop)" }, Music(0));
		int from = EngineHost.Log.Count;
		NewProfile();
		Assert.Empty(Music(from));
		from = EngineHost.Log.Count;
		Run("call TransitionManager.LoadLevel 1", "wait 5", "call ComicsManager.ContinueComix", "wait 5",
			"call TransitionManager.LoadLevel 21 false false", "wait 5", "call TransitionManager.LoadLevel 13", "wait 5",
			"call TransitionManager.LoadMap", "wait 5", "call TransitionManager.LoadLevel 30", "wait 5", "call TransitionManager.LoadMenu", "wait 5");
		Assert.Equal(new[] {
			"Audio: stop music mainmenu (fade 0.1s)", "Audio: play music comics (loop)",
			"Audio: stop music comics (fade 0s)", "Audio: play music world01 (loop)",
			"Audio: stop music world01 (fade 0.1s)", "Audio: play music world02 (loop)",
			"Audio: stop music world02 (fade 0.1s)", "Audio: play music minigame (loop)",
			"Audio: stop music minigame (fade 0.1s)", "Audio: play music mainmenu (loop)",
			"Audio: stop music mainmenu (fade 0.1s)", "Audio: play music shop (loop)",
			"Audio: stop music shop (fade 0.1s)", "Audio: play music mainmenu (loop)" }, Music(from));
	}

	[Fact]
	public void ButtonsAndCheckBoxesPlayTheirClickSounds()
	{
		NewProfile();
		Run("call TransitionManager.LoadMenu", "wait 5");
		Assert.Contains("Audio: play sfx buttonclick", Run("click Settings"));
		Assert.Contains("Audio: play sfx checkbox", Run("wait 1", "click Mute"));
	}
}
