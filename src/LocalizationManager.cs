using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Localised strings, read from StreamingAssets/Localization/{lang}.json (one flat {key: text}
/// object); English is loaded on first use. A key with no text comes back as the key itself.
/// </summary>
public class LocalizationManager
{
    private static LocalizationManager instance;

    private string language = "en";

    private Dictionary<string, string> strings = new Dictionary<string, string>();

    public static LocalizationManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LocalizationManager();
                instance.LoadLocalization(instance.language);
            }
            return instance;
        }
    }

    /// <summary>
    /// A language with no strings file is logged and the current strings stay.
    /// </summary>
    public void LoadLocalization(string lang)
    {
        string path = string.Format("{0}/Localization/{1}.json", Application.streamingAssetsPath, lang);
        if (!File.Exists(path))
        {
            Debug.LogError("Localization file not found: " + path);
            return;
        }
        strings = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
        language = lang;
    }

    public static string GetLocalizedString(string key)
    {
        string text;
        return Instance.strings.TryGetValue(key, out text) ? text : key;
    }

    /// <summary>
    /// The sprite of the current language, e.g. "logo" in English loads "Sprites/Localization/en/logo".
    /// </summary>
    public static Sprite GetSprite(string key)
    {
        return Resources.Load<Sprite>(string.Format("Sprites/Localization/{0}/{1}", Instance.language, key));
    }
}
