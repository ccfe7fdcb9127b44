// Working replacement for the RENDATIA library: RENDATIA_UGUIWindow, a window that opens and closes through the Opening and Closing states.
using System;
using System.Collections;
using HGL;
using UnityEngine;

namespace RENDATIA
{
    public class RENDATIA_UGUIWindow : MonoBehaviour
    {
        // Game time that an opening or closing takes.
        public const float TransitionTime = 0.3f;

        private Coroutine transition;
        private MonoBehaviour runner;

        // A window starts Closed. A closed window's object stays active (its scripts run; StartCoroutine works
        // on it before it opens); only its state hides it.
        public HGL_WindowStates State { get; private set; }

        // The flags (immediately, modal, ...) are not honoured: nothing animates or blocks input here.
        public void Open(bool immediately, bool modal, bool additive, Action onBefore, Action onAfter)
        {
            Begin(HGL_WindowStates.Opening, HGL_WindowStates.Open, onBefore, onAfter);
        }

        public void Close(bool immediately, bool other, Action onBefore, Action onAfter)
        {
            Begin(HGL_WindowStates.Closing, HGL_WindowStates.Closed, onBefore, onAfter);
        }

        // A new transition replaces one still under way. It runs on the window manager, so it goes on
        // when a parent is closed meanwhile; without a manager it runs on the window itself.
        private void Begin(HGL_WindowStates during, HGL_WindowStates end, Action onBefore, Action onAfter)
        {
            if (transition != null && runner != null)
                runner.StopCoroutine(transition);
            if (onBefore != null)
                onBefore();
            if (during == HGL_WindowStates.Opening)
                gameObject.SetActive(true);
            State = during;
            runner = RENDATIA_WindowManager.I != null ? (MonoBehaviour)RENDATIA_WindowManager.I : this;
            transition = runner.StartCoroutine(Transition(end, onAfter));
        }

        private IEnumerator Transition(HGL_WindowStates end, Action onAfter)
        {
            yield return new WaitForSeconds(TransitionTime);
            transition = null;
            State = end;
            if (onAfter != null)
                onAfter();
        }
    }
}
