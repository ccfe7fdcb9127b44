/*
 * Runs the main menu. On awake it starts the intro sequence, shows the extras and trophy buttons
 * per project settings, and keeps the greeting in sync with profile changes until destroyed. The
 * intro sets the logo, fades out, then waits for UserData before greeting the player and, if there
 * is no profile yet, asking for one. Profile creation loops through the name panel and an error
 * panel until AddAndSetProfile succeeds, after which the map loads.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RENDATIA;

public class MenuManager : LocalSingletonBehaviour<MenuManager> {

	#region Fields
	[SerializeField]
	private TextMeshProUGUI profileNameText;
	[SerializeField]
	private Image logoImage;
	[SerializeField]
	private Button extrasButton;
	[SerializeField]
	private TextMeshProUGUI copyright;
	[SerializeField]
	private GameObject trophyButton;
	#endregion
	
	#region Methods
	/// <summary>
	/// The OnProfileChanged subscription made here is undone in DoDestroy, so the two must stay
	/// paired.
	/// </summary>
	public override void DoAwake() {
		StartCoroutine(DoInit());
		extrasButton.gameObject.SetActive(GlobalSingletonBehaviour<ProjectSettings>.I.isLORVOZA_Collector);
		trophyButton.SetActive(GlobalSingletonBehaviour<ProjectSettings>.I.isTrophiesEnabled);
		GlobalSingletonBehaviour<UserData>.I.OnProfileChanged += UserData_I_OnProfileChanged;
	}

	public override void DoDestroy() {
		GlobalSingletonBehaviour<UserData>.I.OnProfileChanged -= UserData_I_OnProfileChanged;
	}

	//-------------- Event Handlers
	public void ExtrasButtonClick() {
		LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "ExtrasPanel");
	}

	public void ConceptButtonClick() {
		GlobalSingletonBehaviour<TransitionManager>.I.LoadConcepts();
	}

	public void SoundtracksButtonClick() {
		GlobalSingletonBehaviour<TransitionManager>.I.LoadSoundtracks();
	}

	private void UserData_I_OnProfileChanged() {
		UpdateGreeting();
	}

	private IEnumerator WaitForUserDataInit() {
		while (!GlobalSingletonBehaviour<UserData>.I.Inited) { yield return null; }
	}

	/// <summary>
	/// The fade-out runs before the wait for UserData, so the menu shows even while profiles are
	/// still loading. The greeting and profile check run only after UserData.Inited is true.
	/// </summary>
	private IEnumerator DoInit() {
		LocalSingletonBehaviour<FadeManager>.I.ForceFadeIn();
		copyright.text = GlobalSingletonBehaviour<ProjectSettings>.I.copyright;
		yield return new WaitForSeconds(0.1f);
		logoImage.sprite = LocalizationManager.GetSprite(GlobalSingletonBehaviour<ProjectSettings>.I.isLORVOZA_Collector ? "logo_ce" : "logo");
		yield return LocalSingletonBehaviour<FadeManager>.I.FadeOut(3f);
		yield return WaitForUserDataInit();
		UpdateGreeting();
		if (GlobalSingletonBehaviour<UserData>.I.CurrentProfile == null) { AddProfile(); }
	}

	private void UpdateGreeting() {
		// Left blank when no profile is current. Otherwise the localized menu_txt1 format is
		// filled with the profile name.
		profileNameText.text = GlobalSingletonBehaviour<UserData>.I.CurrentProfile != null 
			? string.Format(LocalizationManager.GetLocalizedString("menu_txt1"), GlobalSingletonBehaviour<UserData>.I.CurrentProfileName) 
			: string.Empty;
	}

	public void Play() {
		// Play never leaves the menu without a profile. With none it opens the name panel, whose
		// success path loads the map.
		if (GlobalSingletonBehaviour<UserData>.I.CurrentProfile == null) {
			AddProfile();
		} else {
			GlobalSingletonBehaviour<TransitionManager>.I.LoadMap();	
		}
	}

	private void Panel_OnEnterNameSuccess(string name) {
		var panel = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CreatingProfilePanel").GetComponent<CreatingProfilePanel>();
		// Each opening of the name panel hooks this handler once, and the handler unhooks itself
		// on both success and failure. After a failure, AddProfile hooks it again.
		panel.OnEnterNameSuccess -= Panel_OnEnterNameSuccess;
		var result = GlobalSingletonBehaviour<UserData>.I.AddAndSetProfile(name);
		// ProfileExist gets the errors_txt3 message and every other failure gets errors_txt4, both
		// under the errors_txt1 title.
		if (result != CreateProfileErrorCodes.Ok) {
			var errorPanel = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();
			errorPanel.OnOk += Panel_ErrorCreatingProfile_OnOk;
			if (result == CreateProfileErrorCodes.ProfileExist) {
				errorPanel.Init(CommonPanel1.TypePanel.Ok, LocalizationManager.GetLocalizedString("errors_txt1"), LocalizationManager.GetLocalizedString("errors_txt3"));	
			} else {
				errorPanel.Init(CommonPanel1.TypePanel.Ok, LocalizationManager.GetLocalizedString("errors_txt1"), LocalizationManager.GetLocalizedString("errors_txt4"));	
			}
			LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "CommonPanel1");	
		} else {
			GlobalSingletonBehaviour<TransitionManager>.I.LoadMap();
		}
	}

	private void AddProfile() {
		var panel = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CreatingProfilePanel").GetComponent<CreatingProfilePanel>();
		// Subscribed once: a window closed without a name leaves the handler hooked.
		panel.OnEnterNameSuccess -= Panel_OnEnterNameSuccess;
		panel.OnEnterNameSuccess += Panel_OnEnterNameSuccess;
		panel.Init();
		LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, panel.SetFocusOnInputField, "CreatingProfilePanel");				
	}

	private void Panel_ErrorCreatingProfile_OnOk() {
		var panel = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();
		// Unhooking before AddProfile stops one OK press from reopening the name panel more than
		// once after later errors.
		panel.OnOk -= Panel_ErrorCreatingProfile_OnOk;
		AddProfile();
	}

	public void Exit() {
		Application.Quit();
	}

	public void Settings() {
		LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("SettingsPanel").GetComponent<SettingsPanel>().Init();
		LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "SettingsPanel");
	}

	public void Help() {
	}

	public void Trophy() {
		GlobalSingletonBehaviour<TransitionManager>.I.LoadTrophy();
	}

	public void Authors() {
		LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "AuthorsPanel");
	}

	public void ChangeProfile() {
		var profiles = GlobalSingletonBehaviour<UserData>.I.Profiles;
		var panel = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("ChooseProfilePanel").GetComponent<ChooseProfilePanel>();
		// The panel is filled with the current profile list before it opens.
		panel.Init(profiles);
		LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "ChooseProfilePanel");
	}
	#endregion
}
