using System;
using Cyvatix.Audio;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using static SceneKit;

// The boot (what scene 0 would hold: the global singletons, then the Menu) and the scene composer.
public static class Game
{
	public static void Boot()
	{
		EngineHost.Reset();
		var names = new string[TransitionManager.ID_SCENE_SOUNDTRACKS + 1];
		names[TransitionManager.ID_SPLASH_SCREEN] = "Splash";
		names[TransitionManager.ID_SCENE_MAIN_MENU] = "Menu";
		names[TransitionManager.ID_SCENE_MAP] = "Map";
		names[TransitionManager.ID_SCENE_WORLD_01] = "World01";
		names[TransitionManager.ID_SCENE_WORLD_02] = "World02";
		names[TransitionManager.ID_SCENE_WORLD_03] = "World03";
		names[TransitionManager.ID_SCENE_SHOP_01] = "World01_Shop";
		names[TransitionManager.ID_SCENE_SHOP_02] = "World02_Shop";
		names[TransitionManager.ID_SCENE_SHOP_03] = "World03_Shop";
		for (int i = 0; i < 5; i++) names[TransitionManager.ID_SCENE_COMICS1 + i] = "Comics" + (i + 1);
		names[TransitionManager.ID_SCENE_TROPHY] = "Trophy";
		names[TransitionManager.ID_SCENE_MINIGAME] = "Minigame";
		names[TransitionManager.ID_SCENE_CONCEPTS] = "Concepts";
		names[TransitionManager.ID_SCENE_SOUNDTRACKS] = "Soundtracks";
		EngineHost.SceneNames = names;
		EngineHost.ComposeScene = Scenes.Compose;
		// Resources holds art for the environment's upgrade levels 1-2 and the artifacts' levels -1..2 (as Upgrades.json and
		// Artifacts.json price them); the shop finds a top level where the next level has none.
		EngineHost.ArtExists = path => !Regex.IsMatch(path, @"^Sprites/(Environment/[^/]+/Upgrade([3-9]|\d\d)|Artifacts/([3-9]|\d\d))/");
		// The profiles are read first: LevelData's load builds clients that read the current profile's artifacts.
		var profiles = Jin.Profiles.ProfilesManager.Instance;
		EngineHost.Compose(() =>
		{
			Add<ProjectSettings>(new GameObject("ProjectSettings"), "copyright", "© All rights reserved", "isCheatEnabled", true,
				"isLORVOZA_Collector", true, "isTrophiesEnabled", true);
			new GameObject("AudioManager").AddComponent<Cyvatix.Audio.AudioManager>();
			new GameObject("ConfigManager").AddComponent<ConfigManager>();
			new GameObject("ResourcesManager").AddComponent<ResourcesManager>();
			new GameObject("UserData").AddComponent<UserData>();
			new GameObject("TransitionManager").AddComponent<TransitionManager>();
			new GameObject("MusicManager").AddComponent<MusicManager>();
			new GameObject("CheatManager").AddComponent<CheatManager>();
			if (profiles.GetCurrentProfile(false) != null) new GameObject("LevelData").AddComponent<LevelData>();
		});
		// On a first start LevelData comes once a profile is current.
		UserData.I.OnProfileChanged += () =>
		{
			if (LevelData.I == null && UserData.I.CurrentProfile != null) new GameObject("LevelData").AddComponent<LevelData>();
		};
		// The saved volumes and mute reach the audio manager now and whenever Settings changes them.
		var audio = AudioManager.Instance;
		audio.SetVolume(AudioManager.TypesAudioSource.Sfx, UserData.I.GetVolumeSounds());
		audio.SetVolume(AudioManager.TypesAudioSource.Music, UserData.I.GetVolumeMusic());
		audio.Mute = UserData.I.GetMuteAudio();
		UserData.I.OnVolumeSoundsChanged += volume => audio.SetVolume(AudioManager.TypesAudioSource.Sfx, volume);
		UserData.I.OnVolumeMusicChanged += volume => audio.SetVolume(AudioManager.TypesAudioSource.Music, volume);
		UserData.I.OnMuteAudioChanged += mute => audio.Mute = mute;
		SceneManager.LoadScene("Menu");
		EngineHost.Frame();
	}
}

public static partial class Scenes
{
	public static void Compose(string name, int index)
	{
		if (name == "Menu") Menu();
		else if (name == "Map") Map();
		else if (name.StartsWith("World") && name.EndsWith("_Shop")) Shop(int.Parse(name.Substring(5, 2)));
		else if (name.StartsWith("World")) World(int.Parse(name.Substring(5, 2)));
		else if (name.StartsWith("Comics")) Comics(int.Parse(name.Substring(6)));
		else if (name == "Trophy") Trophy();
		else if (name == "Minigame") Minigame();
		else if (name == "Concepts") Concepts();
		else if (name == "Soundtracks") Soundtracks();
	}
}
