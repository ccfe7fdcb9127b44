/*
 * Links the settings controls to UserData. Init copies the saved volumes and toggles into the
 * controls, and each control's change listener writes the new value straight back, so there is no
 * separate apply step. The listeners are added in Awake, once per instance.
 */
using RENDATIA;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class SettingsPanel : MonoBehaviour
{
    [SerializeField] private Scrollbar volumeSoundsScroll;
    [SerializeField] private Scrollbar volumeMusicScroll;
    [SerializeField] private Toggle fullscreenToggle;
    [SerializeField] private Toggle muteAudioToggle;
    [SerializeField] private Toggle offTipsToggle;
    [SerializeField] private TextMeshProUGUI copyright;

    private void Awake()
    {
        // Added once in Awake; Init only sets values, so calling Init again never adds duplicate
        // listeners.
        volumeSoundsScroll.onValueChanged.AddListener(OnSoundsScrollValueChanged);
        volumeMusicScroll.onValueChanged.AddListener(OnMusicScrollValueChanged);
        muteAudioToggle.onValueChanged.AddListener(OnMuteAudioToggleValueChanged);
        offTipsToggle.onValueChanged.AddListener(OnOffTipsToggleValueChanged);
        fullscreenToggle.onValueChanged.AddListener(OnFullscreenToggleValueChanged);
    }


    public void Init()
    {
        copyright.text = GlobalSingletonBehaviour<ProjectSettings>.I.copyright;
        // Setting value or isOn raises onValueChanged when the value actually changes, so Init can
        // save the same value again and, for fullscreen, change the resolution.
        volumeSoundsScroll.value = GlobalSingletonBehaviour<UserData>.I.GetVolumeSounds();
        volumeMusicScroll.value = GlobalSingletonBehaviour<UserData>.I.GetVolumeMusic();
        fullscreenToggle.isOn = GlobalSingletonBehaviour<UserData>.I.GetFullscreen();
        muteAudioToggle.isOn = GlobalSingletonBehaviour<UserData>.I.GetMuteAudio();
        offTipsToggle.isOn = GlobalSingletonBehaviour<UserData>.I.GetOffTips();
    }


    private void OnSoundsScrollValueChanged(float value)
    {
        GlobalSingletonBehaviour<UserData>.I.SaveVolumeSounds(value);
    }

    private void OnMusicScrollValueChanged(float value)
    {
        GlobalSingletonBehaviour<UserData>.I.SaveVolumeMusic(value);
    }

    private void OnFullscreenToggleValueChanged(bool value)
    {
        GlobalSingletonBehaviour<UserData>.I.SaveFullscreen(value);

        if (value)
        {
            // Fullscreen uses the last entry of Screen.resolutions for its width and height.
            Screen.SetResolution(Screen.resolutions[Screen.resolutions.Length - 1].width, Screen.resolutions[Screen.resolutions.Length - 1].height, true);
        }
        else
        {
            // Windowed mode always uses a fixed 1024 by 768 window.
            Screen.SetResolution(1024, 768, false);
        }
    }

    private void OnMuteAudioToggleValueChanged(bool value)
    {
        GlobalSingletonBehaviour<UserData>.I.SaveMuteAudio(value);
    }

    private void OnOffTipsToggleValueChanged(bool value)
    {
        GlobalSingletonBehaviour<UserData>.I.SaveOffTips(value);
    }
}
