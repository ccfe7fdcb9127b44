/*
 * Drives the profile chooser: Init maps UserData profiles onto a fixed set of buttons and shows
 * the add, remove and OK buttons according to the profile count. Every action changes UserData and
 * then re-runs Init on UserData.Profiles. Adding and removing go through the shared
 * CreatingProfilePanel and CommonPanel1 windows, fetched by name from the window manager. Each
 * handler unsubscribes itself from those windows' events before acting, so the shared panels carry
 * no leftover handlers into their next use. A failed add shows an error panel whose OK reopens the
 * name entry.
 */
using RENDATIA;
using Cyvatix.Core;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChooseProfilePanel : MonoBehaviour
{
    /// <summary>
    /// Cap used by Init: at this many profiles the add button is hidden.
    /// </summary>
    public const int MAX_PROFILES = 6;

    [SerializeField]
    private UIProfileButton[] profileButtons;
    [SerializeField]
    private Button removeProfileButton;
    [SerializeField]
    private Button addProfileButton;
    [SerializeField]
    private Button okButton;

    public void Init(List<Jin.Profiles.Profile> profiles)
    {
        // Buttons past the profile count are hidden, and profiles beyond the number of buttons are
        // not shown; Selected is set by comparing each profile with == against UserData's current
        // profile.
        for (int i = 0; i < profileButtons.Length; i++)
        {
            if (i >= profiles.Count)
            {
                profileButtons[i].gameObject.SetActive(false);
            }
            else
            {
                profileButtons[i].gameObject.SetActive(true);
                profileButtons[i].Profile = profiles[i];
                profileButtons[i].Selected = GlobalSingletonBehaviour<UserData>.I.CurrentProfile == profiles[i];
            }
        }

        // With 0 or 1 profiles only add and OK show, so the last profile can't be removed; with 2
        // to 5 all three show; with 6 or more, remove and OK show but add is hidden.
        if (profiles.Count > 1 && profiles.Count < MAX_PROFILES)
        {
            removeProfileButton.gameObject.SetActive(true);
            addProfileButton.gameObject.SetActive(true);
            okButton.gameObject.SetActive(true);
        }
        else if (profiles.Count > 1 && profiles.Count >= MAX_PROFILES)
        {
            removeProfileButton.gameObject.SetActive(true);
            addProfileButton.gameObject.SetActive(false);
            okButton.gameObject.SetActive(true);
        }
        else if (profiles.Count <= 1)
        {
            removeProfileButton.gameObject.SetActive(false);
            addProfileButton.gameObject.SetActive(true);
            okButton.gameObject.SetActive(true);
        }
        else if (profiles.Count.Equals(0))
        {
            okButton.gameObject.SetActive(false);
        }
    }

    public void SelectProfile(UIProfileButton button)
    {
        // Selecting only changes UserData's current profile; Init then redraws the highlight.
        GlobalSingletonBehaviour<UserData>.I.CurrentProfile = button.Profile;
        Init(GlobalSingletonBehaviour<UserData>.I.Profiles);
    }

    public void AddProfile()
    {
        // Subscribe before opening, once: a window closed without a name leaves the handler hooked.
        CreatingProfilePanel creatingProfilePanel = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CreatingProfilePanel").GetComponent<CreatingProfilePanel>();
        creatingProfilePanel.OnEnterNameSuccess -= Panel_OnEnterNameSuccess;
        creatingProfilePanel.OnEnterNameSuccess += Panel_OnEnterNameSuccess;
        creatingProfilePanel.Init();
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, creatingProfilePanel.SetFocusOnInputField, "CreatingProfilePanel", false, true, false);
    }

    void Panel_OnEnterNameSuccess(string name)
    {
        CreatingProfilePanel creatingProfilePanel = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CreatingProfilePanel").GetComponent<CreatingProfilePanel>();
        creatingProfilePanel.OnEnterNameSuccess -= Panel_OnEnterNameSuccess;
        // AddAndSetProfile both adds the profile and makes it current; any code other than Ok
        // shows an error panel, and ProfileExist gets its own message.
        CreateProfileErrorCodes errorCode = GlobalSingletonBehaviour<UserData>.I.AddAndSetProfile(name);
        if (errorCode != CreateProfileErrorCodes.Ok)
        {
            CommonPanel1 errorCreatingProfilePanel = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();
            // OnOk is hooked here and unhooked in its handler, which then restarts AddProfile so
            // the player can enter another name.
            errorCreatingProfilePanel.OnOk += Panel_ErrorCreatingProfile_OnOk;

            switch (errorCode)
            {
                case CreateProfileErrorCodes.ProfileExist:
                    errorCreatingProfilePanel.Init(CommonPanel1.TypePanel.Ok, LocalizationManager.GetLocalizedString("errors_txt1"), LocalizationManager.GetLocalizedString("errors_txt3"));
                    break;

                default:
                    errorCreatingProfilePanel.Init(CommonPanel1.TypePanel.Ok, LocalizationManager.GetLocalizedString("errors_txt1"), LocalizationManager.GetLocalizedString("errors_txt4"));
                    break;
            }

            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "CommonPanel1", false, true, false);
        }

        // Runs whether or not the add succeeded, so the buttons match UserData either way.
        Init(GlobalSingletonBehaviour<UserData>.I.Profiles);
    }

    void Panel_ErrorCreatingProfile_OnOk()
    {
        CommonPanel1 errorCreatingProfilePanel = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();
        errorCreatingProfilePanel.OnOk -= Panel_ErrorCreatingProfile_OnOk;

        AddProfile();
    }

    public void RemoveProfile()
    {
        CommonPanel1 deleteProfileWarning = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();
        // Both events are hooked because the warning can end either way; each handler removes
        // both, so neither survives to the next use of CommonPanel1.
        deleteProfileWarning.OnOk += Panel_DeleteProfileWarning_OnOk;
        deleteProfileWarning.OnClose += Panel_DeleteProfileWarning_OnClose;

        deleteProfileWarning.Init(CommonPanel1.TypePanel.OkAndClose, LocalizationManager.GetLocalizedString("menu_txt7"), string.Format(LocalizationManager.GetLocalizedString("menu_txt8"), GlobalSingletonBehaviour<UserData>.I.CurrentProfileName));
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "CommonPanel1", false, true, false);
    }

    void Panel_DeleteProfileWarning_OnOk()
    {
        CommonPanel1 deleteProfileWarning = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();
        deleteProfileWarning.OnOk -= Panel_DeleteProfileWarning_OnOk;
        deleteProfileWarning.OnClose -= Panel_DeleteProfileWarning_OnClose;

        if (GlobalSingletonBehaviour<UserData>.I.CurrentProfile != null)
        {
            // The profile to delete is found through the buttons rather than the list, so the
            // index i also gives the neighbouring button. Example: with buttons A, B, C and B
            // current, B is removed and A, at i-1, becomes current. When the first button's
            // profile is removed, no SetProfile call is made here.
            for (int i = 0; i < profileButtons.Length; i++)
            {
                if (profileButtons[i].Profile == GlobalSingletonBehaviour<UserData>.I.CurrentProfile)
                {
                    GlobalSingletonBehaviour<UserData>.I.RemoveProfile(profileButtons[i].Profile.Name);
                    if (i > 0)
                    {
                        GlobalSingletonBehaviour<UserData>.I.SetProfile(profileButtons[i - 1].Profile.Name);
                    }
                    Init(GlobalSingletonBehaviour<UserData>.I.Profiles);
                    break;
                }
            }
        }
    }

    void Panel_DeleteProfileWarning_OnClose()
    {
        CommonPanel1 deleteProfileWarning = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();
        deleteProfileWarning.OnOk -= Panel_DeleteProfileWarning_OnOk;
        deleteProfileWarning.OnClose -= Panel_DeleteProfileWarning_OnClose;
    }

    public void Close()
    {
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, null, "ChooseProfilePanel", false, false);
    }
}
