/*
 * Turns a drag on a decoration ingredient into one event carrying its decor type and ID. The event
 * is raised once per press, and only after the game has started.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Minigame
{
    public class IngredientDecorItem : MonoBehaviour, IDragHandler, IPointerDownHandler
    {
        [SerializeField]
        private CakeDecorTypes DecorType;
        /// <summary>
        /// The empty default handler lets Invoke run with no subscribers.
        /// </summary>
        public event Action<CakeDecorTypes, int> OnDragEvent = (a, b) => { };
        [SerializeField]
        private int ID;
        private bool isDrag;

        public void OnPointerDown(PointerEventData eventData)
        {
            // Each new press re-arms the one-shot event.
            isDrag = false;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!isDrag && LocalSingletonBehaviour<MinigameManager>.I.GameStarted)
            {
                OnDragEvent.Invoke(DecorType, ID);
                isDrag = true;
            }
        }
    }
}
