/*
 * Builds a level scene in a fixed order from a coroutine Start. It forces the fade in, takes a
 * JSON deep copy of the current level, and reads its save dump and world upgrades. It then waits
 * for each needed singleton in turn and initializes the GUI, queue, upgrades, tasks and
 * achievements before handing the level to LevelLoopManager. AllDone becomes true just before the
 * level starts, and the screen fades out 0.2 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class LevelStarterManager : LocalSingletonBehaviour<LevelStarterManager>
{
    public bool AllDone = false;

    private IEnumerator Start()
    {
        LocalSingletonBehaviour<FadeManager>.I.ForceFadeIn();

        // The round trip builds a new object graph, so LevelTasksManager trimming the task list
        // changes this copy and not the object LevelData returned.
        Level level = CloneLevel(GetLevel());
        LevelDump levelDump = GlobalSingletonBehaviour<UserData>.I.GetLevelDump(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentLevel(), true);
        Dictionary<string, int> upgrades = null;
        upgrades = GlobalSingletonBehaviour<UserData>.I.GetFinalUpgrades(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld());

        while (LocalSingletonBehaviour<LevelLoopManager>.I == null)
        {
            yield return null;
        }

        while (GlobalSingletonBehaviour<TransitionManager>.I == null)
        {
            yield return null;
        }

        while (GlobalSingletonBehaviour<ConfigManager>.I == null)
        {
            yield return null;
        }

        while (LocalSingletonBehaviour<LevelGUIManager>.I == null)
        {
            yield return null;
        }

        // The GUI is initialized first among the managers, before LevelTasksManager.StartManager
        // writes tasks to its StatusPanel.
        LocalSingletonBehaviour<LevelGUIManager>.I.DoInit(level);

        while (LocalSingletonBehaviour<QueueManager>.I == null)
        {
            yield return null;
        }

        LocalSingletonBehaviour<QueueManager>.I.DoInit();

        while (LocalSingletonBehaviour<UpgradesManager>.I == null)
        {
            yield return null;
        }

        // The saved world upgrades are combined with the level's own, taking the larger value for
        // shared keys.
        LocalSingletonBehaviour<UpgradesManager>.I.DoInit(MergreUpgrades(upgrades, level.DictionaryUpgrades));

        while (LocalSingletonBehaviour<LevelTasksManager>.I == null)
        {
            yield return null;
        }

        // Without a save dump, the tasks start with no saved progress.
        if (levelDump != null)
        {
            LocalSingletonBehaviour<LevelTasksManager>.I.StartManager(level.Tasks, levelDump.ProgressTasks);          
        }
        else
        {
            LocalSingletonBehaviour<LevelTasksManager>.I.StartManager(level.Tasks, null);
        }

        while (LocalSingletonBehaviour<AchievementManager>.I == null)
        {
            yield return null;
        }

        LocalSingletonBehaviour<AchievementManager>.I.DoInit();

        // Set after every manager above is initialized and before StartLevel runs.
        AllDone = true;

        StartLevel(level);

        yield return new WaitForSeconds(0.2f);
        yield return LocalSingletonBehaviour<FadeManager>.I.FadeOut(3);
    }


    /// <summary>
    /// Always returns a new dictionary and leaves both inputs unchanged. Keys in both inputs take
    /// the larger value, and keys in only one are copied. For example, level {speed: 1, tray: 2}
    /// and dump {speed: 3, oven: 1} give {speed: 3, tray: 2, oven: 1}. A null dump gives a copy of
    /// level, and a null level gives a copy of dump.
    /// </summary>
    private Dictionary<string, int> MergreUpgrades(Dictionary<string, int> dump, Dictionary<string, int> level)
    {
        if (dump == null && level == null)
        {
            return new Dictionary<string, int>();
        }

        Dictionary<string, int> returnDictionary = null;
        List<string> keys = new List<string>();
        if (level != null)
        {
            returnDictionary = new Dictionary<string, int>(level);
            keys = returnDictionary.Keys.ToList();
        }
        else
        {
            returnDictionary = new Dictionary<string, int>();
        }

        if (dump == null)
        {
            return returnDictionary;
        }

        // keys is an empty list when level is null, so this pass does nothing then.
        foreach (string key in keys)
        {
            if (dump.ContainsKey(key) && dump[key] > returnDictionary[key])
            {
                returnDictionary[key] = dump[key];
            }
        }

        foreach (string key in dump.Keys)
        {
            if (!returnDictionary.ContainsKey(key))
            {
                returnDictionary.Add(key, dump[key]);
            }
        }

        return returnDictionary;
    }

    public void StartLevel(Level level)
    {
        Debug.Log("LevelStarterManager:Level Started");
        LocalSingletonBehaviour<LevelLoopManager>.I.StartLevel(level);

    }

    private Level GetLevel()
    {
        return GlobalSingletonBehaviour<LevelData>.I.GetLevel(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentLevel());
    }

    private Level CloneLevel(Level level)
    {
        // Both steps use the same serializer settings, so deserialization reads back what
        // serialization wrote.
        string jsonString = JsonConvert.SerializeObject(level, JsonHelper.GetJsonSerializerSettings());
        return JsonConvert.DeserializeObject<Level>(jsonString, JsonHelper.GetJsonSerializerSettings());
    }
}
