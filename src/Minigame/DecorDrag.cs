/*
 * Lets a placed UI decoration be dragged by the pointer while the minigame is running. Pointer
 * down records the start position and raises the drag flag, Update moves the object to the mouse
 * each frame, and pointer up either snaps it back or has the cake drawer refresh its decorations.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Minigame
{
    public class DecorDrag : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        protected bool isDrag;
        private Vector3 startPos;

        public void OnPointerDown(PointerEventData eventData)
        {
            // World position at press time, restored if the drop is rejected.
            startPos = GetComponent<RectTransform>().position;

            Vector3 worldPoint;
            RectTransformUtility.ScreenPointToWorldPointInRectangle(GetComponent<RectTransform>(), Input.mousePosition, Camera.main, out worldPoint);
            isDrag = true;
        }

        void Update()
        {
            if (isDrag && LocalSingletonBehaviour<MinigameManager>.I.GameStarted)
            {
                Vector3 worldPoint;
                RectTransformUtility.ScreenPointToWorldPointInRectangle(GetComponent<RectTransform>(), Input.mousePosition, Camera.main, out worldPoint);

                // Keeps the current z, so only x and y follow the pointer.
                GetComponent<RectTransform>().position = new Vector3(worldPoint.x, worldPoint.y, GetComponent<RectTransform>().position.z);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // The drop is checked using the first child of this object's parent and the current
            // mouse position.
            if (!LocalSingletonBehaviour<CakeDrawer>.I.CanPlaceDecor(transform.parent.GetChild(0).gameObject, Input.mousePosition))
            {
                GetComponent<RectTransform>().position = startPos;
            }
            else
            {
                LocalSingletonBehaviour<CakeDrawer>.I.UpdateDecors();
            }
            isDrag = false;
        }
    }
}
