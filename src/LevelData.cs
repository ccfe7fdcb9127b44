/*
 * Loads all levels from one JSON file under streaming assets on DoAwake and finds a level by its
 * Number field.
 */
using System.IO;
using UnityEngine;

using Newtonsoft.Json;

public class LevelData : GlobalSingletonBehaviour<LevelData>
{
    public const string LEVEL_PATH = "Levels/Levels.json";

    private LevelContainer levelContainer;
    private bool loaded;

    public int CountLevels
    {
        get
        {
            if (levelContainer != null && levelContainer.Levels != null)
            {
                return levelContainer.Levels.Length;
            }

            return 0;
        }
    }

    public override void DoAwake()
    {
        LoadLevels();
    }

    /// <summary>
    /// If the levels are not yet loaded, this loads them and retries. The retry takes the loaded
    /// branch, because LoadLevels either sets the flag or throws.
    /// </summary>
    public Level GetLevel(int number)
    {
        if (loaded)
        {
            return GetLevelFromContainer(number);
        }

        LoadLevels();
        return GetLevel(number);
    }

    private Level GetLevelFromContainer(int number)
    {
        foreach (Level level in levelContainer.Levels)
        {
            if (level.Number.Equals(number))
            {
                return level;
            }
        }

        // A number with no matching level gives null.
        return null;
    }

    public void LoadLevels()
    {
        string json = File.ReadAllText(Application.streamingAssetsPath + "/" + LEVEL_PATH);

        levelContainer = JsonConvert.DeserializeObject<LevelContainer>(json, JsonHelper.GetJsonSerializerSettings());

        loaded = true;
    }
}
