/*
 * Debug hotkeys that work only while ProjectSettings.isCheatEnabled is set. CheatCommands maps a
 * key to the scenes it works in and, for each scene, the name of a method here, which Update
 * invokes when the key is pressed in a listed scene. L and A are checked in every scene. Several
 * cheats mark levels as passed by saving LevelDump records through UserData and posting
 * AchievmentHandler notifications with AchievmentInfo, the same path AchievementManager listens
 * on.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheatManager : GlobalSingletonBehaviour<CheatManager>
{

    /// <summary>
    /// A key fires only in the scenes listed under it, and each scene names the method to run.
    /// Alpha1 calls AddMoneyShop in shop scenes and AddMoneyGame in world scenes.
    /// </summary>
    private readonly Dictionary<KeyCode, Dictionary<int, string>> CheatCommands =
        new Dictionary<KeyCode, Dictionary<int, string>>()
    {
        {
            KeyCode.R, new Dictionary<int, string>()
            {
                { TransitionManager.ID_SCENE_WORLD_01, "ReloadLevel" },
                { TransitionManager.ID_SCENE_WORLD_02, "ReloadLevel" },
                { TransitionManager.ID_SCENE_WORLD_03, "ReloadLevel" },
            }
        },
        {
            KeyCode.G, new Dictionary<int, string>()
            {
                { TransitionManager.ID_SCENE_WORLD_01, "ScoresToGoal" },
                { TransitionManager.ID_SCENE_WORLD_02, "ScoresToGoal" },
                { TransitionManager.ID_SCENE_WORLD_03, "ScoresToGoal" },
            }
        },
        {
            KeyCode.E, new Dictionary<int, string>()
            {
                { TransitionManager.ID_SCENE_WORLD_01, "ScoresToExpert" },
                { TransitionManager.ID_SCENE_WORLD_02, "ScoresToExpert" },
                { TransitionManager.ID_SCENE_WORLD_03, "ScoresToExpert" },
            }
        },
        {
            KeyCode.S, new Dictionary<int, string>()
            {
                { TransitionManager.ID_SCENE_WORLD_01, "SetEnergyToMax" },
                { TransitionManager.ID_SCENE_WORLD_02, "SetEnergyToMax" },
                { TransitionManager.ID_SCENE_WORLD_03, "SetEnergyToMax" },
            }
        },
        {
            KeyCode.N, new Dictionary<int, string>()
            {
                { TransitionManager.ID_SCENE_WORLD_01, "NextLevel" },
                { TransitionManager.ID_SCENE_WORLD_02, "NextLevel" },
                { TransitionManager.ID_SCENE_WORLD_03, "NextLevel" },
            }
        },
        {
            KeyCode.B, new Dictionary<int, string>()
            {
                { TransitionManager.ID_SCENE_WORLD_01, "BackLevel" },
                { TransitionManager.ID_SCENE_WORLD_02, "BackLevel" },
                { TransitionManager.ID_SCENE_WORLD_03, "BackLevel" },
            }
        },
        {
            KeyCode.Alpha1, new Dictionary<int, string>()
            {
                { TransitionManager.ID_SCENE_WORLD_01, "AddMoneyGame" },
                { TransitionManager.ID_SCENE_WORLD_02, "AddMoneyGame" },
                { TransitionManager.ID_SCENE_WORLD_03, "AddMoneyGame" },
                { TransitionManager.ID_SCENE_SHOP_01, "AddMoneyShop" },
                { TransitionManager.ID_SCENE_SHOP_02, "AddMoneyShop" },
                { TransitionManager.ID_SCENE_SHOP_03, "AddMoneyShop" },
            }
        },
        {
            KeyCode.O, new Dictionary<int, string>()
            {
                { TransitionManager.ID_SCENE_MAP, "OpenLevels" },
            }
        },
        {
            KeyCode.Z, new Dictionary<int, string>()
            {
                { TransitionManager.ID_SCENE_MAP, "OpenOneLevel" },
            }
        },
        {
            KeyCode.P, new Dictionary<int, string>()
            {
                { TransitionManager.ID_SCENE_MAP, "RemoveUpdates" },
            }
        },
        {
            KeyCode.D, new Dictionary<int, string>()
            {
                { TransitionManager.ID_SCENE_MAP, "DebugSave" },
            }
        }
    };
    /// <summary>
    /// Cycled by the L key, starting again from the first after the last.
    /// </summary>
    private string[] languages = new string[] { "en", "ru", "de", "fr" };
    /// <summary>
    /// Starts at 0, yet the first L press moves to index 1 before loading.
    /// </summary>
    private int languageIndex;

    private void Update()
    {
        if (!GlobalSingletonBehaviour<ProjectSettings>.I.isCheatEnabled)
            return;
        // GetKeyDown is true only on the frame a key goes down, so holding a key runs its cheat
        // once. Several keys pressed on one frame each run.
        foreach (KeyCode key in CheatCommands.Keys)
            if (Input.GetKeyDown(key))
            {
                if (CheatCommands[key].ContainsKey(GlobalSingletonBehaviour<TransitionManager>.I.GetIDCurrentScene()))
                {
                    var methodName = CheatCommands[key][GlobalSingletonBehaviour<TransitionManager>.I.GetIDCurrentScene()];
                    // SendMessage calls the method by name on this GameObject's components,
                    // private ones included, so the strings above must match the method names
                    // exactly.
                    SendMessage(methodName);
                }

            }

        if (Input.GetKeyDown(KeyCode.L))
        {
            // Wraps to 0 after the last entry: with four languages, presses go 1, 2, 3, 0.
            languageIndex++;
            if (languageIndex >= languages.Length)
                languageIndex = 0;
            LocalizationManager.Instance.LoadLocalization(languages[languageIndex]);
        }


        if (Input.GetKeyDown(KeyCode.A))
        {
            Application.CaptureScreenshot("screen.png");
        }

    }


    /// <summary>
    /// Logs the saved scores of levels 1 through 20 and their total. Levels without a dump are
    /// skipped and add nothing.
    /// </summary>
    private void DebugSave()
    {
        var total = 0;
        var from = 1;
        var count = 20;
        for (int l = from; l <= count; l++)
        {
            var dump = GlobalSingletonBehaviour<UserData>.I.GetLevelDump(l, true);
            if (dump != null)
            {
                total += dump.Scores;
                Debug.Log(string.Format("Level dump scores, ID {0} = {1}", dump.Number, dump.Scores));
            }
        }
        Debug.Log(string.Format("Sum scores: {0}", total));
    }

    /// <summary>
    /// Reloads the level LevelLoopManager is running, by its number.
    /// </summary>
    private void ReloadLevel()
    {
        GlobalSingletonBehaviour<TransitionManager>.I.LoadLevel(LocalSingletonBehaviour<LevelLoopManager>.I.Level.Number, true, true, true);
    }

    /// <summary>
    /// Sets earnings straight to the level's Goal. ScoresToExpert below uses Expert instead.
    /// </summary>
    private void ScoresToGoal()
    {
        LocalSingletonBehaviour<LevelLoopManager>.I.EarnedMoney
            = LocalSingletonBehaviour<LevelLoopManager>.I.Level.Goal;
    }

    private void ScoresToExpert()
    {
        LocalSingletonBehaviour<LevelLoopManager>.I.EarnedMoney
            = LocalSingletonBehaviour<LevelLoopManager>.I.Level.Expert;
    }

    private void SetEnergyToMax()
    {
        // Posted without data; whatever listens for FillFireworksFull does the filling.
        NotificationCenter.DefaultCenter().PostNotification(this, "FillFireworksFull");
    }

    /// <summary>
    /// Marks the current level as passed, then loads the next number. The order is: world-end
    /// achievement, task map, passlevels and passtasks notifications, save, load.
    /// </summary>
    private void NextLevel()
    {

        var level = LocalSingletonBehaviour<LevelLoopManager>.I.Level;

        // Only the last level of a world posts its passworld achievement. The value 1, 2 or 3 is
        // the distinct entry a Single achievement counts, so each world counts once.
        switch (level.Number)
        {
            case TransitionManager.WORLD1_END_LEVEL_NUM:
                NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler",
                new AchievmentInfo("passworld1", 1, true));
                break;
            case TransitionManager.WORLD2_END_LEVEL_NUM:
                NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler",
                new AchievmentInfo("passworld2", 2, true));
                break;
            case TransitionManager.WORLD3_END_LEVEL_NUM:
                NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler",
                new AchievmentInfo("passworld3", 3, true));
                break;

        }

        var dump = GlobalSingletonBehaviour<UserData>.I.GetLevelDump(level.Number, true);
        var scores = 0;
        if (dump != null)
            scores = dump.Scores;
        var dictionary = new Dictionary<string, bool>();
        // Every task is marked done. Task names must be distinct within a level, since
        // Dictionary.Add throws on a repeated key.
        foreach (var task in level.Tasks)
        {
            dictionary.Add(task.Name, true);
                }

        // The level number is the distinct value, so a Single achievement counts each level once
        // however often it is passed.
        NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler",
            new AchievmentInfo("passlevels", level.Number, true));
        NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler",
                    new AchievmentInfo("passtasks", level.Number, true));



        // Keeps the higher of Expert and the saved score: Expert 300 with a saved 450 saves 450,
        // and a missing dump counts as 0.
        LevelDump levelDump = new LevelDump(level.Number, Mathf.Max(level.Expert,scores), dictionary);
        GlobalSingletonBehaviour<UserData>.I.SaveLevelDump(levelDump);

        GlobalSingletonBehaviour<TransitionManager>.I.LoadLevel(
            LocalSingletonBehaviour<LevelLoopManager>.I.Level.Number + 1, true, true, true);
    }

    private void BackLevel()
    {
        GlobalSingletonBehaviour<TransitionManager>.I.LoadLevel(
                LocalSingletonBehaviour<LevelLoopManager>.I.Level.Number - 1, true, true, true);
    }

    /// <summary>
    /// Adds 10000 to CheatMoney; the shop variant also adds 30 piasters.
    /// </summary>
    private void AddMoneyGame()
    {
        GlobalSingletonBehaviour<UserData>.I.CheatMoney += 10000;
    }

    private void AddMoneyShop()
    {
        GlobalSingletonBehaviour<UserData>.I.CheatMoney += 10000;
        GlobalSingletonBehaviour<UserData>.I.AddPiasters(30);
    }

    /// <summary>
    /// Marks every level from 1 through CountLevels as passed at its Expert score with all tasks
    /// done. It then posts all three passworld achievements and returns to the map.
    /// </summary>
    private void OpenLevels()
    {
        var count = GlobalSingletonBehaviour<LevelData>.I.CountLevels;
        Level level = null;
        LevelDump dump = null;
        var dictionary = new Dictionary<string, bool>();
        for (int i = 0; i < count; i++)
        {
            // One dictionary is reused for every level, so it is emptied before each level's tasks
            // are added.
            dictionary.Clear();
            level = GlobalSingletonBehaviour<LevelData>.I.GetLevel(i + 1);
            NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler",
                new AchievmentInfo("passlevels", level.Number, true));
            NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler",
                new AchievmentInfo("passtasks", level.Number, true));
            foreach (var task in level.Tasks)
            {
                dictionary.Add(task.Name, true);
            }
            // Unlike NextLevel, an existing higher score is not kept: each level is saved at
            // Expert.
            dump = new LevelDump(i + 1, level.Expert, dictionary);
            GlobalSingletonBehaviour<UserData>.I.SaveLevelDump(dump);
        }
        NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler",
            new AchievmentInfo("passworld1",1,true));
        NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler",
            new AchievmentInfo("passworld2",2,true));
        NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler",
            new AchievmentInfo("passworld3",3,true));

        GlobalSingletonBehaviour<TransitionManager>.I.LoadMap();
    }

    /// <summary>
    /// Passes only the first level that has no dump or a saved score below Goal, then stops. If
    /// levels 1 to 3 are saved at or above Goal and level 4 is unsaved, only level 4 is saved at
    /// Expert. If every level has reached Goal, nothing is saved and the map still loads.
    /// </summary>
    private void OpenOneLevel()
    {
        var count = GlobalSingletonBehaviour<LevelData>.I.CountLevels;
        Level level = null;
        LevelDump dump = null;
        LevelDump savedDump = null;
        var dictionary = new Dictionary<string, bool>();
        for (int i = 0; i < count; i++)
        {
            level = GlobalSingletonBehaviour<LevelData>.I.GetLevel(i + 1);
            savedDump = GlobalSingletonBehaviour<UserData>.I.GetLevelDump(i + 1, true);
            if (savedDump!=null && savedDump.Scores >= level.Goal)
                continue;

            switch (level.Number)
            {
                case TransitionManager.WORLD1_END_LEVEL_NUM:
                    NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler",
                    new AchievmentInfo("passworld1", 1, true));
                    break;
                case TransitionManager.WORLD2_END_LEVEL_NUM:
                    NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler",
                    new AchievmentInfo("passworld2", 2, true));
                    break;
                case TransitionManager.WORLD3_END_LEVEL_NUM:
                    NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler",
                    new AchievmentInfo("passworld3", 3, true));
                    break;

            }

            NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler",
                new AchievmentInfo("passlevels", level.Number, true));
            NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler",
                new AchievmentInfo("passtasks", level.Number, true));
            foreach (var task in level.Tasks)
            {
                dictionary.Add(task.Name, true);
            }
            dump = new LevelDump(i + 1, level.Expert, dictionary);
            GlobalSingletonBehaviour<UserData>.I.SaveLevelDump(dump);
            // Stops after one level, so the dictionary is filled only once and never needs
            // clearing.
            break;
        }
        GlobalSingletonBehaviour<TransitionManager>.I.LoadMap();
    }

    /// <summary>
    /// For each of ids 1, 2 and 3, saves an empty upgrade dictionary and clears transactions.
    /// </summary>
    private void RemoveUpdates()
    {
        GlobalSingletonBehaviour<UserData>.I.SaveUpgradesHard(1, new Dictionary<string, int>());
        GlobalSingletonBehaviour<UserData>.I.SaveUpgradesHard(2, new Dictionary<string, int>());
        GlobalSingletonBehaviour<UserData>.I.SaveUpgradesHard(3, new Dictionary<string, int>());
        GlobalSingletonBehaviour<UserData>.I.ClearTransactions(1);
        GlobalSingletonBehaviour<UserData>.I.ClearTransactions(2);
        GlobalSingletonBehaviour<UserData>.I.ClearTransactions(3);
    }
}
