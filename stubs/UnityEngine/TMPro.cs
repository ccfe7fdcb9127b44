// Stand-in for the Unity engine: TextMesh Pro text and input field (text set fires onValueChanged as the engine does).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        string m_Text = "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public string text { get { return m_Text; } set { value = value ?? ""; if (m_Text == value) return; m_Text = value; onValueChanged.Invoke(value); } }
        public void ActivateInputField() { }
    }
}
