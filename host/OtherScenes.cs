using UnityEngine;
using static SceneKit;

// Concepts (16) and Soundtracks (17): no script in src; a fade and a Back button wired to TransitionManager.LoadMenu.
public static partial class Scenes
{
	public static void Concepts() { BackToMenu(); }

	public static void Soundtracks() { BackToMenu(); }

	static void BackToMenu()
	{
		Common(false);
		ClickButton("Back", Obj("Canvas").transform).onClick.AddListener(() => TransitionManager.I.LoadMenu());
	}
}
