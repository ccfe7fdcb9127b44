// Working replacement for the RENDATIA library: RENDATIA_WindowManager, which opens and closes the windows among its descendants by name.
using System;
using UnityEngine;

namespace RENDATIA
{
    public class RENDATIA_WindowManager : LocalSingletonBehaviour<RENDATIA_WindowManager>
    {
        // The descendant (active or not) with that name; each window carries a RENDATIA_UGUIWindow.
        public GameObject GetWindow(string name)
        {
            foreach (Transform t in GetComponentsInChildren<Transform>(true))
                if (t != transform && t.name == name)
                    return t.gameObject;
            return null;
        }

        public void OpenWindow(Action onBefore, Action onAfter, string name, bool immediately = false, bool modal = false, bool additive = false)
        {
            Window(name).Open(immediately, modal, additive, onBefore, onAfter);
        }

        public void CloseWindow(Action onBefore, Action onAfter, string name, bool immediately, bool other = false)
        {
            Window(name).Close(immediately, other, onBefore, onAfter);
        }

        public bool IsOpen(string name) { return Window(name).State == HGL.HGL_WindowStates.Open; }
        public bool IsOpening(string name) { return Window(name).State == HGL.HGL_WindowStates.Opening; }
        public bool IsClosing(string name) { return Window(name).State == HGL.HGL_WindowStates.Closing; }
        public bool IsOpenOrOpening(string name) { return IsOpen(name) || IsOpening(name); }

        private RENDATIA_UGUIWindow Window(string name)
        {
            return GetWindow(name).GetComponent<RENDATIA_UGUIWindow>();
        }
    }
}
