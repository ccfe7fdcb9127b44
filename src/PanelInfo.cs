/*
 * Shows a notification panel: Init writes the message into the serialized text field and moves the
 * panel's RectTransform to the given position, fetching and caching that component on first use.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PanelInfo : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI message;

    RectTransform rectTransform;

    public void Init( string message, Vector2 pos )
    {
        this.message.text = message;
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        SetPosition(pos);
    }

    //通知メッセージの表示位置を変更
    void SetPosition(Vector2 pos)
    {
        if (rectTransform != null)
        {
            rectTransform.position = pos;
        }
    }
}
