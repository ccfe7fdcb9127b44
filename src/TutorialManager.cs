using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Основа обучения.
/// </summary>
public class TutorialManager : LocalSingletonBehaviour<TutorialManager>
{
    #region Переменные
    #region public

    /// <summary>
    /// Объект стрелки обучения.
    /// </summary>
    public GameObject ArrowTutorial;

    /// <summary>
    /// Кнопка управления всеми туториалами.
    /// </summary>
    public GameObject TutorialButton;
    #endregion

    #region private
    /// <summary>
    /// Список имплементаций обучения.
    /// </summary>
    [SerializeField]
    private List<TutorialImplementation> tutorialImplements = new List<TutorialImplementation>();

    /// <summary>
    /// Смещение стрелки от цели по умолчанию.
    /// </summary>
    [SerializeField]
    private float OffsetArrow = 200f;

    /// <summary>
    /// Позиция последней отрисованной стрелки.
    /// </summary>
    private Vector3 lastPositionArrow = new Vector3();
    #endregion

    /// <summary>
    /// Счетчик закрытых обучений.
    /// </summary>
    private int countTutorialsEnd;

    /// <summary>
    /// Suffix that selects which tutorial prefab the parameterless LaunchTutorialImplementation
    /// loads; set by DoInit.
    /// </summary>
    private string postfix;
    #endregion

    #region Методы
    /// <summary>
    /// Задать суффикс имплементации.
    /// </summary>
    /// <param name="postfix"></param>
    public void DoInit(string postfix)
    {
        this.postfix = postfix;
    }

