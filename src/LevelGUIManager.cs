/*
 * Runs a level's HUD. DoInit writes the day label and the initial goal and piaster values, then
 * subscribes to ClientManager, LevelLoopManager, LevelTasksManager and UserData so the client
 * count and StatusPanel follow later changes. It needs those singletons to exist, and
 * LevelStarterManager waits for them before calling it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelGUIManager : LocalSingletonBehaviour<LevelGUIManager>
{
    [SerializeField]
    private TextMeshProUGUI countClientsText;

    [SerializeField]
    private StatusPanel statusPanel;

    public StatusPanel StatusPanel
    {
        get
        {
            return statusPanel;
        }
    }

    [SerializeField]
    private TextMeshProUGUI dayText;

    public void DoInit(Level level)
    {
        LocalSingletonBehaviour<ClientManager>.I.OnCountExistClientsChanged += ClientManager_OnCountExistClientsChanged;
        LocalSingletonBehaviour<LevelLoopManager>.I.OnEarnedMoneyChanged += OnEarnedMoneyChanged;
        LocalSingletonBehaviour<LevelTasksManager>.I.OnTasksUpdated += LevelTasksManager_I_OnTasksUpdated;
        GlobalSingletonBehaviour<UserData>.I.OnPiastersChanged += UserData_I_OnPiastersChanged;

        // The localized format string receives level.Number as its only format argument.
        dayText.text = string.Format(LocalizationManager.GetLocalizedString("game_txt1"), level.Number);
        statusPanel.UpdateGoal(level.Goal, level.Expert, LocalSingletonBehaviour<LevelLoopManager>.I.EarnedMoney);
        statusPanel.UpdatePiasters(GlobalSingletonBehaviour<UserData>.I.GetPiasters());
    }

    private void LevelTasksManager_I_OnTasksUpdated()
    {
        statusPanel.UpdateTasks(LocalSingletonBehaviour<LevelTasksManager>.I.Tasks);
    }

    private void UserData_I_OnPiastersChanged(int piasters)
    {
        statusPanel.UpdatePiasters(piasters);
    }
    
    private void OnEarnedMoneyChanged(int money)
    {
        // The event is raised after LevelLoopManager stores the new value, so EarnedMoney read on
        // the next line already equals money.
        statusPanel.UpdateMoney(LocalSingletonBehaviour<LevelLoopManager>.I.Level.Goal, LocalSingletonBehaviour<LevelLoopManager>.I.Level.Expert, money);
        statusPanel.UpdateGoal(LocalSingletonBehaviour<LevelLoopManager>.I.Level.Goal, LocalSingletonBehaviour<LevelLoopManager>.I.Level.Expert, LocalSingletonBehaviour<LevelLoopManager>.I.EarnedMoney);
    }

    private void ClientManager_OnCountExistClientsChanged(int countClients)
    {
        countClientsText.text = countClients.ToString();
    }

    public override void DoDestroy()
    {
        base.DoDestroy();
        // Only the UserData subscription is removed here, after the base teardown; the three local
        // managers' handlers stay attached.
        GlobalSingletonBehaviour<UserData>.I.OnPiastersChanged -= UserData_I_OnPiastersChanged;
    }

    public void ButtonPauseClicked()
    {
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "PausePanel");
        LocalSingletonBehaviour<GameTimer>.I.IsPause = true;
    }
}
