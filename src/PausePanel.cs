/*
 * Handles the pause-menu buttons: resume, settings, restart, map and menu. Restart, map and menu
 * first ask for confirmation through the shared CommonPanel1 window. For each confirmation it
 * subscribes an OK handler and a Close handler on that shared panel, and whichever one fires
 * removes both, so the next use of the panel cannot run an earlier action. Resuming and every
 * confirmed action set GameTimer.IsPause back to false.
 */
using RENDATIA;
using UnityEngine;

public class PausePanel : MonoBehaviour
{
    public void Continue()
    {
        // Closes the menu and clears the pause flag; nothing else is restored here.
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, null, "PausePanel", false, false);
        LocalSingletonBehaviour<GameTimer>.I.IsPause = false;
    }

    public void Settings()
    {
        // Init fills the settings controls from the saved values before the window opens.
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("SettingsPanel").GetComponent<SettingsPanel>().Init();
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "SettingsPanel", false, true, false);
    }

    public void Restart()
    {
        CommonPanel1 panelApply = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();

        // The handlers are added before Init and OpenWindow, so they are in place whenever the
        // dialog raises OK or Close.
        panelApply.OnOk += PanelAccept_OnOkRestart;
        panelApply.OnClose += PanelAccept_OnCloseRestart;
        panelApply.Init(CommonPanel1.TypePanel.OkAndClose,
                        LocalizationManager.GetLocalizedString("gui_txt2"),
                        LocalizationManager.GetLocalizedString("gui_txt5"));
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "CommonPanel1", false, true, false);
    }

    private void PanelAccept_OnOkRestart()
    {
        CommonPanel1 panelApply = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();
        panelApply.OnOk -= PanelAccept_OnOkRestart;
        // Both handlers are removed together; if either stayed attached, it would run again on a
        // later, unrelated use of the shared dialog.
        panelApply.OnClose -= PanelAccept_OnCloseRestart;

        LocalSingletonBehaviour<GameTimer>.I.IsPause = false;
        // Loads again the level that TransitionManager reports as current.
        GlobalSingletonBehaviour<TransitionManager>.I.LoadLevel(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentLevel(), true, true, true);
    }
    private void PanelAccept_OnCloseRestart()
    {
        CommonPanel1 panelApply = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();
        panelApply.OnOk -= PanelAccept_OnOkRestart;
        // The cancel path only unsubscribes, so the pause menu stays open and the game stays
        // paused.
        panelApply.OnClose -= PanelAccept_OnCloseRestart;
    }

    public void Map()
    {
        CommonPanel1 panelApply = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();

        // Same confirmation pattern as Restart, but with its own handler pair, so the three
        // confirmations never share handlers.
        panelApply.OnOk += PanelAccept_OnOkMap;
        panelApply.OnClose += PanelAccept_OnCloseMap;
        panelApply.Init(CommonPanel1.TypePanel.OkAndClose,
                        LocalizationManager.GetLocalizedString("gui_txt2"),
                        LocalizationManager.GetLocalizedString("gui_txt4"));
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "CommonPanel1", false, true, false);
    }

    private void PanelAccept_OnOkMap()
    {
        CommonPanel1 panelApply = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();
        panelApply.OnOk -= PanelAccept_OnOkMap;
        panelApply.OnClose -= PanelAccept_OnCloseMap;

        LocalSingletonBehaviour<GameTimer>.I.IsPause = false;
        // Unpauses before handing control to TransitionManager to load the map.
        GlobalSingletonBehaviour<TransitionManager>.I.LoadMap();
    }
    private void PanelAccept_OnCloseMap()
    {
        CommonPanel1 panelApply = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();
        panelApply.OnOk -= PanelAccept_OnOkMap;
        panelApply.OnClose -= PanelAccept_OnCloseMap;
    }

    public void Menu()
    {
        CommonPanel1 panelApply = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();

        // Menu uses the same subscribe-then-open order, with its own pair of handlers.
        panelApply.OnOk += PanelAccept_OnOkMenu;
        panelApply.OnClose += PanelAccept_OnCloseMenu;
        panelApply.Init(CommonPanel1.TypePanel.OkAndClose,
                        LocalizationManager.GetLocalizedString("gui_txt2"),
                        LocalizationManager.GetLocalizedString("gui_txt3"));
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "CommonPanel1", false, true, false);
    }

    private void PanelAccept_OnOkMenu()
    {
        CommonPanel1 panelApply = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();
        panelApply.OnOk -= PanelAccept_OnOkMenu;
        panelApply.OnClose -= PanelAccept_OnCloseMenu;

        LocalSingletonBehaviour<GameTimer>.I.IsPause = false;
        GlobalSingletonBehaviour<TransitionManager>.I.LoadMenu();
    }
    private void PanelAccept_OnCloseMenu()
    {
        CommonPanel1 panelApply = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();
        panelApply.OnOk -= PanelAccept_OnOkMenu;
        // Cancelling the menu confirmation only removes the handlers.
        panelApply.OnClose -= PanelAccept_OnCloseMenu;
    }
}
