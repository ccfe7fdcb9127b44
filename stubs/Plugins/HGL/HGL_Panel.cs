// Working replacement for the HGL library: HGL_Panel, which opens and closes its object (through its window component when it has one).
using RENDATIA;
using UnityEngine;

namespace HGL
{
    public class HGL_Panel : MonoBehaviour
    {
        public void OpenPanel()
        {
            RENDATIA_UGUIWindow window = GetComponent<RENDATIA_UGUIWindow>();
            if (window != null)
                window.Open(false, false, false, null, null);
            else
                gameObject.SetActive(true);
        }

        public void ClosePanel()
        {
            RENDATIA_UGUIWindow window = GetComponent<RENDATIA_UGUIWindow>();
            if (window != null)
                window.Close(false, false, null, null);
            else
                gameObject.SetActive(false);
        }
    }
}
