/*
 * Reusable message box: Init picks which of OK and Close are visible and sets the title and
 * message. Ok or Close shuts the window through the window manager, passing the matching event as
 * the callback run on close.
 */
using RENDATIA;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CommonPanel1 : MonoBehaviour
{
    public enum TypePanel
    {
        OkAndClose,
        Ok,
        Close
    }

    [SerializeField]
    private Button closeButton;
    [SerializeField]
    private Button okButton;
    [SerializeField]
    private TextMeshProUGUI titleText;
    [SerializeField]
    private TextMeshProUGUI messageText;

    /// <summary>
    /// Both events start with an empty delegate, so they are never null when handed to CloseWindow.
    /// </summary>
    public event Action OnClose = delegate { };
    public event Action OnOk = delegate { };

    public void Init(TypePanel type, string title, string message)
    {
        switch (type)
        {
            case TypePanel.Close:
                closeButton.gameObject.SetActive(true);
                okButton.gameObject.SetActive(false);
                break;
            case TypePanel.Ok:
                closeButton.gameObject.SetActive(false);
                okButton.gameObject.SetActive(true);
                break;
            case TypePanel.OkAndClose:
                closeButton.gameObject.SetActive(true);
                okButton.gameObject.SetActive(true);
                break;
        }

        titleText.text = title;
        messageText.text = message;
    }

    public void Ok()
    {
        // The event's delegate is read at this call, so handlers added afterwards are not part of
        // this close.
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, OnOk, "CommonPanel1", false, false);
    }

    public void Close()
    {
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, OnClose, "CommonPanel1", false, false);
    }
}
