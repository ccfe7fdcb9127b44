/*
 * Manages the decoration tabs. Opening a tab first closes every tab that is open or opening, and
 * the requested tab opens only after the last of those reports Closed. Clicking the tab that is
 * already open only closes it. Start initialises each tab, and a drag on an ingredient closes the
 * tab for its decor type.
 */
using System.Collections;
using UnityEngine;

namespace Minigame
{
    public class DecorPanel : MonoBehaviour
    {
        [SerializeField]
        private Transform[] tabs;
        IEnumerator waitForCloseLastTab;
        int lastNumWaitPanel = -1;

        private void Start()
        {
            foreach (var tab in tabs)
            {
                tab.GetComponent<DecorTabPanel>().Init();
            }
        }

        /// <summary>
        /// num is one-based: tab 1 is tabs[0].
        /// </summary>
        public void OpenTab(int num)
        {
            if (LocalSingletonBehaviour<MinigameManager>.I.GameStarted)
                StartCoroutine(DelayOpenTab(num));
        }

        public void OnIngredientDrag(CakeDecorTypes decorType, int level)
        {
            // The decor type's integer value indexes tabs directly, so the array order must match
            // the enum.
            tabs[(int)decorType].GetComponent<HGL.HGL_Panel>().ClosePanel();
        }

        IEnumerator DelayOpenTab(int num)
        {
            yield return null;

            int indexLastOpenTabs = -1;
            bool clickedOnSameTab = false;
            for (int i = 0; i < tabs.Length; i++)
            {
                if (tabs[i].GetComponent<RENDATIA.RENDATIA_UGUIWindow>().State == HGL.HGL_WindowStates.Open || tabs[i].GetComponent<RENDATIA.RENDATIA_UGUIWindow>().State == HGL.HGL_WindowStates.Opening)
                {
                    tabs[i].GetComponent<HGL.HGL_Panel>().ClosePanel();
                    indexLastOpenTabs = i;
                    if (i.Equals(num - 1))
                    {
                        clickedOnSameTab = true;
                    }
                }
            }

            // A newer click cancels the pending open. For example, clicking tab 2 and then tab 3
            // while tab 1 is still closing ends with only tab 3 opened.
            if (waitForCloseLastTab != null)
                StopCoroutine(waitForCloseLastTab);

            if (clickedOnSameTab)
            {
                yield break;
            }

            // No tab was open or opening, so the requested tab opens at once.
            if (indexLastOpenTabs.Equals(-1))
            {
                tabs[num - 1].GetComponent<HGL.HGL_Panel>().OpenPanel();
            }
            else
            {
                waitForCloseLastTab = WaitForCloseLastTab(num, indexLastOpenTabs);
                StartCoroutine(waitForCloseLastTab);
            }
        }

        IEnumerator WaitForCloseLastTab(int num, int lastIndex)
        {
            lastNumWaitPanel = num;
            // Polls once per frame until the previously open tab is Closed.
            while (tabs[lastIndex].GetComponent<RENDATIA.RENDATIA_UGUIWindow>().State != HGL.HGL_WindowStates.Closed)
            {
                yield return null;
            }
            tabs[num - 1].GetComponent<HGL.HGL_Panel>().OpenPanel();
            // A null handle means no open is pending.
            waitForCloseLastTab = null;
        }
    }
}
