/*
 * Builds the trophy screen: a grid of achievement buttons, a hidden hint panel, and a controller
 * that holds both. The Back button calls that controller's Back method.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// Trophy (14): TrophyScreenController with one ButtonAchievment per achievement short name, the hint PanelInfo and Back.
public static partial class Scenes
{
	public static void Trophy()
	{
		Common(false);
		var canvas = Obj("Canvas").transform;
		var names = AchievementManager._AchievmentNames;
		var buttons = new ButtonAchievment[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// Four buttons a row, 250 apart, with each row 200 lower: index 5 sits in column 1,
			// row 1, at (-125, 50).
			var b = Obj(names[i], canvas, -375 + i % 4 * 250, 250 - i / 4 * 200, 120, 120);
			b.AddComponent<Image>();
			Obj("InfoPoint", b.transform, 0, -80, 10, 10); // where the hint panel appears
			buttons[i] = Add<ButtonAchievment>(b, "ShortName", names[i]);
		}
		var info = Obj("PanelInfo", canvas, 0, 0, 300, 120);
		info.AddComponent<Image>();
		var panel = Add<PanelInfo>(info, "message", Text("Message", info.transform));
		info.SetActive(false);
		var trophy = Add<TrophyScreenController>(Obj("TrophyScreenController"), "buttons", buttons, "panelInfo", panel);
		ClickButton("Back", canvas, -400, -350).onClick.AddListener(trophy.Back);
	}
}
