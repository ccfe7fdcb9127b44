/*
 * Base class for the tutorial steps: Launch sets IsWork, and subclasses then chain their steps by
 * subscribing to named notifications, each name matching a handler method in the subclass.
 * StartObserve records every subscribed name so StopAllObserves can unsubscribe them in one pass,
 * and it does nothing before Launch or after StopTutorial. StopTutorial ends the tutorial by
 * clearing IsWork, unsubscribing, stopping coroutines, hiding the arrow, re-enabling the level
 * loop flags that subclasses switch off, posting the restore and end notifications and closing the
 * hint panel. SendEventRotateArrow reuses one data object for every arrow notification.
 */
using RENDATIA;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class TutorialImplementation : MonoBehaviour, ITutorialImplementation
{
    public bool IsWork { get; set; }

    private DataTutorialArrow dataTutorialArrow;

    //Список подписанных на события
    protected List<string> ObservedEvents = new List<string>();

    //********************************************************************************************************************************
    /// <summary>
    /// Запуск руководства.
    /// </summary>
    public virtual void Launch()
    {
        IsWork = true;
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Подписка на событие.
    /// </summary>
    public virtual void StartObserve(string nameObserve)
    {
        // Because of this guard, handlers that fire after StopTutorial cannot re-subscribe and
        // restart a step.
        if (!IsWork)
            return;

        NotificationCenter.DefaultCenter().AddObserver(this, nameObserve);
        ObservedEvents.Add(nameObserve);
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Отписка от события.
    /// </summary>
    public virtual void StopObserve(string nameObserve)
    {
        NotificationCenter.DefaultCenter().RemoveObserver(this, nameObserve);
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Отписка ото всех событий.
    /// </summary>
    public void StopAllObserves()
    {
        foreach (string nameObserve in ObservedEvents)
            StopObserve(nameObserve);

        // The list is cleared after the loop rather than inside it, so the collection is not
        // changed while foreach is walking it.
        ObservedEvents.RemoveRange(0, ObservedEvents.Count);
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Остановка руководства.
    /// </summary>
    public virtual void StopTutorial()
    {
        // IsWork is cleared first so nothing called later in this method, or by a notification it
        // posts, can start new observation.
        IsWork = false;
        StopAllObserves();

        //Предорасчётное завершение корутин.
        StopAllCoroutines();

        //Деактивация указателей.
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow();

        //Реактивация системы.
        LocalSingletonBehaviour<LevelLoopManager>.I.CanDropTakedInFly = true;

        LocalSingletonBehaviour<LevelLoopManager>.I.CanEnd = true;

        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;

        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;

        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = true;

        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", true);

        NotificationCenter.DefaultCenter().PostNotification(this, "OnTutorialEnd");

        // Three cases: a fully open hint is closed at once; one still opening is closed by
        // DelayClosePanelHint once opening ends; neither open nor opening needs nothing.
        if (!LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsOpen("PanelHint"))
        {
            if (LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsOpening("PanelHint"))
                StartCoroutine(DelayClosePanelHint());
        }
        else
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelHint", false);
    }
    
    /// <summary>
    /// Polls once per frame; StopAllCoroutines in StopTutorial does not cancel this coroutine
    /// because it is started afterwards.
    /// </summary>
    IEnumerator DelayClosePanelHint()
    {
        while (LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsOpening("PanelHint"))
            yield return null;

        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelHint", false);
    }

    //********************************************************************************************************************************
    /// <summary>
    /// Отправляет событие указателю на его вращение.
    /// </summary>
    /// <param name="nameObject">Имя объекта, на котором будет указатель.</param>
    /// <param name="offsetArrow">Смещение угла указателя. Для задания только стороны указателя этот параметр можно оставить -1.</param>
    /// <param name="side">Сторона указателя. В случае None указателя будет вращаться.</param>
    protected virtual void SendEventRotateArrow(string nameObject, float offsetArrow = -1, SidesTutorialArrow side = SidesTutorialArrow.None)
    {
        // The same DataTutorialArrow instance is overwritten and re-posted each time, so any
        // receiver that keeps the reference will see later values.
        if (dataTutorialArrow == null)
            dataTutorialArrow = new DataTutorialArrow(nameObject, offsetArrow, side);
        else
        {
            dataTutorialArrow.NameObject = nameObject;
            dataTutorialArrow.OffsetArrow = offsetArrow;
            dataTutorialArrow.SideArrow = side;
        }

        NotificationCenter.DefaultCenter().PostNotification(this, "OnRotateArrow", dataTutorialArrow);
    }
}
