/*
 * Pause-menu buttons for the minigame, with resume, settings, restart and menu but no map option.
 * Restart and menu ask for confirmation through the shared CommonPanel1 window, and either of its
 * two handlers removes both. Resuming or confirming an action sets GameTimer.IsPause back to
 * false.
 */
using RENDATIA;
using UnityEngine;

public class PausePanelMinigame : MonoBehaviour
{
    public void Continue()
    {
        // Closes the window registered as "PausePanel", the same name that PausePanel closes.
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, null, "PausePanel", false, false);
        LocalSingletonBehaviour<GameTimer>.I.IsPause = false;
    }

    public void Settings()
    {
        // The settings controls are filled from the saved values before the window opens.
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("SettingsPanel").GetComponent<SettingsPanel>().Init();
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "SettingsPanel", false, true, false);
    }

    public void Restart()
    {
        CommonPanel1 panelApply = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();

        // The handlers are subscribed as a pair, and each one removes the pair, so a cancelled
        // confirmation leaves no handler behind for the next user of CommonPanel1.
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
        panelApply.OnClose -= PanelAccept_OnCloseRestart;

        LocalSingletonBehaviour<GameTimer>.I.IsPause = false;
        // Restarting reloads the whole current scene instead of going through LoadLevel as the
        // level pause menu does.
        GlobalSingletonBehaviour<TransitionManager>.I.ReloadCurrentScene();
    }
    private void PanelAccept_OnCloseRestart()
    {
        CommonPanel1 panelApply = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();
        panelApply.OnOk -= PanelAccept_OnOkRestart;
        // Cancel only unsubscribes; the pause menu stays open and the timer stays paused.
        panelApply.OnClose -= PanelAccept_OnCloseRestart;
    }

    public void Menu()
    {
        CommonPanel1 panelApply = LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("CommonPanel1").GetComponent<CommonPanel1>();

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
        // Unpauses, then asks TransitionManager to load the menu.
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
