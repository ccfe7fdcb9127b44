// Stand-in for the Unity engine: UnityEngine.UI (Graphic, Image, Button, Toggle, Scrollbar, GraphicRaycaster); values set fire their events as the engine does.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        /// <summary>Sizes the rect to the sprite's rect (a placeholder sprite is 100x100).</summary>
        public void SetNativeSize() { if (sprite != null) rectTransform.sizeDelta = sprite.rect.size; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        bool m_IsOn = true;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public bool isOn { get { return m_IsOn; } set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        float m_Value;
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        public float value { get { return m_Value; } set { value = Mathf.Clamp01(value); if (m_Value == value) return; m_Value = value; onValueChanged.Invoke(value); } }
    }

    public class GraphicRaycaster : MonoBehaviour
    {
        /// <summary>The live Graphics under this canvas with raycastTarget whose rect holds the point; depth = drawing order, topmost first.</summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            int depth = 0;
            var hits = new List<RaycastResult>();
            Visit(transform, eventData.position, ref depth, hits);
            hits.Sort((a, b) => b.depth.CompareTo(a.depth));
            resultAppendList.AddRange(hits);
        }
        static void Visit(Transform t, Vector2 p, ref int depth, List<RaycastResult> hits)
        {
            if (!t.gameObject.activeInHierarchy) return;
            foreach (var c in t.gameObject.GetComponents<Graphic>())
            {
                depth++;
                // Only the rectangle is tested. Unity's Graphic.Raycast also asks raycast filters,
                // such as masks on the object and its parents.
                if (c.m_Live && c.raycastTarget && t is RectTransform rt && rt.WorldRect().Contains(p))
                    hits.Add(new RaycastResult { gameObject = t.gameObject, depth = depth });
            }
            foreach (Transform child in t) Visit(child, p, ref depth, hits);
        }
    }
}
