/*
 * Runs entirely at launch without waiting for any notification. It hides all objects, turns on the
 * firework with an arrow on its top side, and shows a hint whose close action stops the tutorial.
 */
using UnityEngine;

public class TutorialImplementation14 : TutorialImplementation
{
	public TutorialImplementation14() : base()
	{
	}

	public override void Launch()
	{
        base.Launch();
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Firework");
        SendEventRotateArrow("Firework", 150, SidesTutorialArrow.Top);
        LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint (LocalizationManager.GetLocalizedString("tutorial_hnt_level14_hint1"), true, null, new System.Action(StopTutorial), null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), true, true, 7f, false);
    }
}
