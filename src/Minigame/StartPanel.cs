/*
 * The start button closes this window and passes the manager's start handler as the close
 * callback.
 */
using HGL;
using UnityEngine;

namespace Minigame
{
    public class StartPanel : MonoBehaviour
    {
        public void OnButtonStartClick()
        {
            GetComponent<RENDATIA.RENDATIA_UGUIWindow>().Close(false, false, null, LocalSingletonBehaviour<MinigameManager>.I.OnButtonStartClick);
        }
    }
}
