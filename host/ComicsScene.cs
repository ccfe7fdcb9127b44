using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// Comics1..5 (9-13): ComicsManager with its pages of animated frames, the page button and Skip. Comic 1 stands
// before level 1, 2 before 21, 3 before 25, 4 before 41 (TransitionManager.IELoadLevel); comic 5 follows level 60
// and leads to the Map (-1).
public static partial class Scenes
{
	static readonly int[] ComicsTarget = { TransitionManager.WORLD1_FIRST_LEVEL_NUM, TransitionManager.WORLD2_FIRST_LEVEL_NUM, 25, TransitionManager.WORLD3_FIRST_LEVEL_NUM, -1 };
	static readonly int[] ComicsPages = { 3, 2, 2, 2, 3 };

	public static void Comics(int number)
	{
		Common(false);
		var canvas = Obj("Canvas").transform;
		var pages = new ComicsPage[ComicsPages[number - 1]];
		for (int p = 0; p < pages.Length; p++)
		{
			var page = Obj("Page" + (p + 1), canvas);
			var frames = new ComicsFrame[3];
			for (int f = 0; f < frames.Length; f++)
			{
				var frame = Obj("Frame" + (f + 1), page.transform, -300 + f * 300, 0, 280, 500);
				frame.AddComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Comics/" + number + "/" + (p + 1) + "_" + (f + 1));
				string clip = "Comics" + number + "_" + (p + 1) + "_" + (f + 1);
				var anim = frame.AddComponent<Animation>();
				anim.AddClip(new AnimationClip { name = clip }, clip);
				frames[f] = Add<ComicsFrame>(frame, "animationComponent", anim, "nameAnimation", clip);
			}
			// The first page of each comic waits for a click after every frame.
			pages[p] = Add<ComicsPage>(page, "Frames", frames, "clickToContinue", p == 0);
		}
		var next = ClickButton("ComicsButton", canvas, 400, -350);
		var button = next.gameObject.AddComponent<ComicsButton>();
		next.onClick.AddListener(button.Click);
		var manager = Add<ComicsManager>(Obj("ComicsManager"), "pages", pages, "button", button, "TargetLevel", ComicsTarget[number - 1]);
		ClickButton("Skip", canvas, 400, 350).onClick.AddListener(manager.SkipComics);
	}
}
