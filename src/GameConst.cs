/*
 * Holds shared game values: the decor upgrade names, the reward for one task, and maps from task
 * type names to the localization keys of their title and progress text, with helpers that read
 * them.
 */
using System.Collections.Generic;

public static class GameConst
{
    private static readonly List<string> DecorUpgrades = new List<string>()
    {
        "Table1",
        "Table2",
        "Table3",
        "Table4",
        "Table5",
        "ClientFloor",
        "KitchenFloor",
        "Furniture",
        "Wall",
    };

    public const int REWARD_FOR_ONE_TASK = 5;

    public static readonly Dictionary<string, string> TaskDescriptions = new Dictionary<string, string>()
    {
        { "FireworkTask", "game_txt_task01_title" },
        { "NotToMissTask", "game_txt_task02_title" },
        { "TakeMoneyTask", "game_txt_task03_title" },
        { "GiveOrderTask", "game_txt_task04_title" },
        { "GiveMenuTask", "game_txt_task05_title" },
        { "ServeClientsTask", "game_txt_task06_title" },
        { "EarnTask", "game_txt_task07_title" },
    };

    public static readonly Dictionary<string, string> TaskProgresses = new Dictionary<string, string>()
    {
        { "FireworkTask", "game_txt_task01_progress" },
        { "NotToMissTask", "game_txt_task02_progress" },
        { "TakeMoneyTask", "game_txt_task03_progress" },
        { "GiveOrderTask", "game_txt_task04_progress" },
        { "GiveMenuTask", "game_txt_task05_progress" },
        { "ServeClientsTask", "game_txt_task06_progress" },
        { "EarnTask", "game_txt_task07_progress" },
    };


    /// <summary>
    /// Adds one unit of customer wait time for each decor upgrade above level 1 in the world's
    /// final upgrades. For example, with Table1 at 2, Wall at 3 and the rest at 1 or missing, the
    /// result is 2.
    /// </summary>
    public static int GetTimeWaitForCustomers(int world)
    {
        int addTime = 0;

        Dictionary<string, int> upgrades = GlobalSingletonBehaviour<UserData>.I.GetFinalUpgrades(world);

        foreach (string decorUpgrade in DecorUpgrades)
        {
            if (upgrades.ContainsKey(decorUpgrade) && upgrades[decorUpgrade] > 1)
            {
                addTime++;
            }
        }

        return addTime;
    }

    public static string GetTaskDescription(string key)
    {
        // An unknown task key throws KeyNotFoundException from the dictionary indexer instead of
        // returning text.
        return LocalizationManager.GetLocalizedString(GameConst.TaskDescriptions[key]);
    }

    public static string GetTaskProgress(string key)
    {
        return LocalizationManager.GetLocalizedString(GameConst.TaskProgresses[key]);
    }
}
