/*
 * Runs the second-level tutorial for a single client, whose table is cached from OnClientAppear:
 * menu, oven, tray pickup, topping station, delivery and a final trash-bin hint. Launch hides all
 * kitchen objects and keeps clients from leaving; each handler switches on the station for its
 * step, points the arrow at it and subscribes the next event. AddToInventory fires twice, first
 * for the cake from the tray and then for the topped cake, and a counter tells these apart. The
 * last hint is given StopTutorial, which re-enables the level loop flags.
 */
using UnityEngine;
using RENDATIA;

public class TutorialImplementation02 : TutorialImplementation
{
    private int countItemsAdded = 0;
    /// <summary>
    /// Table of the client seen by OnClientAppear; steps toggle its Available flag to open it only
    /// when something is to be served there.
    /// </summary>
    private BaseObject cacheTable;

    //********************************************************************************************************************************
    /// <summary>
    /// Запуск руководства.
    /// </summary>
    public override void Launch()
    {
        // base.Launch sets IsWork first; without it every StartObserve below would be ignored.
        base.Launch();

        //Скрытие и далее восстановление всех объектов в кухне
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);

        //Подписка на события.
        StartObserve("OnClientAppear");

        //Станлок системы
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате вызова ReInit() в ClientController.cs
    /// </summary>
    /// <param name="notification"></param>
    private void OnClientAppear(Notification notification)
    {
        // The cast expects the client's table as a BaseObject; cacheTable is then reused by every
        // later step.
        cacheTable = (BaseObject)notification.data;

        cacheTable.Available = true;

        // Only the timer is locked here; orders and level end are left as they are, and
        // OnOrderCompleted unlocks the timer again.
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;

        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTable.gameObject.transform.position, SidesTutorialArrow.Bot, 100);

        LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level2_hint1"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0f, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);

        // Unsubscribing after the first call means only the first client drives the tutorial.
        StartObserve("OnMenuGived");

        StopObserve("OnClientAppear");
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате конца подготовки еды в LevelLoopManager.
    /// </summary>
    /// <param name="notification"></param>
    private void OnMenuGived()
    {
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
        LocalSingletonBehaviour<TutorialManager>.I.ClosePanelHint();

        // The table stays closed while the cake is prepared and is reopened by the second
        // AddToInventory call and by OnCakeToppingMixerCompleteCooking.
        cacheTable.Available = false;

        StartObserve("OnOrderAppear");

        StopObserve("OnMenuGived");
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате вызова метода AddOrder() в FoodService.
    /// </summary>
    /// <param name="notification"></param>
    private void OnOrderAppear(Notification notification)
    {
        // Any product type in the order leads to the oven step; there is no branch on type.
        SendEventRotateArrow("CakeOven1", 150, SidesTutorialArrow.Bot);

        LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level2_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0f, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);

        // Switches the oven back on among the objects hidden at launch.
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "CakeOven1");

        StartObserve("OnCakeOvenStartCooking");

        StopObserve("OnOrderAppear");
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате выполнения AddToInventory() в ProductService.
    /// </summary>
    /// <param name="notification"></param>
    private void AddToInventory(Notification notification)
    {
        // The first pickup is the cake from the oven tray, which goes to the topping step. The
        // next is treated as the topped cake and directs the player to the table.
        countItemsAdded++;

        // The second branch unsubscribes, so the counter stops at 2 for this tutorial.
        if (countItemsAdded == 1)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "ShortcakeTopping1");

            SendEventRotateArrow("ShortcakeTopping1", 150, SidesTutorialArrow.Bot);

            LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level2_hint4"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0f, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);

            StartObserve("OnCakeToppingMixerStartCooking");
        }
        else
        {
            // Reopens the table so the topped cake can be delivered; OnOrderCompleted, subscribed
            // earlier by OnCakeToppingMixerCompleteCooking, then takes over.
            cacheTable.Available = true;

            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "ShortcakeTopping1");

            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTable.gameObject, SidesTutorialArrow.Bot, 100);

            LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level2_hint5"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0f, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);

            StopObserve("AddToInventory");
        }
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате конца подготовки в объекте CakeToppingMixer. 
    /// </summary>
    /// <param name="notification"></param>
    private void OnCakeToppingMixerStartCooking(Notification notification)
    {
        // Clears arrow and hint while the mixer works; OnCakeToppingMixerCompleteCooking brings
        // them back.
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow();

        LocalSingletonBehaviour<TutorialManager>.I.ClosePanelHint();

        StartObserve("OnCakeToppingMixerCompleteCooking");
    }

    private void OnCakeToppingMixerCompleteCooking(Notification notification)
    {
        // Switches off the oven, while the topping station stays on until the next pickup in
        // AddToInventory; the arrow now points at the topping station from the Right, with the
        // hint offset by the panel's x size.
        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "CakeOven1");

        SendEventRotateArrow("ShortcakeTopping1", 150, SidesTutorialArrow.Right);

        LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level2_hint7"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().x, 0f, 0), SidesTutorialArrow.Right), false, false, 1f);

        cacheTable.Available = true;

        StartObserve("OnOrderCompleted");
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате конца подготовки в объекте CakeOven.
    /// </summary>
    /// <param name="notification"></param>
    private void OnCakeOvenStartCooking(Notification notification)
    {
        // Arrow and hint are cleared once cooking begins, and the handler then waits for
        // OnCakeOvenOrderComplete.
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow();

        LocalSingletonBehaviour<TutorialManager>.I.ClosePanelHint();

        StartObserve("OnCakeOvenOrderComplete");

        StopObserve("OnCakeOvenStartCooking");
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате выполнения OverideTrayHandle() в OrderPickupController.
    /// </summary>
    /// <param name="notification"></param>
    private void OnCakeOvenOrderComplete(Notification notification)
    {
        // Sends the player to the oven tray and subscribes AddToInventory, whose first call then
        // starts the topping step.
        SendEventRotateArrow("CakeOvenTray01", 150, SidesTutorialArrow.Bot);

        LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level2_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0f, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);

        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "CakeOvenTray01");

        StartObserve("AddToInventory");

        StopObserve("OnCakeOvenOrderComplete");
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате выполнения SetPreparedOrder() в LevelLoopManager.
    /// </summary>
    /// <param name="notification"></param>
    private void OnOrderCompleted(Notification notification)
    {
        // The timer locked in OnClientAppear is unlocked here, before the final hint appears.
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;

        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Trashbin");

        SendEventRotateArrow("Trashbin", 150, SidesTutorialArrow.Left);

        // The final hint sits on the left, offset by the panel's x size next to the trash bin
        // arrow, and is given StopTutorial, the only place this class ends the tutorial.
        LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level2_hint6"), true, null, null, StopTutorial, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().x, 0f, 0), SidesTutorialArrow.Left), true, true, 7);
    }
}
