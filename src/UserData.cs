/*
 * Stores per-profile and global game state through the ProfilesManager singleton and raises change
 * events for listeners. Start-up is a coroutine that waits for the manager, loads everything,
 * announces the profile and then sets Inited. Most methods read or write the current profile
 * through GetCurrentProfile(false), so a profile should be selected first. Values are stored under
 * string keys, either as JSON (upgrades, transactions, level dumps, achievements) or as plain
 * numbers and flags, and each write is followed by SaveCurrentProfile or SaveSettings. A world's
 * money is derived: scores earned from level dumps, minus upgrade costs from transactions, plus
 * CheatMoney.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UserData : GlobalSingletonBehaviour<UserData>
{
    #region FIELDS

    /// <summary>
    /// Upper bound for the level numbers that GetAllLevelDumps scans, 1 through 60.
    /// </summary>
    public const int COUNT_LEVELS = 60;

    /// <summary>
    /// Kept in memory only and never written to a profile; GetMoney adds it to the money of every
    /// world.
    /// </summary>
    private int cheatMoney;

    /// <summary>
    /// Becomes true only at the end of InitUserData, after ProfilesManager has finished loading.
    /// </summary>
    public bool Inited;

    /// <summary>
    /// Key - level number. Value - dump of level
    /// </summary>
    private Dictionary<int, LevelDump> cachedDumps = new Dictionary<int, LevelDump>();

    #endregion

    #region EVENTS

    /// <summary>
    /// Each event starts with an empty handler, so it can be invoked without a null check when
    /// nobody has subscribed.
    /// </summary>
    public event Action OnProfileChanged = () => { };
    public event Action<int> OnPiastersChanged = (a) => { };
    public event Action OnMoneyChanged = () => { };
    public event Action<string> OnArtifactBought = (a) => { };

    public event Action<float> OnVolumeSoundsChanged = (a) => { };
    public event Action<float> OnVolumeMusicChanged = (a) => { };
    public event Action<bool> OnFullscreenChanged = (a) => { };
    public event Action<bool> OnMuteAudioChanged = (a) => { };
    public event Action<bool> OnOffTipsChanged = (a) => { };

    #endregion
    
    #region PROPERTIES

    public int CheatMoney
    {
        get
        {
            return cheatMoney;
        }
        set
        {
            cheatMoney = value;
            // Fires on every set, even when the value is unchanged, because GetMoney includes this
            // amount.
            OnMoneyChanged();
        }
    }

    public string CurrentProfileName
    {
        get
        {
            return Jin.Profiles.ProfilesManager.Instance.CurrentProfileName;
        }
    }

    public Jin.Profiles.Profile CurrentProfile
    {
        get
        {
            return Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false);
        }
        set
        {
            // Switches by the given profile's Name, then saves all profiles and notifies
            // listeners; value must not be null.
            Jin.Profiles.ProfilesManager.Instance.SetCurrentProfile(value.Name, false);
            Jin.Profiles.ProfilesManager.Instance.SaveAll();
            OnProfileChanged();
        }
    }

    public List<Jin.Profiles.Profile> Profiles
    {
        get
        {
            return Jin.Profiles.ProfilesManager.Instance.GetProfiles();
        }
    }

    #endregion

    #region METHODS

    public override void DoAwake()
    {
        // Unity stops the coroutine if this object is disabled or destroyed, and Inited would then
        // stay false.
        StartCoroutine(InitUserData());
    }

    #region PROFILES

    private IEnumerator WaitForInit()
    {
        // Checks once per frame until the manager reports it is initialized.
        while (!Jin.Profiles.ProfilesManager.Instance.IsInitialized)
        {
            yield return null;
        }
    }

    private IEnumerator InitUserData()
    {
        // Yielding the nested IEnumerator runs WaitForInit to completion before LoadAll is called.
        yield return WaitForInit();
        Jin.Profiles.ProfilesManager.Instance.LoadAll();
        OnProfileChanged();
        Inited = true;
        Debug.Log("UserData inited");
    }

    /// <summary>
    /// Add new profile and set current profile to new.
    /// </summary>
    /// <param name="name"></param>
    /// <returns>Exist profile with that name or not</returns>
    public CreateProfileErrorCodes AddAndSetProfile(string name)
    {
        // A profile is created only when no profile with this name exists; a duplicate name
        // returns ProfileExist and leaves the existing data untouched.
        if (Jin.Profiles.ProfilesManager.Instance.GetProfile(name) == null)
        {
            Debug.Log(string.Format("Profile with name {0} was created: {1}",
                            name, Jin.Profiles.ProfilesManager.Instance.CreateProfile(name)));

            // The new profile must be current before the achievement loop, because SaveAchievment
            // writes into the current profile.
            Jin.Profiles.ProfilesManager.Instance.SetCurrentProfile(name, false);
            // A new profile gets each achievement's record (its targets and single) from the data file.
            var records = Newtonsoft.Json.Linq.JObject.Parse(System.IO.File.ReadAllText(Application.streamingAssetsPath + "/Configs/Achievments.json"));
            foreach (var entry in records.Properties())
            {
                // Each number in the entry's "targets" array becomes a target with Done false and
                // a 1-based index; for example, [5, 10] gives indexes 1 and 2. Progress starts
                // empty.
                var targets = entry.Value["targets"].Select((t, i) => new AchievmentTarget(entry.Name, (int)t, false, i + 1)).ToList();
                SaveAchievment(new Achievment(entry.Name, targets, new List<int>(), (bool)entry.Value["single"]));
            }

            Debug.Log(string.Format("Current profile is {0}",
                Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).Name));

            // SaveAll persists both the new profile and the choice of current profile.
            Jin.Profiles.ProfilesManager.Instance.SaveAll();

            OnProfileChanged();

            return CreateProfileErrorCodes.Ok;
        }
        Debug.Log(string.Format("Profile Name Exist"));
        return CreateProfileErrorCodes.ProfileExist;
    }

    /// <summary>
    /// Set current profile
    /// </summary>
    /// <param name="name"></param>
    public bool SetProfile(string name)
    {
        if (Jin.Profiles.ProfilesManager.Instance.GetProfile(name) != null)
        {
            Jin.Profiles.ProfilesManager.Instance.SetCurrentProfile(name, false);

            Debug.Log(string.Format("Current profile is {0}",
                Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).Name));

            Jin.Profiles.ProfilesManager.Instance.SaveAll();

            OnProfileChanged();
            return true;
        }
        Debug.Log(string.Format("Profiles is not found"));
        return false;
    }

    /// <summary>
    /// Remove specific profile
    /// </summary>
    /// <param name="name"></param>
    public bool RemoveProfile(string name)
    {
        // Saves and raises OnProfileChanged even when DeleteProfile returns false.
        bool result = Jin.Profiles.ProfilesManager.Instance.DeleteProfile(name);
        Jin.Profiles.ProfilesManager.Instance.SaveAll();

        OnProfileChanged();

        return result;
    }

    /// <summary>
    /// Remove all profiles.
    /// </summary>
    public void RemoveAllProfiles()
    {
        // Deletes names from the end of AvailableProfileNames until the list is empty; the loop
        // ends only if each DeleteProfile call removes that name from the list.
        while (Jin.Profiles.ProfilesManager.Instance.AvailableProfileNames.Count > 0)
        {
            Jin.Profiles.ProfilesManager.Instance.DeleteProfile(Jin.Profiles.ProfilesManager.Instance.AvailableProfileNames.Last());
        }
        Jin.Profiles.ProfilesManager.Instance.SaveAll();

        OnProfileChanged();
    }

    private void DebugProfiles()
    {
        if (Jin.Profiles.ProfilesManager.Instance.GetProfiles().Count.Equals(0))
        {
            Debug.Log("No profiles");
        }
        Debug.Log(string.Format("Current profile: {0}",
            Jin.Profiles.ProfilesManager.Instance.CurrentProfileName));
        foreach (Jin.Profiles.Profile profile in Jin.Profiles.ProfilesManager.Instance.GetProfiles())
        {
            Debug.Log(string.Format("Profile with name {0}", profile.Name));
        }
    }

    #endregion

    #region UPGRADES

    public Dictionary<string, int> GetUpgrades(int world)
    {
        // Upgrades are stored per world under a key with the world number padded to two digits, so
        // world 3 reads "Upgrades03". Missing or empty data gives an empty dictionary.
        string INFORMATION = Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).GetValue<string>(string.Format("Upgrades{0:00}", world));

        if (string.IsNullOrEmpty(INFORMATION))
        {
            return new Dictionary<string, int>();
        }
        return JsonConvert.DeserializeObject<Dictionary<string, int>>(INFORMATION);
    }

    public void SaveUpgrades(int world, Dictionary<string, int> upgrades)
    {
        string INFORMATION = Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).GetValue<string>(string.Format("Upgrades{0:00}", world));
        Dictionary<string, int> BEFORE_UPGRADES = null;
        if (string.IsNullOrEmpty(INFORMATION))
        {
            BEFORE_UPGRADES = new Dictionary<string, int>();
        }
        else
        {
            BEFORE_UPGRADES = JsonConvert.DeserializeObject<Dictionary<string, int>>(INFORMATION);
        }
        // Keeps the higher level for each key, so a saved {speed:2} merged with an incoming
        // {speed:1, size:1} becomes {speed:2, size:1}; a lower value never replaces a stored one.
        foreach (string KEY in upgrades.Keys)
        {
            if (BEFORE_UPGRADES.ContainsKey(KEY))
            {
                if (upgrades[KEY] > BEFORE_UPGRADES[KEY])
                {
                    BEFORE_UPGRADES[KEY] = upgrades[KEY];
                }
            }
            else
            {
                BEFORE_UPGRADES.Add(KEY, upgrades[KEY]);
            }
        }
        Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).SetValue(String.Format("Upgrades{0:00}", world), JsonConvert.SerializeObject(BEFORE_UPGRADES));

        Jin.Profiles.ProfilesManager.Instance.SaveCurrentProfile();
    }

    public void SaveUpgrade(int world, string key, int value)
    {
        string INFORMATION = Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).GetValue<string>(string.Format("Upgrades{0:00}", world));
        Dictionary<string, int> BEFORE_UPGRADES = null;
        if (string.IsNullOrEmpty(INFORMATION))
        {
            BEFORE_UPGRADES = new Dictionary<string, int>();
        }
        else
        {
            BEFORE_UPGRADES = JsonConvert.DeserializeObject<Dictionary<string, int>>(INFORMATION);
        }
        // Single-key form of the same max-merge: a value that does not beat the stored one is
        // dropped, but the profile is still saved.
        if (BEFORE_UPGRADES.ContainsKey(key))
        {
            if (value > BEFORE_UPGRADES[key])
            {
                BEFORE_UPGRADES[key] = value;
            }
        }
        else
        {
            BEFORE_UPGRADES.Add(key, value);
        }
        Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).SetValue(String.Format("Upgrades{0:00}", world), JsonConvert.SerializeObject(BEFORE_UPGRADES));

        Jin.Profiles.ProfilesManager.Instance.SaveCurrentProfile();
    }

    public void SaveUpgradesHard(int world, Dictionary<string, int> upgrades)
    {
        // Replaces the stored dictionary outright, which is the only path shown here that can
        // lower or remove upgrade levels.
        Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).SetValue(String.Format("Upgrades{0:00}", world), JsonConvert.SerializeObject(upgrades));

        Jin.Profiles.ProfilesManager.Instance.SaveCurrentProfile();
    }

    public Dictionary<string, int> GetFinalUpgrades(int world)
    {
        var UPGRADES = GetUpgrades(world);
        // World w covers levels 20(w-1)+1 to 20w; for example, world 2 covers 21 to 40.
        int FIRST_LEVEL_NUMBER = 20 * (world - 1) + 1;
        int LAST_LEVEL_NUMBER = 20 * (world);
        for (int i = FIRST_LEVEL_NUMBER; i <= LAST_LEVEL_NUMBER; ++i)
        {
            Level LEVEL = LevelData.I.GetLevel(i);
            if (LEVEL != null)
            {
                Level PREV_LEVEL = LevelData.I.GetLevel(i - 1);
                // A level's upgrades are added when the dump for LEVEL.Number - 1 scored at least
                // the Goal of level i - 1. The first level of the world is added even without
                // that. Scanning stops at the first level that fails, so every later level in the
                // world adds nothing, while a level that GetLevel returns null for is skipped
                // without stopping.
                LevelDump DUMP = GetLevelDump(LEVEL.Number - 1);
                if (PREV_LEVEL != null && DUMP != null && DUMP.Scores >= PREV_LEVEL.Goal)
                {
                    UPGRADES = MergeUpgrades(UPGRADES, LEVEL.DictionaryUpgrades);
                }
                else if (i == FIRST_LEVEL_NUMBER)
                {
                    UPGRADES = MergeUpgrades(UPGRADES, LEVEL.DictionaryUpgrades);
                }
                else
                {
                    break;
                }
            }            
        }
        return UPGRADES;
    }

    public Dictionary<string, int> GetFinalUpgradesForShop(int world)
    {
        var UPGRADES = GetUpgrades(world);
        int FIRST_LEVEL_NUMBER = 20 * (world - 1) + 1;
        int LAST_LEVEL_NUMBER = 20 * (world);
        for (int i = FIRST_LEVEL_NUMBER; i <= LAST_LEVEL_NUMBER; ++i)
        {
            Level LEVEL = LevelData.I.GetLevel(i);
            if (LEVEL != null)
            {
                Level PREV_LEVEL = LevelData.I.GetLevel(i - 1);
                // Unlike GetFinalUpgrades, this reads the dump of level i itself and has no break,
                // so each level in the range is tested on its own and a failure does not exclude
                // the levels after it.
                LevelDump DUMP = GetLevelDump(i);
                if (PREV_LEVEL != null && DUMP != null && DUMP.Scores >= PREV_LEVEL.Goal)
                {
                    UPGRADES = MergeUpgrades(UPGRADES, LEVEL.DictionaryUpgrades);
                }
                else if (i == FIRST_LEVEL_NUMBER)
                {
                    UPGRADES = MergeUpgrades(UPGRADES, LEVEL.DictionaryUpgrades);
                }
            }
        }
        return UPGRADES;
    }

    /// <summary>
    /// A null input counts as empty, and the result is a new dictionary, so neither input is
    /// modified. Each key takes the larger value; for example, {a:1} and {a:3, b:2} give {a:3,
    /// b:2}.
    /// </summary>
    private Dictionary<string, int> MergeUpgrades(Dictionary<string, int> upgrades1, Dictionary<string, int> upgrades2)
    {
        if (upgrades1 == null)
        {
            upgrades1 = new Dictionary<string, int>();
        }
        if (upgrades2 == null)
        {
            upgrades2 = new Dictionary<string, int>();
        }
        Dictionary<string, int> RESULT = new Dictionary<string, int>(upgrades1);
        foreach (string KEY in upgrades2.Keys)
        {
            if (RESULT.ContainsKey(KEY))
            {
                if (RESULT[KEY] < upgrades2[KEY])
                {
                    RESULT[KEY] = upgrades2[KEY];
                }
            }
            else
            {
                RESULT.Add(KEY, upgrades2[KEY]);
            }
        }
        return RESULT;
    }

    #endregion

    #region TRANSACTIONS

    /// <summary>
    /// return spent money 
    /// </summary>
    /// <param name="world"></param>
    /// <returns></returns>
    public int GetUpgradesTransactionsCost(int world)
    {
        // The stored value is a JSON array of upgrade names, and each name's cost comes from its
        // "CostUpgradeWorld{world}" property in ConfigManager. For example, two names costing 100
        // and 250 give 350.
        string INFORMATION = Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).GetValue<string>(string.Format("Transations{0:00}", world));
        //when not saved yet
        if (string.IsNullOrEmpty(INFORMATION))
        {
            return 0;
        }
        //saved
        int sum = 0;
        var names = JsonConvert.DeserializeObject<List<string>>(INFORMATION);
        foreach (string name in names)
        {
            sum += Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(name, String.Format("CostUpgradeWorld{0}", world)));
        }
        return sum;
    }

    public void SaveTransaction(string key, int world)
    {
        // Set only when a new name is appended; a duplicate name is logged as an error, the
        // unchanged list is saved again, and no event fires.
        bool MONEY_DECRESED = false;
        string INFORMATION = Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).GetValue<string>(string.Format("Transations{0:00}", world));
        List<string> transactions = null;
        //not saved yet
        if (string.IsNullOrEmpty(INFORMATION))
        {
            transactions = new List<string>() { key };
            MONEY_DECRESED = true;
        }
        //saved
        else
        {
            //convert
            transactions = JsonConvert.DeserializeObject<List<string>>(INFORMATION);
            //if exists
            if (transactions.Contains(key))
            {
                Debug.LogError(String.Format("Transaction with name {0} already exist!!!", key));
            }
            else
            {
                transactions.Add(key);
                MONEY_DECRESED = true;
            }
        }
        Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).SetValue(String.Format("Transations{0:00}", world), JsonConvert.SerializeObject(transactions));

        Jin.Profiles.ProfilesManager.Instance.SaveCurrentProfile();

        if (MONEY_DECRESED)
        {
            OnMoneyChanged();
        }
    }

    public void ClearTransactions(int world)
    {
        // Writes an empty JSON array instead of removing the key, so GetUpgradesTransactionsCost
        // then returns 0; no OnMoneyChanged is raised here.
        Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).SetValue(String.Format("Transations{0:00}", world), JsonConvert.SerializeObject(new List<string>()));

        Jin.Profiles.ProfilesManager.Instance.SaveCurrentProfile();
    }

    #endregion

    #region Achievments

    public void SaveAchievment(Achievment achievment)
    {
        // Each achievement is stored as JSON under "achievment_" plus its ShortName, with its
        // progress values, its targets' value and done flags, and its single flag; a new save
        // replaces the earlier one.
        WyrmTale.JSON ACHIEVMENT_JSON = new WyrmTale.JSON();
        ACHIEVMENT_JSON["shortName"] = achievment.ShortName;

        WyrmTale.JSON[] PROGRESS = new WyrmTale.JSON[achievment.Progress.Count];
        for (int i = 0; i < achievment.Progress.Count; ++i)
        {
            PROGRESS[i] = new WyrmTale.JSON();
            PROGRESS[i]["value"] = achievment.Progress[i];
        }
        ACHIEVMENT_JSON["progress"] = PROGRESS;

        WyrmTale.JSON[] TARGETS = new WyrmTale.JSON[achievment.Targets.Count];
        for (int i = 0; i < achievment.Targets.Count; ++i)
        {
            TARGETS[i] = new WyrmTale.JSON();
            TARGETS[i]["value"] = achievment.Targets[i].Value;
            TARGETS[i]["done"] = achievment.Targets[i].Done;
        }

        ACHIEVMENT_JSON["targets"] = TARGETS;
        ACHIEVMENT_JSON["single"] = achievment.Single;

        Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).SetValue(String.Format("achievment_{0}", achievment.ShortName), ACHIEVMENT_JSON.serialized);

        Jin.Profiles.ProfilesManager.Instance.SaveCurrentProfile();
    }

    public List<Achievment> GetAchievments(string[] achievmentsNames)
    {
        // One JSON object is reused for every name, and its serialized text is replaced at the
        // start of each iteration.
        WyrmTale.JSON JSON = new WyrmTale.JSON();
        List<Achievment> achievments = new List<Achievment>();
        int NUM_ACHIEVMENTS = achievmentsNames.Length;
        for (int g = 0; g < NUM_ACHIEVMENTS; ++g)
        {
            JSON.serialized = Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).GetValue<string>(string.Format("achievment_{0}", achievmentsNames[g]));
            List<AchievmentTarget> Targets = new List<AchievmentTarget>();
            List<int> PROGRESS = new List<int>();

            var TARGETS = JSON.ToArray<WyrmTale.JSON>("targets");
            var PROGRESS_JSON = JSON.ToArray<WyrmTale.JSON>("progress");
            for (int i = 0; i < TARGETS.Length; ++i)
            {                
                // Target indexes are rebuilt 1-based from the stored order, so the array order
                // decides the numbering.
                Targets.Add(new AchievmentTarget(JSON.ToString("shortName"), TARGETS[i].ToInt("value"), TARGETS[i].ToBoolean("done"), i + 1));
            }
            foreach (var p in PROGRESS_JSON)
            {
                int VALUE = p.ToInt("value");
                // Zero progress entries are dropped on load, so a stored [3, 0, 5] comes back as
                // [3, 5].
                if (VALUE != 0)
                {
                    PROGRESS.Add(VALUE);
                }
            }
            achievments.Add(new Achievment(JSON.ToString("shortName"), Targets, PROGRESS, JSON.ToBoolean("single")));
        }
        return achievments;
    }

    #endregion

    #region Get Some Vars

    public int GetEarnedScores(int world)
    {
        int MONEY = 0;
        int FIRST_LEVEL_NUMBER = 20 * (world - 1) + 1;
        int LAST_LEVEL_NUMBER = 20 * (world);
        for (int i = FIRST_LEVEL_NUMBER; i <= LAST_LEVEL_NUMBER; ++i)
        {
            // Uses GetLevelDump with forGame true, so when the current level is a world's first
            // level, the dump of the level just before it counts as 0 here. Any other missing dump
            // also adds nothing.
            LevelDump DUMP = GlobalSingletonBehaviour<UserData>.I.GetLevelDump(i);
            if (DUMP != null)
            {
                MONEY += DUMP.Scores;
            }
        }
        return MONEY;
    }

    public int GetMoney(int world)
    {
        int SPENT_MONEY = GetUpgradesTransactionsCost(world);
        int EARNED_MONEY = GetEarnedScores(world);
        // For example, earned 500, spent 350 and CheatMoney 0 give 150; the result can be
        // negative.
        return EARNED_MONEY - SPENT_MONEY + CheatMoney;
    }

    public bool GetTutorialTurnState()
    {
        // The tutorial state is stored as the same flag as the off-tips setting.
        return  GetOffTips();
    }

    public void SaveTutorialTurnState(bool value)
    {
        SaveOffTips(value);
    }

    public LevelDump GetLevelDump(int number, bool forGame = true)
    {
        if (forGame)
        {
            // With forGame true, the dump of the level just before the current level comes back as
            // null, without reading storage, when the current level is one of the three
            // WORLD*_FIRST_LEVEL_NUM values.
            if ((number + 1).Equals(TransitionManager.I.GetCurrentLevel()))
            {
                if (TransitionManager.I.GetCurrentLevel() == TransitionManager.WORLD1_FIRST_LEVEL_NUM)
                {
                    return null;
                }
                if (TransitionManager.I.GetCurrentLevel() == TransitionManager.WORLD2_FIRST_LEVEL_NUM)
                {
                    return null;
                }
                if (TransitionManager.I.GetCurrentLevel() == TransitionManager.WORLD3_FIRST_LEVEL_NUM)
                {
                    return null;
                }
            }
        }

        // Dumps are stored under "leveldump_" plus the unpadded level number.
        string INFORMATION = Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).GetValue<string>(string.Format("leveldump_{0}", number));
        if (!string.IsNullOrEmpty(INFORMATION))
        {           
            return JsonConvert.DeserializeObject<LevelDump>(INFORMATION);
        }
        return null;
    }

    public List<LevelDump> GetAllLevelDumps()
    {
        List<LevelDump> DUMPS = new List<LevelDump>();
        // Scans with forGame false and stops at the first missing dump, so a gap hides every later
        // level; dumps saved for 1, 2 and 4 return only 1 and 2.
        for (int i = 1; i < COUNT_LEVELS + 1; ++i)
        {
            DUMPS.Add(GetLevelDump(i, false));
            if (DUMPS[DUMPS.Count - 1] == null)
            {
                DUMPS.RemoveAt(DUMPS.Count - 1);                
                return DUMPS;
            }
        }
        return DUMPS;
    }

    public void SaveLevelDump(LevelDump dump)
    {
        // The event fires only for a first save or a higher score, yet the new dump is always
        // written, even when it replaces a higher-scoring one.
        bool DID_MONEY_CHANGE = false;
        
        string KEY = string.Format("leveldump_{0}", dump.Number);
        string INFORMATION = Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).GetValue<string>(KEY);
        if (string.IsNullOrEmpty(INFORMATION))
        {
            DID_MONEY_CHANGE = true;
        }
        else
        {
            LevelDump BEFORE_DUMP = JsonConvert.DeserializeObject<LevelDump>(INFORMATION);
            if (BEFORE_DUMP == null || BEFORE_DUMP.Scores < dump.Scores)
            {
                DID_MONEY_CHANGE = true;
            }
        }

        
        Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).SetValue(KEY, JsonConvert.SerializeObject(dump));

        Jin.Profiles.ProfilesManager.Instance.SaveCurrentProfile();

        if (DID_MONEY_CHANGE)
        {
            OnMoneyChanged();
        }
    }

    public bool GetTaskProgress(int numberLevel, string keyTask)
    {
        LevelDump dump = GetLevelDump(numberLevel);
        // Throws when the key is absent; the dump is read with forGame true.
        if (dump.ProgressTasks.ContainsKey(keyTask))
        {
            return dump.ProgressTasks[keyTask];
        }
        throw new Exception(String.Format("Task with this key '{0}' does not exist in this dump", keyTask));
    }

    #endregion

    #region Put Some Vars

    #region, SAVE DATA       

    #region Piasters

    public int GetPiasters()
    {
        // The total is the stored base "piasters" value plus the best rewards of minigames 1
        // through 5.
        return GetBasePiasters() + GetMinigameRewards();
    }

    public int GetBasePiasters()
    {
        return (int)Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).GetValue<int>("piasters");
    }


    public int GetMinigameRewards()
    {
        int sum = 0;
        int end = 5;
        for (int i = 1; i <= end; ++i)
        {
            sum += (int)Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).GetValue<int>("minigame_reward_" + i.ToString());
        }
        return sum;
    }

    public void SetMinigameReward(int number, int reward)
    {
        int before = (int)Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).GetValue<int>("minigame_reward_" + number.ToString());
        // Stores only a better reward, keeping each minigame's best, but always saves; this does
        // not raise OnPiastersChanged.
        if (reward > before)
        {
            Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).SetValue("minigame_reward_" + number.ToString(), reward);
        }
        Jin.Profiles.ProfilesManager.Instance.SaveCurrentProfile();
    }

    public void AddPiasters(int value)
    {
        // Only the base value is stored, while listeners receive the total that includes minigame
        // rewards. The lower clamp bound here is int.MinValue, so the base can go negative, unlike
        // in SetPiasters.
        value = Mathf.Clamp(GetBasePiasters() + value, int.MinValue, int.MaxValue);
        Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).SetValue("piasters", value);
        Jin.Profiles.ProfilesManager.Instance.SaveCurrentProfile();
        OnPiastersChanged(GetPiasters());
    }

    public void SubtractPiasters(int value)
    {
        value = Mathf.Clamp(GetBasePiasters() - value, int.MinValue, int.MaxValue);
        Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).SetValue("piasters", value);
        Jin.Profiles.ProfilesManager.Instance.SaveCurrentProfile();
        OnPiastersChanged(GetPiasters());
    }

    public void SetPiasters(int value)
    {
        // Negative input is clamped to 0, so -20 stores 0.
        value = Mathf.Clamp(value, 0, int.MaxValue);
        Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).SetValue("piasters", value);
        Jin.Profiles.ProfilesManager.Instance.SaveCurrentProfile();
        OnPiastersChanged(GetPiasters());
    }

    #endregion

    #region Artifacts

    public void SaveArtifact(string needKey, int value)
    {
        string KEY = String.Format("artifact_{0}", needKey);
        // The event fires for any value of 0 or more before the value is stored, so a listener
        // that calls GetArtifact still sees the old value.
        if (value > -1)
        {
            OnArtifactBought(needKey);
        }
        Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).SetValue(KEY, value);

        Jin.Profiles.ProfilesManager.Instance.SaveCurrentProfile();
    }

    public int GetArtifact(string needKey)
    {
        string KEY = String.Format("artifact_{0}", needKey);
        // An artifact that was never stored reads as -1.
        int RESULT = Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).GetValue<int>(KEY, -1);
        return RESULT;
    }

    #endregion

    #region Settings

    public void SaveVolumeSounds(float value)
    {
        // Settings are global rather than per profile. The event fires only on a change, but the
        // value is saved every time.
        if (!GetVolumeSounds().Equals(value))
        {
            OnVolumeSoundsChanged(value);
        }
        Jin.Profiles.ProfilesManager.Instance.Settings.SetValue("volumeSounds", value);

        Jin.Profiles.ProfilesManager.Instance.SaveSettings();
    }

    public void SaveVolumeMusic(float value)
    {
        if (!GetVolumeMusic().Equals(value))
        {
            OnVolumeMusicChanged(value);
        }
        Jin.Profiles.ProfilesManager.Instance.Settings.SetValue("volumeMusic", value);
 
        Jin.Profiles.ProfilesManager.Instance.SaveSettings();
    }

    public void SaveFullscreen(bool value)
    {
        if (!GetFullscreen().Equals(value))
        {
            OnFullscreenChanged(value);
        }
        // The stored key must match the one GetFullscreen reads, or the setting would not
        // round-trip.
        Jin.Profiles.ProfilesManager.Instance.Settings.SetValue("volumeFullscreen", value);

        Jin.Profiles.ProfilesManager.Instance.SaveSettings();
    }

    public void SaveMuteAudio(bool value)
    {
        if (!GetMuteAudio().Equals(value))
        {
            OnMuteAudioChanged(value);
        }        
        Jin.Profiles.ProfilesManager.Instance.Settings.SetValue("volumeMuteAudio", value);

        Jin.Profiles.ProfilesManager.Instance.SaveSettings();
    }

    public void SaveOffTips(bool value)
    {
        if (!GetOffTips().Equals(value))
        {
            OnOffTipsChanged(value);
        }
        // The value goes into the current profile when one exists and into global settings
        // otherwise; GetOffTips uses the same fallback, so each store keeps its own flag.
        if (Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false) == null)
        {
            Jin.Profiles.ProfilesManager.Instance.Settings.SetValue("volumeOffTips", value);
            Jin.Profiles.ProfilesManager.Instance.SaveSettings();
        }
        else
        {
            Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).SetValue("volumeOffTips", value);
            Jin.Profiles.ProfilesManager.Instance.SaveCurrentProfile();
        }
    }

    public float GetVolumeSounds()
    {
        // Reads as 1 until a volume has been saved.
        return Jin.Profiles.ProfilesManager.Instance.Settings.GetValue<float>("volumeSounds", 1f);
    }

    public float GetVolumeMusic()
    {
        return Jin.Profiles.ProfilesManager.Instance.Settings.GetValue<float>("volumeMusic", 1f);
    }

    public bool GetFullscreen()
    {
        return Jin.Profiles.ProfilesManager.Instance.Settings.GetValue<bool>("volumeFullscreen");
    }

    public bool GetMuteAudio()
    {
        return Jin.Profiles.ProfilesManager.Instance.Settings.GetValue<bool>("volumeMuteAudio");
    }

    public bool GetOffTips()
    {
        if (Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false) == null)
        {
            return Jin.Profiles.ProfilesManager.Instance.Settings.GetValue<bool>("volumeOffTips");
        }
        return Jin.Profiles.ProfilesManager.Instance.GetCurrentProfile(false).GetValue<bool>("volumeOffTips");
    }

    #endregion

    #endregion

    #endregion

    #endregion
}

public enum CreateProfileErrorCodes
{
    /// <summary>
    /// Returned by AddAndSetProfile after a successful create and switch.
    /// </summary>
    Ok = 0,
    ProfileExist
}
