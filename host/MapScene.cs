/*
 * Builds the level map: one UILevel button per level, each showing its number, plus a selection
 * object carrying a burst particle system. A MapManager holds references to all of these, and its
 * Play and Back methods are bound to two buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// Map (2): MapManager with the level buttons 1..60 in play order, the selection effect, the state sprites, Play and Back.
public static partial class Scenes
{
	public static void Map()
	{
		Common(false);
		var canvas = Obj("Canvas").transform;
		var levels = new UILevel[UserData.COUNT_LEVELS];
		for (int i = 0; i < levels.Length; i++)
		{
			// The buttons form rows of ten, 100 units apart: level 1 is at (-450, 300), level 10
			// at (450, 300), and level 11 starts the next row at (-450, 200).
			var b = ClickButton("Level" + (i + 1), canvas, -450 + i % 10 * 100, 300 - i / 10 * 100);
			Text("Number", b.transform);
			levels[i] = Add<UILevel>(b.gameObject, "NumberLevel", i + 1);
		}
		var selection = Add<UILevelSelection>(Obj("Selection", canvas), "burstParticles", Obj("Burst", canvas).AddComponent<ParticleSystem>());
		var map = Add<MapManager>(Obj("MapManager"), "levels", levels, "selection", selection);
		foreach (var s in new[] { "LevelEnabledSprite", "LevelDisabledSprite", "LevelPassedGoalSprite", "LevelPassedExpertSprite", "LevelPassedExpertTasksSprite", "LevelPassedGoalTasksSprite" })
			Set(map, s, Resources.Load<Sprite>(s.Replace("Sprite", "")));
		ClickButton("Play", canvas, 300, -400).onClick.AddListener(map.Play);
		ClickButton("Back", canvas, -300, -400).onClick.AddListener(map.Back);
	}
}
