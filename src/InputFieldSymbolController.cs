/*
 * Filters a TextMeshPro input field: after every change the text is rewritten keeping only
 * letters, digits and whitespace, so other characters are dropped as typed.
 */
using UnityEngine;
using TMPro;
using System.Text;

public class InputFieldSymbolController : MonoBehaviour
{
    [SerializeField] TMP_InputField inputField;
    // Use this for initialization
    void Start()
    {
        inputField.onValueChanged.AddListener(UpdateText);
    }

        private void UpdateText(string text)
        {
        StringBuilder sb = new StringBuilder();
             for (int i = 0; i < text.Length; i++)
                {
                if (char.IsLetterOrDigit(text[i]) || char.IsWhiteSpace(text[i]))
                        sb.Append(text[i]); 
                }
        inputField.text = sb.ToString();  
        }
}
