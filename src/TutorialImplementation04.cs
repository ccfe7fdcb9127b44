/*
 * Runs a one-hint tutorial. On launch it hides every object and waits for a client to appear, then
 * locks the level timer and waits for the order. When the order arrives it shows the ice cream
 * with a rotating arrow and a hint whose close action ends the tutorial.
 */
using UnityEngine;

public class TutorialImplementation04 : TutorialImplementation
{
	private BaseObject cacheTable;

	public TutorialImplementation04() : base()
	{
	}

	public override void Launch()
	{
		base.Launch();
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        StartObserve("OnClientAppear");
	}

	/// <summary>
	/// Each handler stops its own observation, so it runs only once. It arms the next step before
	/// releasing itself.
	/// </summary>
	private void OnClientAppear(Notification notification)
	{
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        StartObserve("OnOrderAppear");
        StopObserve("OnClientAppear");
	}

	private void OnOrderAppear(Notification notification)
	{
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "IceCream");
        SendEventRotateArrow("IceCream", 150, SidesTutorialArrow.Top);
		LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level4_hint1"), true, null, new System.Action(StopTutorial), null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), true, true, 7f, false);
		StopObserve("OnOrderAppear");
	}
}
