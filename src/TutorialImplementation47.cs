/*
 * Hides everything and waits for a client, then caches that client's table and makes it usable
 * while the timer and ordering are locked. When the order appears it points an arrow at that table
 * and shows a hint whose close action stops the tutorial.
 */
using UnityEngine;

public class TutorialImplementation47 : TutorialImplementation {

    private BaseObject cacheTable;

    public TutorialImplementation47() : base()
    {
    }

    public override void Launch()
    {
        base.Launch();

        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        StartObserve("OnClientAppear");
    }

    /// <summary>
    /// OnOrderAppear reads cacheTable, so this handler must run first. It arms that observation
    /// only after caching the table.
    /// </summary>
    private void OnClientAppear(Notification notification)
    {
        cacheTable = notification.data as BaseObject;
        cacheTable.Available = true;
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
        StartObserve("OnOrderAppear");
        StopObserve("OnClientAppear");
    }

    private void OnOrderAppear(Notification notification)
    {
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTable.gameObject, SidesTutorialArrow.Right, 200);
        LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level47_hint1"), true, null, new System.Action(StopTutorial), null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Right), true, true, 3f, false);
        StopObserve("OnOrderAppear");
    }
}
