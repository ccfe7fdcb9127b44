/*
 * Checks which music each scene load plays and stops, and the click sounds, by reading the
 * 'Audio:' lines in EngineHost.Log. Music filters the log from a given index down to music lines.
 * Each test therefore records the log's count before the commands whose sound it checks.
 */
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
		// Only the menu track plays at start, and NewProfile adds no music line, so the map keeps
		// the menu track playing.
		Assert.Equal(new[] { "Audio: play music mainmenu (loop) volume 1" }, Music(0));
		int from = EngineHost.Log.Count;
		NewProfile();
		Assert.Empty(Music(from));
		from = EngineHost.Log.Count;
		Run("call TransitionManager.LoadLevel 1", "wait 5", "call ComicsManager.ContinueComix", "wait 5",
			"call TransitionManager.LoadLevel 21 false false", "wait 5", "call TransitionManager.LoadLevel 13", "wait 5",
			"call TransitionManager.LoadMap", "wait 5", "call TransitionManager.LoadLevel 30", "wait 5", "call TransitionManager.LoadMenu", "wait 5");
		// Each load stops the current track before the next one starts. The comic's track stops
		// with no fade, the map plays the menu track, and level 30 plays the shop track.
		Assert.Equal(new[] {
			"Audio: stop music mainmenu (fade 0.1s)", "Audio: play music comics (loop) volume 1",
			"Audio: stop music comics (fade 0s)", "Audio: play music world01 (loop) volume 1",
			"Audio: stop music world01 (fade 0.1s)", "Audio: play music world02 (loop) volume 1",
			"Audio: stop music world02 (fade 0.1s)", "Audio: play music minigame (loop) volume 1",
			"Audio: stop music minigame (fade 0.1s)", "Audio: play music mainmenu (loop) volume 1",
			"Audio: stop music mainmenu (fade 0.1s)", "Audio: play music shop (loop) volume 1",
			"Audio: stop music shop (fade 0.1s)", "Audio: play music mainmenu (loop) volume 1" }, Music(from));
	}

	[Fact]
	public void ButtonsAndCheckBoxesPlayTheirClickSounds()
	{
		NewProfile();
		Run("call TransitionManager.LoadMenu", "wait 5");
		Assert.Contains("Audio: play sfx buttonclick volume 1", Run("click Settings"));
		Assert.Contains("Audio: play sfx checkbox volume 1", Run("wait 1", "click Mute"));
	}

	[Fact]
	public void TheSettingsVolumesAndMuteApplyAtOnceAndAfterARestart()
	{
		NewProfile();
		// The drag leaves music at 0.25, which shows as the play volume of the next track.
		Run("call TransitionManager.LoadMenu", "wait 5", "click Settings", "wait 1", "drag MusicVolume -50 150", "click SettingsPanel/Close", "wait 1");
		int from = EngineHost.Log.Count;
		Run("call TransitionManager.LoadLevel 21 false false", "wait 5");
		Assert.Equal("Audio: play music world02 (loop) volume 0.25", Music(from).Last());
		Run("call TransitionManager.LoadMenu", "wait 5", "click Settings", "wait 1", "click Mute");
		Assert.Contains("Audio: play sfx buttonclick muted", Run("click SettingsPanel/Close"));
		Game.Boot();
		// Mute is saved before the restart, so the first menu track logs as muted.
		Assert.Equal(new[] { "Audio: play music mainmenu (loop) muted" }, Music(0));
		Run("click Settings", "wait 1");
		// Unmuting brings the click back at full volume, while music keeps the 0.25 set earlier.
		Assert.Contains("Audio: play sfx buttonclick volume 1", Run("click Mute", "click SettingsPanel/Close"));
		Assert.Contains("Audio: play music world02 (loop) volume 0.25", Run("call TransitionManager.LoadLevel 21 false false", "wait 5"));
	}
}