    /// <summary>
    /// Subscribes to the end-of-tutorial notification and to the tips toggle; DoDestroy must undo
    /// the event subscription or UserData keeps a reference to this destroyed manager.
    /// </summary>
    public override void DoAwake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "OnTutorialEnd");
        GlobalSingletonBehaviour<UserData>.I.OnOffTipsChanged += OnOffTipsChanged;
    }

    /// <summary>
    /// Only a true value stops running tutorials; turning tips back on does not relaunch anything.
    /// </summary>
    private void OnOffTipsChanged(bool value)
    {
        if (value)
        {
            StopTutorialsImplementation();
        }
    }

    public override void DoDestroy()
    {
        GlobalSingletonBehaviour<UserData>.I.OnOffTipsChanged -= OnOffTipsChanged;
    }

    /// <summary>
    /// Event нотификации окончания обучения
    /// </summary>
    /// <param name="notification"></param>
    private void OnTutorialEnd(Notification notification)
    {
        // The button hides only when the number of end notifications exactly equals the number of
        // launched implementations, so a launch after that point shows it again and extra
        // notifications push the counter past the count.
        countTutorialsEnd++;
        if (countTutorialsEnd.Equals(tutorialImplements.Count))
        {
            TutorialButton.SetActive(false);
        }
    }

    /// <summary>
    /// Активировать имплементацию обучения.
    /// </summary>
    public void LaunchTutorialImplementation()
    {
        // A missing prefab makes the launch a silent no-op, leaving the list and the button
        // unchanged.
        if (!GlobalSingletonBehaviour<ResourcesManager>.I.GetTutorialImplement(postfix))
        {
            return;
        }
        // The prefab is loaded a second time here; both loads resolve the same path built from
        // postfix.
        var implementationObject = Instantiate(GlobalSingletonBehaviour<ResourcesManager>.I.GetTutorialImplement(postfix), Vector3.zero, Quaternion.identity);
        // Example: postfix "3" names the clone "TutorialImplement3", the same name as the resource
        // file it came from.
        implementationObject.name = "{0}{1}".Mfs("TutorialImplement", postfix);
        // The prefab must carry a TutorialImplementation component, otherwise null is added and
        // Launch throws.
        tutorialImplements.Add(implementationObject.GetComponent<TutorialImplementation>());
        tutorialImplements[tutorialImplements.Count - 1].Launch();
        TutorialButton.SetActive(true);
    }

    /// <summary>
    /// Активировать имплементацию обучения c параметром.
    /// </summary>
    /// <param name="postfix">Параметр</param>
    public void LaunchTutorialImplementation(string postfix)
    {
        if (!GlobalSingletonBehaviour<ResourcesManager>.I.GetTutorialImplement(postfix))
        {
            return;
        }

        var implementationObject = Instantiate(GlobalSingletonBehaviour<ResourcesManager>.I.GetTutorialImplement(postfix), Vector3.zero, Quaternion.identity);
        implementationObject.name = "{0}{1}".Mfs("TutorialImplement", postfix);
        tutorialImplements.Add(implementationObject.GetComponent<TutorialImplementation>());
        tutorialImplements[tutorialImplements.Count - 1].Launch();
        TutorialButton.SetActive(true);
    }

    /// <summary>
    /// Остановка имплементаций обучения.
    /// </summary>
    /// <param name="go"></param>
    public void StopTutorialsImplementation(GameObject go)
    {
        // The click sound plays before stopping, so this also serves as a UI button handler.
        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);

        // Every implementation ever launched is stopped, including ones that already finished.
        int count = tutorialImplements.Count;
        for (int i = 0; i < count; i++)
        {
            tutorialImplements[i].StopTutorial();
        }

        // The passed object, typically the tutorial button itself, is hidden after all tutorials
        // stop.
        go.SetActive(false);
    }

    /// <summary>
    /// Остановка имплементаций обучения без скрытия кнопки
    /// </summary>
    public void StopTutorialsImplementation()
    {
        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);

        int count = tutorialImplements.Count;
        for (int i = 0; i < count; i++)
        {
            tutorialImplements[i].StopTutorial();
        }
    }
    /// <summary>
    /// Отключить обучение
    /// </summary>
    public void TurnOffTutorials()
    {
        // Subscribes fresh handlers on every call; each callback removes both, so the shared window
        // runs only its next caller's handlers.
        var window = LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();
        window.OnOk += CallbackTurnOffTutorialsAccept;
        window.OnClose += CallbackTurnOffTutorialsRefuse;
        window.Init(CommonPanel1.TypePanel.OkAndClose, LocalizationManager.GetLocalizedString("gui_txt2"), LocalizationManager.GetLocalizedString("gui_txt12"));
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "CommonPanel1", false, true, false);
        // The game timer stays paused until one of the two callbacks runs.
        LocalSingletonBehaviour<GameTimer>.I.IsPause = true;
    }

    /// <summary>
    /// Действие при подтверждении отключения туториалов
    /// </summary>
    private void CallbackTurnOffTutorialsAccept()
    {
        var window = LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();
        window.OnOk -= CallbackTurnOffTutorialsAccept;
        window.OnClose -= CallbackTurnOffTutorialsRefuse;
        LocalSingletonBehaviour<GameTimer>.I.IsPause = false;
        StopTutorialsImplementation();
        // The choice is persisted only after the running tutorials are stopped.
        GlobalSingletonBehaviour<UserData>.I.SaveTutorialTurnState(true);
    }

    /// <summary>
    /// Действиме при отмене отключения туториалов
    /// </summary>
    private void CallbackTurnOffTutorialsRefuse()
    {
        var window = LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();
        window.OnOk -= CallbackTurnOffTutorialsAccept;
        window.OnClose -= CallbackTurnOffTutorialsRefuse;
        LocalSingletonBehaviour<GameTimer>.I.IsPause = false;
    }
    /// <summary>
    /// Обновление позиции PanelHint.
    /// </summary>
    public void UpdateSiblingIndexArrow()
    {
        // Puts the arrow at the current sibling index of PanelHint, which in Unity shifts
        // PanelHint one slot later so the arrow draws beneath the hint window.
        ArrowTutorial.transform.SetSiblingIndex(LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelHint").transform.GetSiblingIndex());
    }

    /// <summary>
    /// Задать позицию туториал стрелки.
    /// </summary>
    /// <param name="pos">Позиция</param>
    /// <param name="offset">Отступ</param>
    public void SetArrow(Vector3 pos, float offset = (-1))
    {
        // -1 is a sentinel meaning use the serialized OffsetArrow default of 200, so an explicit
        // offset of exactly -1 cannot be requested.
        if (offset.Equals(-1))
        {
            offset = OffsetArrow;
        }

        if (ArrowTutorial != null)
        {
            // A side is picked at random from the first four enum values, so the arrow may appear
            // on any side each call.
            SetArrow(pos, (SidesTutorialArrow)UnityEngine.Random.Range(0, 4), offset);
        }
    }

    /// <summary>
    /// Задать позицию туториал стрелки.
    /// </summary>
    /// <param name="target">Объект, на который будет раставлена стрелка</param>
    /// <param name="offset">Отступ</param>
    public void SetArrow(GameObject target, float offset = (-1))
    {
        if (offset.Equals(-1))
        {
            offset = OffsetArrow;
        }

        if (ArrowTutorial != null)
        {
            // target must be non-null; only its world position is used.
            SetArrow(target.transform.position, (SidesTutorialArrow)UnityEngine.Random.Range(0, 4), offset);
        }
    }

    /// <summary>
    /// Задать позицию туториал стрелки.
    /// </summary>
    /// <param name="target">Объект, на который будет раставлена стрелка</param>
    /// <param name="side">Сторона стрелки</param>
    /// <param name="offset">Отступ</param>
    public void SetArrow(GameObject target, SidesTutorialArrow side, float offset = (-1))
    {
        if (offset.Equals(-1))
        {
            offset = OffsetArrow;
        }

        if (ArrowTutorial != null)
        {
            SetArrow(target.transform.position, side, offset);
        }
    }
    /// <summary>
    /// Задать позицию туториал стрелки.
    /// </summary>
    /// <param name="pos">Позиция</param>
    /// <param name="side">Сторона стрелки</param>
    /// <param name="offset">Отступ</param>
    public void SetArrow(Vector3 pos, SidesTutorialArrow side = SidesTutorialArrow.None, float offset = (-1))
    {
        if (offset.Equals(-1))
        {
            offset = OffsetArrow;
        }

        // None means pick a random side from enum values 0 to 3.
        if (side.Equals(SidesTutorialArrow.None))
        {
            side = (SidesTutorialArrow)UnityEngine.Random.Range(0, 4);
        }

        if (ArrowTutorial != null)
        {
            ArrowTutorial.SetActive(true);

            float x = 0;
            float z = 0;

            // World-space placement on the XZ plane: the arrow sits offset units away from the
            // target and is rotated to face it; y is always 0.
            switch (side)
            {
                case SidesTutorialArrow.Left:
                    x = pos.x - offset;
                    z = pos.z;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case SidesTutorialArrow.Right:
                    x = pos.x + offset;
                    z = pos.z;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0, 0, 180);
                    break;

                case SidesTutorialArrow.Top:
                    x = pos.x;
                    z = pos.z + offset;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0, 0, 270);
                    break;

                // Example: target at (100, 0, 50) with offset 200 puts the arrow at (100, 0, -150)
                // rotated 90 degrees.
                case SidesTutorialArrow.Bot:
                    x = pos.x;
                    z = pos.z - offset;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0, 0, 90);
                    break;
            }
            // Stored so the panel hint position methods can place the hint relative to the last
            // arrow.
            lastPositionArrow = new Vector3(x, 0, z);
            ArrowTutorial.GetComponent<PulsationArrow>().Init(lastPositionArrow, false);
        }
        else
        {
            // Reached only when ArrowTutorial is null, so this line itself dereferences null.
            ArrowTutorial.SetActive(false);
        }
    }


    /// <summary>
    /// Задать позицию туториал стрелки для минигры.
    /// </summary>
    /// <param name="pos">Позиция</param>
    /// <param name="side">Сторона стрелки</param>
    /// <param name="offset">Отступ</param>
    public void SetArrowMinigame(Vector3 pos, SidesTutorialArrow side = SidesTutorialArrow.None, float offset = (-1))
    {
        if (offset.Equals(-1))
        {
            offset = OffsetArrow;
        }

        if (side.Equals(SidesTutorialArrow.None))
        {
            side = (SidesTutorialArrow)UnityEngine.Random.Range(0, 4);
        }

        if (ArrowTutorial != null)
        {
            ArrowTutorial.SetActive(true);

            float x = 0;
            float y = 0;

            // Screen-space variant: the arrow moves on the XY plane.
            switch (side)
            {
                case SidesTutorialArrow.Left:
                    x = pos.x - offset;
                    y = pos.y;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case SidesTutorialArrow.Right:
                    x = pos.x + offset;
                    y = pos.y;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0, 0, 180);
                    break;

                case SidesTutorialArrow.Top:
                    x = pos.x;
                    y = pos.y + offset;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0, 0, 270);
                    break;

                case SidesTutorialArrow.Bot:
                    x = pos.x;
                    y = pos.y - offset;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0, 0, 90);
                    break;
            }
            // Example: pos (300, 400), Top, offset 200 gives (300, 600, 0).
            lastPositionArrow = new Vector3(x, y, 0);
            ArrowTutorial.GetComponent<RectTransform>().position = lastPositionArrow;
            // The true flag marks minigame (UI) mode for the pulsation, matching the RectTransform
            // placement above.
            ArrowTutorial.GetComponent<PulsationArrow>().Init(lastPositionArrow, true);
        }
        else
        {
            ArrowTutorial.SetActive(false);
        }
    }
    /// <summary>
    /// Скрыть туториал стрелку.
    /// </summary>
    public void SetArrow()
    {
        ArrowTutorial.SetActive(false);
    }

    #region PanelHint
    /// <summary>
    /// Поллучить отмасштабированную позицию окна подсказки(Только для панелей, где scale=1)!!!
    /// </summary>
    /// <param name="offset">Смещение от последней назначенной позиции стрелки на SetArrow</param>
    /// <param name="side">Сторона окна диалога</param>
    /// <returns></returns>
    public Vector3 GetPositionPanelHint(Vector3 offset, SidesTutorialArrow side)
    {
        // Offsets apply to lastPositionArrow, so SetArrow must have run first; Left and Right use
        // offset.x, Top and Bot use offset.z.
        switch (side)
        {
            case SidesTutorialArrow.Left:
                return new Vector3((lastPositionArrow.x - offset.x), lastPositionArrow.y, lastPositionArrow.z);
            case SidesTutorialArrow.Right:
                return new Vector3((lastPositionArrow.x + offset.x), lastPositionArrow.y, lastPositionArrow.z);

            case SidesTutorialArrow.Top:
                return new Vector3(lastPositionArrow.x, lastPositionArrow.y, lastPositionArrow.z + offset.z);

            case SidesTutorialArrow.Bot:
                return new Vector3(lastPositionArrow.x, lastPositionArrow.y, lastPositionArrow.z - offset.z);
        }

        // None or any unlisted side returns the arrow position unchanged.
        return new Vector3(lastPositionArrow.x, lastPositionArrow.y, lastPositionArrow.z);
    }


    /// <summary>
    /// Поллучить отмасштабированную позицию окна подсказки(Только для панелей, где scale=1)!!!
    /// </summary>
    /// <param name="offset">Смещение от последней назначенной позиции стрелки на SetArrow</param>
    /// <param name="side">Сторона окна диалога</param>
    /// <returns></returns>
    public Vector3 GetPositionPanelHintMinigame(Vector3 offset, SidesTutorialArrow side)
    {
        switch (side)
        {
            case SidesTutorialArrow.Left:
                return new Vector3((lastPositionArrow.x - offset.x), lastPositionArrow.y, lastPositionArrow.z);
            case SidesTutorialArrow.Right:
                return new Vector3((lastPositionArrow.x + offset.x), lastPositionArrow.y, lastPositionArrow.z);

            // On the XY plane of SetArrowMinigame, Top and Bot move y by offset.z.
            case SidesTutorialArrow.Top:
                return new Vector3(lastPositionArrow.x, (lastPositionArrow.y + offset.z), lastPositionArrow.z);

            case SidesTutorialArrow.Bot:
                return new Vector3(lastPositionArrow.x, (lastPositionArrow.y - offset.z), lastPositionArrow.z);
        }

        return new Vector3(lastPositionArrow.x, lastPositionArrow.y, lastPositionArrow.z);
    }
    /// <summary>
    /// Задать текст обьяснения обучения.
    /// </summary>
    /// <param name="text">Текст</param>
    /// <param name="buttonExist">Наличие кнопки</param>
    /// <param name="onAfterPanelOpen">метод выполняемый после открытия окна</param>
    /// <param name="onAfterPanelClose">метод выполняемый после закрытия окна</param>
    /// <param name="onBeforePanelClose">метод выполняемый перед закрытием окна</param>
    /// <param name="position">Позиция перемещения панели</param>
    /// <param name="canClickClose">Наличие кнопки закрытия окна</param>
    /// <param name="timeClose">Закрытие по истечению delayClose</param>
    /// <param name="delayClose">Время перед закрытием</param>
    public void ShowPanelHint(string text, bool buttonExist, System.Action onAfterPanelOpen, System.Action onAfterPanelClose, System.Action onBeforePanelClose, Vector3 position, bool canClickClose = false, bool timeClose = false, float delayClose = 1f, bool buttonOk = false)
    {
        // PanelHint is initialised before it is opened so the text and callbacks are in place when
        // it appears.
        var window = LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelHint").GetComponent<PanelHint>();
        window.Init(text, buttonExist, onAfterPanelClose, onBeforePanelClose, position, canClickClose, timeClose, delayClose, buttonOk);
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, onAfterPanelOpen, "PanelHint", false, false, false);
        // Arrow order is refreshed after opening so it stays directly under the hint window.
        LocalSingletonBehaviour<TutorialManager>.I.UpdateSiblingIndexArrow();
    }

    /// <summary>
    /// Задать текст обьяснения обучения.
    /// </summary>
    /// <param name="text">Текст</param>
    /// <param name="buttonExist">Наличие кнопки</param>
    /// <param name="onAfterPanelOpen">метод выполняемый после открытия окна</param>
    /// <param name="onAfterPanelClose">метод выполняемый после закрытия окна</param>
    /// <param name="onBeforePanelClose">метод выполняемый перед закрытием окна</param>
    /// <param name="canClickClose">Наличие кнопки закрытия окна</param>
    /// <param name="timeClose">Закрытие по истечению delayClose</param>
    /// <param name="delayClose">Время перед закрытием</param>
    public void ShowPanelHint(string text, bool buttonExist, System.Action onAfterPanelOpen, System.Action onAfterPanelClose, System.Action onBeforePanelClose, bool canClickClose = false, bool timeClose = false, float delayClose = 1f, bool buttonOk = false)
    {
        var window = LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelHint").GetComponent<PanelHint>();
        // Vector3.zero is passed as the position for the overload without one.
        window.Init(text, buttonExist, onAfterPanelClose, onBeforePanelClose, Vector3.zero, canClickClose, timeClose, delayClose, buttonOk);
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, onAfterPanelOpen, "PanelHint", false, false, false);
        LocalSingletonBehaviour<TutorialManager>.I.UpdateSiblingIndexArrow();
    }

    /// <summary>
    /// Перемещает окна подсказки
    /// </summary>
    /// <param name="offset">отступы окна</param>
    public void MovePanelHint(Vector3 offset)
    {
        var panelHint = LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelHint").GetComponent<PanelHint>();
        var panelHintRect = panelHint.GetComponent<RectTransform>();
        // Moves relative to the current position, so repeated calls accumulate.
        panelHintRect.position += offset;
    }

    /// <summary>
    /// Закрыть окно подсказки.
    /// </summary>
    public void ClosePanelHint()
    {
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelHint", false, false);
    }

    /// <summary>
    /// Returns 75 percent of the hint size with height mapped to z, matching the XZ layout of
    /// GetPositionPanelHint; for a 400 by 200 panel it gives (300, 0, 150).
    /// </summary>
    public Vector3 GetSizePanelHint()
    {
        var panelHint = LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelHint").GetComponent<PanelHint>();
        return new Vector3(panelHint.GetComponent<RectTransform>().sizeDelta.x * 0.75f, 0, panelHint.GetComponent<RectTransform>().sizeDelta.y * 0.75f);
    }
    #endregion
    #endregion
}
