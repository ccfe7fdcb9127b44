/*
 * Runs the first-level tutorial as a chain of notification handlers, each subscribing to the next
 * event and often unsubscribing from its own. It serves two clients in turn: the first client's
 * table is cached as the shortcake table and the cake steps (oven, tray, delivery, payment, coin
 * pickup) point at it; the second as the biscuit table, whose hint waits until the first order is
 * paid. Counters tell the two clients and menus apart, and bool flags keep repeated notifications
 * from replaying a step. Level loop flags are turned off at launch, partly reopened step by step,
 * and the closing hint hands over to StopTutorial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RENDATIA;

public class TutorialImplementation01 : TutorialImplementation
{
    /// <summary>
    /// Counts OnClientAppear notifications, which stay subscribed for the whole tutorial.
    /// </summary>
    private int countClientsAppear = 0;
    /// <summary>
    /// Counts OnMenuGived calls; the first is handled as the shortcake table's menu, the second as
    /// the biscuit table's.
    /// </summary>
    private int countMenuGived = 0;

    /// <summary>
    /// Tables of the first and second clients, taken from OnClientAppear data; later steps toggle
    /// their Available flag to open or close each table for the current step.
    /// </summary>
    private BaseObject cacheTableShortcake;
    private BaseObject cacheTableBiscuit;

    private bool shortackeIsReady = false;
    /// <summary>
    /// clientIsPay, onCoinDropped and onCoinTaked each let their handler act only on its first
    /// call; OnCoinDropped never unsubscribes, so later coins are ignored only through its flag.
    /// </summary>
    private bool clientIsPay = false;
    private bool takedPayment = false;
    private bool onCoinDropped = false;
    private bool onCoinTaked = false;
    /// <summary>
    /// shortackeOrderComplete and biscuitOrderComplete form the end condition: whichever of
    /// OnCoinTaked and the biscuit branch of OnOrderCompleted finishes second calls LastHint.
    /// </summary>
    private bool shortackeOrderComplete = false;
    private bool biscuitOrderComplete = false;

    //********************************************************************************************************************************
    /// <summary>
    /// Запуск руководства.
    /// </summary>
    public override void Launch()
    {
        // base.Launch must come first, because StartObserve ignores requests while IsWork is
        // false.
        base.Launch();

        //Подписка на события.
        StartObserve("OnLevelStart");

        //Станлок системы
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.CanEnd = false;
        // OrderIsOpen and TimerIsUnlock are reopened after the first hint closes and again in
        // OnCoinTaked; CanEnd and CanClientLeave stay off until StopTutorial.
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате вызова закрытия окна CommonWindow.
    /// </summary>
    /// <param name="notification"></param>
    private void OnLevelStart(Notification notification)
    {
        // SetActiveAllObjects false is paired with the true posted by StopTutorial; in between,
        // steps switch single objects on and off by name with TurnOnObject and TurnOffObject.
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);

        // OnLevelStart_OnPanelHintAfterClose is passed as the close callback, so timer and orders
        // stay locked until the player dismisses this first hint.
        LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level1_hint1"), true, null, OnLevelStart_OnPanelHintAfterClose, null, true, true, 7);

        StopObserve("OnLevelStart");
        // AddToInventory is subscribed this early and never unsubscribed, so it serves both the
        // cake and the biscuit pickups.
        StartObserve("AddToInventory");
    }

    private void OnLevelStart_OnPanelHintAfterClose()
    {
        // The hint can close after StopTutorial has run; this check keeps the callback from
        // reopening the level loop then.
        if (!IsWork)
            return;

        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;

        // OnClientInit re-locks orders and timer on the first client init and then unsubscribes
        // itself.
        StartObserve("OnClientAppear");
        StartObserve("OnClientInit");

        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате выполнения метода Init() в классе ClientController.
    /// </summary>
    /// <param name="notification"></param>
    private void OnClientInit(Notification notification)
    {
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;

        StopObserve("OnClientInit");
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате выполнения метода ReInit() в классе ClientController.
    /// </summary>
    /// <param name="notification"></param>
    private void OnClientAppear(Notification notification)
    {
        // Example: the first call caches the shortcake table, points the arrow at it and waits for
        // the menu; the second caches the biscuit table and defers its hint; a third or later call
        // only locks the timer.
        countClientsAppear++;

        Debug.Log("OnClientAppear");

        if (countClientsAppear == 1)
        {
            // notification.data must be the client's table as a BaseObject; any other type throws
            // InvalidCastException here.
            cacheTableShortcake = ((BaseObject)notification.data);

            Debug.Log(cacheTableShortcake);

            cacheTableShortcake.Available = true;

            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableShortcake.gameObject.transform.position, SidesTutorialArrow.Bot, 100);

            // The hint position comes from GetPositionPanelHint with a vector holding only the
            // panel size's z component and the same Bot side as the arrow.
            LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level1_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0f, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);

            StartObserve("OnMenuGived");

            LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
            LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        }
        else if (countClientsAppear == 2)
        {
            cacheTableBiscuit = ((BaseObject)notification.data);

            // The biscuit step cannot start until the shortcake order is paid, so its arrow and
            // hint are deferred to a coroutine.
            StartCoroutine(OnClientAppearBiscuitWait());
        }

        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
    }

    private IEnumerator OnClientAppearBiscuitWait()
    {
        // Waits frame by frame until no PanelHint is open or opening and OnCoinTaked has set
        // shortackeOrderComplete, so the biscuit hint does not land on top of one still showing.
        while (LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelHint") || !shortackeOrderComplete)
            yield return null;

        cacheTableBiscuit.Available = true;

        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableBiscuit.gameObject.transform.position, SidesTutorialArrow.Bot, 100);

        LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level1_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0f, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате конца подготовки еды в LevelLoopManager.
    /// </summary>
    /// <param name="notification"></param>
    private void OnMenuGived()
    {
        // Example: the first call closes the shortcake table and subscribes OnOrderAppear; the
        // second closes the biscuit table and unsubscribes; no third call arrives after that.
        countMenuGived++;

        if (countMenuGived == 1)
        {
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
            LocalSingletonBehaviour<TutorialManager>.I.ClosePanelHint();

            // The table stays closed until the cake branch of AddToInventory or the tray step
            // reopens it.
            cacheTableShortcake.Available = false;

            StartObserve("OnOrderAppear");
        }
        else if (countMenuGived == 2)
        {
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
            LocalSingletonBehaviour<TutorialManager>.I.ClosePanelHint();

            cacheTableBiscuit.Available = false;

            StopObserve("OnMenuGived");
        }
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате вызова метода AddOrder() в FoodService.
    /// </summary>
    /// <param name="notification"></param>
    private void OnOrderAppear(Notification notification)
    {
        // The product type picks the oven or the biscuit station; other types are ignored, and
        // OnOrderAppear stays subscribed so it handles both clients' orders.
        if (((ClientOrder)notification.data).Product.Type == ProductTypes.Cake)
        {
            SendEventRotateArrow("CakeOven1", 150, SidesTutorialArrow.Bot);

            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "CakeOven1");

            LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level1_hint5"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0f, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);

            StartObserve("OnCakeOvenOrder");

            StartObserve("OnCakeOvenStartCooking");
        }
        else if (((ClientOrder)notification.data).Product.Type == ProductTypes.Biscuit)
        {
            SendEventRotateArrow("Biscuit", 150, SidesTutorialArrow.Top);

            LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level1_hint4"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0f, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Top), false, false, 1f);

            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Biscuit");
        }
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате выполнения AddToInventory() в ProductService.
    /// </summary>
    /// <param name="notification"></param>
    private void AddToInventory(Notification notification)
    {
        // Both branches point the arrow at the matching cached table, show the same hint, reopen
        // that table and subscribe OnOrderCompleted for delivery.
        if (((Product)notification.data).Type == ProductTypes.Cake)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "CakeOven1");

            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableShortcake.gameObject, SidesTutorialArrow.Bot, 100);

            LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level1_hint6"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0f, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);

            StartObserve("OnOrderCompleted");

            cacheTableShortcake.Available = true;
        }
        else if (((Product)notification.data).Type == ProductTypes.Biscuit)
        {
            LocalSingletonBehaviour<TutorialManager>.I.ClosePanelHint();

            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableBiscuit.gameObject, SidesTutorialArrow.Bot, 100);

            LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level1_hint6"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0f, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);

            StartObserve("OnOrderCompleted");

            cacheTableBiscuit.Available = true;

            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "Biscuit");
        }
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате конца подготовки в объекте CakeOven.
    /// </summary>
    /// <param name="notification"></param>
    private void OnCakeOvenStartCooking(Notification notification)
    {
        // Clears the arrow and turns the oven off; the hint shown here is closed again by
        // OnCakeOvenOrderComplete.
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow();

        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "CakeOven1");

        LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level1_hint8"), false, null, null, null, false, true, 7);

        StartObserve("OnCakeOvenOrderComplete");

        StopObserve("OnCakeOvenStartCooking");
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате конца приготовления заказа в объекте CakeOven в классе OrderPickupController.
    /// </summary>
    /// <param name="notification"></param>
    private void OnCakeOvenOrderComplete(Notification notification)
    {
        // The closed hint may still be open or opening, so the tray hint is deferred to a
        // coroutine that waits for PanelHint to be gone.
        LocalSingletonBehaviour<TutorialManager>.I.ClosePanelHint();

        shortackeIsReady = true;

        StartCoroutine(OnCakeOvenOrderComplete_WaitOpenPanel());

        StopObserve("OnCakeOvenOrderComplete");
    }

    private IEnumerator OnCakeOvenOrderComplete_WaitOpenPanel()
    {
        while (LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelHint"))
            yield return null;

        SendEventRotateArrow("CakeOvenTray01", 150, SidesTutorialArrow.Bot);

        LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level1_hint7"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0f, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);

        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "CakeOvenTray01");

        // Reopens the shortcake table for delivery and subscribes OnOrderCompleted, which the cake
        // branch of AddToInventory may already have subscribed.
        cacheTableShortcake.Available = true;

        StartObserve("OnOrderCompleted");
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате выполнения SetPreparedOrder() в LevelLoopManager.
    /// </summary>
    /// <param name="notification"></param>
    private void OnOrderCompleted(Notification notification)
    {
        // Cake delivery moves on to payment and unsubscribes; biscuit delivery sets its flag and
        // calls LastHint only if the cake side is already finished, otherwise OnCoinTaked will.
        if (((ClientOrder)notification.data).Product.Type == ProductTypes.Cake)
        {
            StartObserve("OnClientPay");

            StopObserve("OnOrderCompleted");
        }
        else if (((ClientOrder)notification.data).Product.Type == ProductTypes.Biscuit)
        {
            biscuitOrderComplete = true;

            if (shortackeOrderComplete)
                LastHint();
        }
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате выполнения метода StartTakePayment() в ClientController.
    /// </summary>
    /// <param name="notification"></param>
    private void OnClientPay(Notification notification)
    {
        // The clientIsPay guard and the unsubscribe both keep this step to the first payment.
        if (!clientIsPay)
        {
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTableShortcake.gameObject, SidesTutorialArrow.Bot, 100);

            LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level1_hint9"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0f, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), false, false, 1f);

            StartObserve("OnTakePayment");

            clientIsPay = true;

            StopObserve("OnClientPay");
        }
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате выполнения TakeFromTable() в PaymentGeneratorController.
    /// </summary>
    /// <param name="notification"></param>
    private void OnTakePayment(Notification notification)
    {
        if (!takedPayment)
        {
            // Locks the table and turns off loot pickup; OnCoinTaked turns pickup back on.
            cacheTableShortcake.Available = false;

            LocalSingletonBehaviour<LevelLoopManager>.I.CanTakeLoot = false;

            StartObserve("OnCoinDropped");

            StopObserve("OnTakePayment");
        }
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Метод извещается в результате выполнения DropModel() в PaymentGeneratorController.
    /// </summary>
    /// <param name="notification"></param>
    private void OnCoinDropped(Notification notification)
    {
        if (!onCoinDropped)
        {
            // notification.data is the dropped coin's GameObject; the arrow points at it from the
            // Right, the hint is offset by the panel's x size on the same side, and OnCoinTaked is
            // passed as the close callback.
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow((GameObject)notification.data, SidesTutorialArrow.Right, 150f);

            LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level1_hint10"), false, null, OnCoinTaked, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().x, 0f,  0), SidesTutorialArrow.Right), false, false, 1f, true);

            onCoinDropped = true;
        }
    }

    private void OnCoinTaked()
    {
        // Runs at most once through the onCoinTaked flag set at the end.
        if (onCoinTaked)
            return;

        LocalSingletonBehaviour<LevelLoopManager>.I.CanTakeLoot = true;

        StopObserve("OnCoinTaked");

        // Setting this also releases the OnClientAppearBiscuitWait coroutine once no hint is open.
        shortackeOrderComplete = true;

        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;

        LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
        LocalSingletonBehaviour<TutorialManager>.I.ClosePanelHint();

        // If the biscuit was delivered first, this is the second half of the end condition, and
        // the final hint is shown now.
        if (biscuitOrderComplete)
            LastHint();

        onCoinTaked = true;
    }

    /// <summary>
    /// Final hint whose close callback is StopTutorial, which re-enables the level loop flags.
    /// </summary>
    private void LastHint()
    {
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
        LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level1_hint11"), true, null, StopTutorial, null, true, true, 7);
    }
}
