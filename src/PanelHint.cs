/*
 * Shows a positioned hint that can close three ways: on a click anywhere, after a timer, or
 * through SkipTutorial. It reports the close through a before-close and an after-close action.
 * Init resets the closing and closed flags and must run before each showing. ClosePanel refuses
 * repeated requests, OnPanelClose runs the after-close action once, and WaitClose lets a coroutine
 * wait until that has happened.
 */
using RENDATIA;
using System;
using System.Collections;
using TMPro;
using UnityEngine;


public class PanelHint : MonoBehaviour
{
    private Action onAfterPanelClose;
    private Action onBeforePanelClose;

    [SerializeField] private TextMeshProUGUI textHint;
    [SerializeField] private GameObject button;
    [SerializeField] private GameObject buttonOk;

    /// <summary>
    /// When true, any release of the left mouse button closes the hint (see Update).
    /// </summary>
    private bool canClickClose;

    private IEnumerator coroutineDelayClose;

    /// <summary>
    /// closing blocks repeated close requests; closed is set only once the window manager calls
    /// back after the close.
    /// </summary>
    private bool closing;
    private bool closed;



    public void Init(string textHint,
                     bool buttonExist,
                     Action onAfterPanelClose,
                     Action onBeforePanelClose,
                     Vector3 position,
                     bool canClickClose,
                     bool timeClose,
                     float delayClose = 1f,
                     bool buttonOk = false)
    {
        this.onAfterPanelClose = onAfterPanelClose;
        this.onBeforePanelClose = onBeforePanelClose;

        this.textHint.text = textHint;

        this.canClickClose = canClickClose;
        closing = false;
        closed = false;

        transform.GetComponent<RectTransform>().position = position;
        button.gameObject.SetActive(canClickClose);
        this.buttonOk.gameObject.SetActive(buttonOk);

        if (timeClose)
        {
            coroutineDelayClose = DelayClose(delayClose);
            StartCoroutine(coroutineDelayClose);
        }
    }

    private void Update()
    {
        if (canClickClose == true)
        {
            // Clicks are ignored while the "PanelShowBox" window is open or opening, so a click
            // meant for that window does not also close the hint.
            if (LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelShowBox") == false && Input.GetMouseButtonUp(0))
            {
                ClosePanel();
            }
        }
    }


    public void UpTutorialArrowAction()
    {
        if (LocalSingletonBehaviour<TutorialManager>.I.ArrowTutorial == null)
        {
            return;
        }

        // Moving the arrow to the last sibling makes it draw over the other children of its
        // parent.
        LocalSingletonBehaviour<TutorialManager>.I.ArrowTutorial.transform.SetAsLastSibling();
    }

    public void SkipTutorial()
    {
        LocalSingletonBehaviour<TutorialManager>.I.StopTutorialsImplementation();
        ClosePanel();
    }

    public void ClosePanel()
    {
        // A close is refused while this window is still opening, and once a close is already under
        // way.
        if (LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsOpening("PanelHint") || closing)
        {
            return;
        }

        // Stops a pending timed close, so it cannot ask for a second close.
        StopAllCoroutines();
        closing = true;

        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(onBeforePanelClose, OnPanelClose, "PanelHint", false, false);
    }

    private void OnPanelClose()
    {
        if (onAfterPanelClose != null)
        {
            onAfterPanelClose();
            // Cleared after the call, so the action runs at most once even if this callback fires
            // again.
            onAfterPanelClose = null;
        }

        closed = true;
    }

    IEnumerator DelayClose(float delayClose)
    {
        // ждем
        yield return new WaitForSeconds(delayClose);

        // закрываем
        ClosePanel();

        // убираем корутину
        coroutineDelayClose = null;
    }

    public IEnumerator WaitClose()
    {
        // ждем пока панель закроется
        while (closed == false)
        {
            // Checks once per frame; if the hint is already closed, the wait ends at once.
            yield return null;
        }
    }

    public Vector2 GetSize()
    {
        // sizeDelta matches the rect's actual size only when its anchors coincide.
        return new Vector2(GetComponent<RectTransform>().sizeDelta.x, GetComponent<RectTransform>().sizeDelta.y);
    }
}
