// Stand-in for the Unity engine: EventSystem, pointer event data, raycast results and the pointer handler interfaces.
using System;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>The last enabled EventSystem.</summary>
        public static EventSystem current { get; set; }
        /// <summary>
        /// Empty here; Unity stores the selection and sends deselect and select events.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { }
        internal override void EngineEnable() { current = this; }
        /// <summary>
        /// Unity falls back to another enabled EventSystem here instead of null.
        /// </summary>
        internal override void EngineDisable() { if (current == this) current = null; }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public int depth;
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}
