/*
 * Introduces the first decoration. After hiding all objects it waits for a client and closes
 * ordering. On the order it turns on Decor1 with a left-side arrow and shows a hint whose close
 * action ends the tutorial.
 */
using UnityEngine;

public class TutorialImplementation09 : TutorialImplementation
{
	private BaseObject cacheTable;

	public TutorialImplementation09() : base()
	{
	}
	
	public override void Launch()
	{
		base.Launch();
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);		
        StartObserve("OnClientAppear");
	}

	private void OnClientAppear(Notification notification)
	{
		LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
		// Here the current observation is stopped before the next one starts; each handler still
		// runs once.
		StopObserve("OnClientAppear");
		StartObserve("OnOrderAppear");
	}

	private void OnOrderAppear(Notification notification)
	{
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Decor1");
        SendEventRotateArrow("Decor1", 150, SidesTutorialArrow.Left);

		LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint (LocalizationManager.GetLocalizedString("tutorial_hnt_level9_hint1"), true, null, new System.Action(StopTutorial), null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Left), true, true, 7f, false);
		StopObserve("OnOrderAppear");
	}
}
