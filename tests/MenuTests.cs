/*
 * Checks the main menu's first start, where the name window opens before any profile exists, and
 * then the profile list, the settings and the menu buttons. Clicks, typing and drags are scripted
 * through Run, and the asserts read the window states it shows. Game.Boot is called partway
 * through some tests to restart the game and show that names, settings and profiles are read back
 * from storage. Message texts are compared through LocalizationManager.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Menu jobs: the greeting, profiles, settings and the menu's buttons.
public class MenuTests : GameTest
{
	[Fact]
	public void FirstStartCreatesTheProfileAndTheGreetingNamesItAfterARestart()
	{
		Assert.Contains("CreatingProfilePanel=Open", Run("wait 4", "show"));
		// Typing 'An!na 2' expects the input to show 'Anna 2': the '!' is dropped while the space
		// and the digit are kept.
		Run("type InputField An!na 2");
		Assert.Contains("input=\"Anna 2\"", Run("show"));
		Run("click CreatingProfilePanel/Ok", "wait 5");
		Assert.Equal("Map", SceneManager.GetActiveScene().name);

		Game.Boot();
		// menu_txt1 is a format string, and the expected greeting is that string filled with the
		// saved name.
		Assert.Contains("ProfileName text=\"" + string.Format(LocalizationManager.GetLocalizedString("menu_txt1"), "Anna 2") + "\"", Run("wait 4", "show"));
		Assert.Empty(Errors());
	}

	[Fact]
	public void AnEmptyOrTakenNameIsRefused()
	{
		// Ok with nothing typed opens the errors_txt2 message instead of creating a profile.
		Run("wait 4", "click CreatingProfilePanel/Ok", "wait 1");
		Assert.Contains("Message text=\"" + LocalizationManager.GetLocalizedString("errors_txt2") + "\"", Run("show"));
		Run("click CommonPanel1/Ok", "wait 1");
		NewProfile("Bob");
		// Adding a second 'Bob' while 'Bob' exists must open the errors_txt3 message; once it is
		// dismissed, the name window is still open and there is still only one profile.
		Run("call TransitionManager.LoadMenu", "wait 5", "click ChangeProfile", "wait 1", "click Add", "wait 1", "type InputField Bob", "click CreatingProfilePanel/Ok", "wait 1");
		var shown = Run("show");
		Assert.Contains("CommonPanel1=Open", shown);
		Assert.Contains(LocalizationManager.GetLocalizedString("errors_txt3"), shown);
		Assert.Contains("CreatingProfilePanel=Open", Run("click CommonPanel1/Ok", "wait 1", "show"));
		Assert.Single(UserData.I.Profiles);
	}

	[Fact]
	public void ANameWindowClosedWithoutANameMakesOneProfileWhenOpenedAgain()
	{
		// The name window closed on first start opens again on Play. Closing it a second time from
		// Add before typing Bob must not log 'Profile Name Exist' and must leave exactly Anna and
		// Bob.
		var log = Run("wait 4", "click CreatingProfilePanel/Close", "wait 1", "click Play", "wait 1", "type InputField Anna", "click CreatingProfilePanel/Ok", "wait 5",
			"call TransitionManager.LoadMenu", "wait 5", "click ChangeProfile", "wait 1", "click Add", "wait 1", "click CreatingProfilePanel/Close", "wait 1",
			"click Add", "wait 1", "type InputField Bob", "click CreatingProfilePanel/Ok", "wait 1");
		Assert.DoesNotContain("Profile Name Exist", log);
		Assert.Equal(new[] { "Anna", "Bob" }, UserData.I.Profiles.Select(p => p.Name));
	}

	[Fact]
	public void ChangeAndRemoveProfiles()
	{
		NewProfile("Anna");
		Run("call TransitionManager.LoadMenu", "wait 5", "click ChangeProfile", "wait 1");
		// With a single profile, no ChooseProfilePanel/Remove line may show as a button.
		Assert.DoesNotContain("Remove button", Run("show").Split('\n').Where(l => l.Contains("ChooseProfilePanel/Remove")));
		Run("click Add", "wait 1", "type InputField Bob", "click CreatingProfilePanel/Ok", "wait 1");
		Assert.Equal("Bob", UserData.I.CurrentProfileName);
		Run("click Profile1", "wait 1");
		Assert.Equal("Anna", UserData.I.CurrentProfileName);
		// Closing the confirmation keeps both profiles; its Ok removes the selected Bob, and Anna
		// stays current.
		Run("click Profile2", "click Remove", "wait 1", "click CommonPanel1/Close", "wait 1");
		Assert.Equal(2, UserData.I.Profiles.Count);
		Run("click Remove", "wait 1", "click CommonPanel1/Ok", "wait 1");
		Assert.Equal(new[] { "Anna" }, UserData.I.Profiles.Select(p => p.Name));
		Assert.Equal("Anna", UserData.I.CurrentProfileName);
	}

	[Fact]
	public void SettingsAreSavedAndShownAgainAfterARestart()
	{
		NewProfile();
		// The music drag only needs to leave a volume above zero; the value it gives is recorded
		// and compared after the restart.
		Run("call TransitionManager.LoadMenu", "wait 5", "click Settings", "wait 1", "drag SettingsPanel/MusicVolume 50 100", "click Mute", "click OffTips", "click Close");
		float music = UserData.I.GetVolumeMusic();
		Assert.True(music > 0);
		Game.Boot();
		var shown = Run("wait 5", "click Settings", "wait 1", "show");
		Assert.True(UserData.I.GetMuteAudio());
		Assert.True(UserData.I.GetOffTips());
		Assert.Equal(music, UserData.I.GetVolumeMusic());
		Assert.Contains("Mute toggle=on", shown);
	}

	[Fact]
	public void MenuButtonsGoWhereTheySay()
	{
		NewProfile();
		Run("call TransitionManager.LoadMenu", "wait 5", "click Trophy", "wait 5");
		Assert.Equal("Trophy", SceneManager.GetActiveScene().name);
		Run("call TransitionManager.LoadMenu", "wait 5", "click Play", "wait 5");
		Assert.Equal("Map", SceneManager.GetActiveScene().name);
		Run("call TransitionManager.LoadMenu", "wait 5", "click Extras", "wait 1", "click Soundtracks", "wait 5");
		Assert.Equal("Soundtracks", SceneManager.GetActiveScene().name);
		Run("click Back", "wait 5", "click Exit");
		Assert.True(EngineHost.QuitRequested);
	}
}
