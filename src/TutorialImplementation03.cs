using UnityEngine;

/// <summary>
/// This is the level 3 flow. It gives a single soda hint and ends the tutorial when that hint
/// closes.
/// </summary>
public class TutorialImplementation03 : TutorialImplementation
{
    private BaseObject cacheTable;
    //********************************************************************************************************************************
    /// <summary>
    /// Запуск руководства.
    /// </summary>
    public override void Launch()
    {
        base.Launch();

        //Скрытие и далее восстановление всех объектов в кухне
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);

        //Подписка на события.
        StartObserve("OnClientAppear");
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате вызова ReInit() в ClientController.cs
    /// </summary>
    /// <param name="notification"></param>
    private void OnClientAppear(Notification notification)
    {
        // The timer stays locked until the soda hint closes and StopTutorial unlocks it.
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;

        StartObserve("OnOrderAppear");

        StopObserve("OnClientAppear");
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате вызова метода AddOrder() в FoodService.
    /// </summary>
    /// <param name="notification"></param>
    private void OnOrderAppear(Notification notification)
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Soda");

        SendEventRotateArrow("Soda", 150, SidesTutorialArrow.Top);

        LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level3_hint1"), true, null, StopTutorial, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0f, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), true, true, 7);

        StopObserve("OnOrderAppear");
    }
}
