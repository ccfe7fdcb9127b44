/*
 * Points at the first client's table once its order appears. The table from the client
 * notification is cached and made usable while the timer and ordering are locked. When the order
 * appears, an arrow targets that table and a hint with a stop action closes the tutorial.
 */
using UnityEngine;

public class TutorialImplementation18 : TutorialImplementation 
{
	private BaseObject cacheTable;

	public TutorialImplementation18() : base()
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
		// The cast result is used directly, so the notification data must be a BaseObject.
		cacheTable = notification.data as BaseObject;
		cacheTable.Available = true;
		LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
		LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
		StartObserve("OnOrderAppear");
		StopObserve("OnClientAppear");
	}

	private void OnOrderAppear(Notification notification)
	{
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTable.gameObject, SidesTutorialArrow.Right, 100);
		LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint (LocalizationManager.GetLocalizedString("tutorial_hnt_level18_hint1"), true, null, new System.Action(StopTutorial), null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Right), true, true, 3f, false);
		StopObserve("OnOrderAppear");
	}
}
