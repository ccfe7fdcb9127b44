/*
 * Name-entry window: Init clears the field, moves UI selection onto it and hooks a typing sound
 * once. Ok closes the window and then raises OnEnterNameSuccess with the typed text, or shows an
 * error panel when the text is empty. Close closes the window and raises OnEnterNameClose.
 */
using RENDATIA;
using Cyvatix.Core;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using TMPro;

public class CreatingProfilePanel : MonoBehaviour
{
    [SerializeField]
    private TMP_InputField inputField;

    bool inited;

    public event Action<string> OnEnterNameSuccess = delegate { };
    public event Action OnEnterNameClose = delegate { };

    public void Init()
    {
        inputField.text = string.Empty;

        EventSystem.current.SetSelectedGameObject(gameObject);
        EventSystem.current.SetSelectedGameObject(inputField.gameObject);

        // inited stops repeated Init calls from adding the listener more than once.
        if (!inited)
        {
            inputField.onValueChanged.AddListener(OnValueNameChange);
        }

        inited = true;
    }

    void OnValueNameChange(string val)
    {
        // Random.Range with int bounds excludes the upper bound, so the clip is one of
        // sfx_typing_01 to sfx_typing_04.
        SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("sfx_typing_0" + UnityEngine.Random.Range(1, 5)), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
    }

    public void Ok()
    {
        // Only null or empty text is rejected; text made only of spaces passes.
        if (!string.IsNullOrEmpty(inputField.text))
        {
            // The name is raised from the close callback, after the window has closed.
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, OnEnterNameAction, "CreatingProfilePanel", false, false);
        }
        else
        {
            CommonPanel1 errorCreatingProfilePanel = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();
            errorCreatingProfilePanel.Init(CommonPanel1.TypePanel.Ok, LocalizationManager.GetLocalizedString("errors_txt1"), LocalizationManager.GetLocalizedString("errors_txt2"));
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "CommonPanel1", false, true, false);
        }
    }

    public void SetFocusOnInputField()
    {
        inputField.ActivateInputField();
    }

    void OnEnterNameAction()
    {
        OnEnterNameSuccess.Invoke(inputField.text);
    }

    public void Close()
    {
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, OnEnterNameClose, "CreatingProfilePanel", false, false);
    }
}
