/*
 * Builds the main menu from the shared scene parts. The canvas widgets come first, then the
 * MenuManager that receives them, and only then are the buttons bound to its methods. Below the
 * window manager returned by Common(true) it adds profile creation, the shared message panel,
 * profile choice, settings, authors and extras. The helpers ClickButton, CloseButton, CommonPanel
 * and Settings are also used by the other scenes' builders.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using RENDATIA;
using static SceneKit;

// Menu (1): MenuManager with its greeting, logo, copyright and buttons, and the windows it opens.
public static partial class Scenes
{
	public static void Menu()
	{
		var wm = Common(true);
		var canvas = Obj("Canvas").transform;
		var greeting = Text("ProfileName", canvas);
		var logo = Obj("Logo", canvas).AddComponent<Image>();
		var copyright = Text("Copyright", canvas);
		var extras = ClickButton("Extras", canvas, 0, -300);
		var trophy = ClickButton("Trophy", canvas, 0, -200);
		// Extras and Trophy are created before the manager so it can hold them as fields; the
		// manager receives Trophy as its GameObject.
		var menu = Add<MenuManager>(Obj("MenuManager"), "profileNameText", greeting, "logoImage", logo, "extrasButton", extras,
			"copyright", copyright, "trophyButton", trophy.gameObject);
		ClickButton("Play", canvas, 0, 200).onClick.AddListener(menu.Play);
		ClickButton("ChangeProfile", canvas, 0, 100).onClick.AddListener(menu.ChangeProfile);
		ClickButton("Settings", canvas, 0, 0).onClick.AddListener(menu.Settings);
		trophy.onClick.AddListener(menu.Trophy);
		ClickButton("Authors", canvas, 0, -100).onClick.AddListener(menu.Authors);
		extras.onClick.AddListener(menu.ExtrasButtonClick);
		ClickButton("Exit", canvas, 0, -400).onClick.AddListener(menu.Exit);

		var create = Window("CreatingProfilePanel", wm);
		var input = Obj("InputField", create.transform).AddComponent<TMP_InputField>();
		var creating = Add<CreatingProfilePanel>(create, "inputField", input);
		// The panel and the InputFieldSymbolController both receive the same input field.
		Add<InputFieldSymbolController>(create, "inputField", input);
		ClickButton("Ok", create.transform, -100, -100).onClick.AddListener(creating.Ok);
		ClickButton("Close", create.transform, 100, -100).onClick.AddListener(creating.Close);

		CommonPanel(wm);

		var choose = Window("ChooseProfilePanel", wm);
		var profiles = new UIProfileButton[ChooseProfilePanel.MAX_PROFILES];
		var add = ClickButton("Add", choose.transform, -200, -300);
		var remove = ClickButton("Remove", choose.transform, 0, -300);
		var ok = ClickButton("Ok", choose.transform, 200, -300);
		// The button array is passed to the panel before it is filled; the loop below fills it in.
		var panel = Add<ChooseProfilePanel>(choose, "profileButtons", profiles, "removeProfileButton", remove, "addProfileButton", add, "okButton", ok);
		for (int i = 0; i < profiles.Length; i++)
		{
			var b = ClickButton("Profile" + (i + 1), choose.transform, 0, 250 - i * 100);
			Text("Name", b.transform);
			var pb = profiles[i] = b.gameObject.AddComponent<UIProfileButton>();
			// The captured pb is declared inside the loop, so each button selects its own profile
			// entry.
			b.onClick.AddListener(() => panel.SelectProfile(pb));
		}
		add.onClick.AddListener(panel.AddProfile);
		remove.onClick.AddListener(panel.RemoveProfile);
		ok.onClick.AddListener(panel.Close);

		Settings(wm);

		CloseButton(Window("AuthorsPanel", wm), "AuthorsPanel");
		var ex = Window("ExtrasPanel", wm);
		ClickButton("Concepts", ex.transform, 0, 100).onClick.AddListener(menu.ConceptButtonClick);
		ClickButton("Soundtracks", ex.transform, 0, 0).onClick.AddListener(menu.SoundtracksButtonClick);
		CloseButton(ex, "ExtrasPanel");
	}

	// A button with the click sound that the inspector puts on every button of the menus.
	public static Button ClickButton(string name, Transform parent, float x = 0, float y = 0)
	{
		var b = Button(name, parent, x, y);
		b.gameObject.AddComponent<ButtonClickSfx>();
		return b;
	}

	// A "Close" button that closes its window through the window manager.
	public static Button CloseButton(GameObject window, string name)
	{
		var b = ClickButton("Close", window.transform, 300, 300);
		// The window is closed by its name; all the other arguments are null or false.
		b.onClick.AddListener(() => RENDATIA_WindowManager.I.CloseWindow(null, null, name, false, false));
		return b;
	}

	// The shared message window CommonPanel1 (title, message, Ok and Close).
	public static CommonPanel1 CommonPanel(Transform wm)
	{
		var w = Window("CommonPanel1", wm);
		var ok = ClickButton("Ok", w.transform, -100, -100);
		var close = ClickButton("Close", w.transform, 100, -100);
		var p = Add<CommonPanel1>(w, "closeButton", close, "okButton", ok, "titleText", Text("Title", w.transform), "messageText", Text("Message", w.transform));
		ok.onClick.AddListener(p.Ok);
		close.onClick.AddListener(p.Close);
		return p;
	}

	// The settings window: two volume scrollbars, fullscreen/mute/tips-off toggles, copyright and Close.
	public static SettingsPanel Settings(Transform wm)
	{
		var w = Window("SettingsPanel", wm).transform;
		var p = Add<SettingsPanel>(w.gameObject, "volumeSoundsScroll", Obj("SoundsVolume", w, 0, 200, 200, 20).AddComponent<Scrollbar>(),
			"volumeMusicScroll", Obj("MusicVolume", w, 0, 100, 200, 20).AddComponent<Scrollbar>(),
			"fullscreenToggle", Check("Fullscreen", w, 0), "muteAudioToggle", Check("Mute", w, -100), "offTipsToggle", Check("OffTips", w, -200),
			"copyright", Text("Copyright", w));
		CloseButton(w.gameObject, "SettingsPanel");
		return p;
	}

	/// <summary>
	/// A check box is a Toggle with an Image and the check box click sound, placed at x = 0 and the
	/// given height.
	/// </summary>
	static Toggle Check(string name, Transform parent, float y)
	{
		var go = Obj(name, parent, 0, y);
		go.AddComponent<Image>();
		go.AddComponent<CheckBoxClickSfx>();
		return go.AddComponent<Toggle>();
	}
}
