/*
 * Raises OnDragEvent with the item's ID on the first drag after each press, and only while the
 * minigame has started. Later drags in the same press are ignored.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Minigame
{
    public class IngredientItem : MonoBehaviour, IDragHandler, IPointerDownHandler
    {
        /// <summary>
        /// The empty default handler lets Invoke run with no subscribers.
        /// </summary>
        public event Action<int> OnDragEvent = a => { };
        [SerializeField]
        protected int ID;
        protected bool isDrag;

        public void OnPointerDown(PointerEventData eventData)
        {
            isDrag = false;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!isDrag && LocalSingletonBehaviour<MinigameManager>.I.GameStarted)
            {
                OnDragEvent.Invoke(ID);
                isDrag = true;
            }
        }
    }
}
