/*
 * Loads four JSON config files once and answers lookups against them. Client, upgrade and artifact
 * lookups return property values as untyped objects, and ingredient lookups return costs. DoAwake
 * triggers the load, and each Load method reads one file from the Configs folder under streaming
 * assets and deserializes it with Json.NET.
 */
using UnityEngine;

using Newtonsoft.Json;
using System.IO;

public class ConfigManager : GlobalSingletonBehaviour<ConfigManager>
{
    public const string CLIENTS_CONFIG_PATH = "Clients.json";
    public const string UPGRADES_CONFIG_PATH = "Upgrades.json";
    public const string INGREDIENTS_CONFIG_PATH = "Ingredients.json";
    public const string ARTIFACTS_CONFIG_PATH = "Artifacts.json";

    JClients.JRootClients jClients;
    JUpgrades.JRootUpgrades jUpgrades;
    JIngredients.JRootIngredients jIngredients;
    JArtifacts.JRootArtifacts jArtifacts;

    private bool configsLoaded = false;

    public override void DoAwake()
    {
        LoadConfigs();
    }

    public void LoadConfigs()
    {
        if (configsLoaded)
        {
            return;
        }
        // Because the flag is set before any file is read, a file that throws is logged once and
        // never retried. Fields loaded before the failure keep their values, and every file after
        // it is skipped.
        configsLoaded = true;
        try
        {
            LoadClients();
            LoadUpgrades();
            LoadIngredients();
            LoadArtifacts();
            Debug.Log("Configs success loaded");
        }
        catch (System.Exception e)
        {
            Debug.LogError("Error load config - " + e.Message + " - " + e.StackTrace);
        }
    }

    void LoadClients()
    {
        // For example, the path is the streaming assets path followed by /Configs/Clients.json.
        string jsonC = File.ReadAllText(string.Format("{0}/Configs/{1}", Application.streamingAssetsPath, CLIENTS_CONFIG_PATH));

        jClients = JsonConvert.DeserializeObject<JClients.JRootClients>(jsonC);
    }

    void LoadUpgrades()
    {
        string jsonC = File.ReadAllText(string.Format("{0}/Configs/{1}", Application.streamingAssetsPath, UPGRADES_CONFIG_PATH));

        jUpgrades = JsonConvert.DeserializeObject<JUpgrades.JRootUpgrades>(jsonC);
    }

    void LoadIngredients()
    {
        string jsonC = File.ReadAllText(string.Format("{0}/Configs/{1}", Application.streamingAssetsPath, INGREDIENTS_CONFIG_PATH));

        jIngredients = JsonConvert.DeserializeObject<JIngredients.JRootIngredients>(jsonC);
    }

    void LoadArtifacts()
    {
        string jsonC = File.ReadAllText(string.Format("{0}/Configs/{1}", Application.streamingAssetsPath, ARTIFACTS_CONFIG_PATH));

        jArtifacts = JsonConvert.DeserializeObject<JArtifacts.JRootArtifacts>(jsonC);
    }

    public object GetClientPropertieValue(string clientName, string nameProp)
    {
        // Returns the property of the first client whose tag matches; casting the value to its
        // real type is left to the caller.
        foreach (JClients.JClient client in jClients.clients)
        {
            if (client.tag.Equals(clientName))
            {
                return client.properties.Find(x => x.name.Equals(nameProp)).value;
            }
        }
        Debug.LogError("Client config propertie not found, " + clientName + " - " + nameProp);
        return null;
    }

    public object GetUpgradePropertieValue(string upgradeName, string nameProp)
    {
        
        foreach (JUpgrades.JUpgrade upgarade in jUpgrades.upgrades)
        {
            if (upgarade.tag.Equals(upgradeName))
            {
                return upgarade.properties.Find(x => x.name.Equals(nameProp)).value;
            }
        }
        // Unlike the other lookups, a missing upgrade returns null without logging an error.
        return null;
    }
    public int GetIngredientCost(string ingredientName)
    {
        foreach (JIngredients.JIngredient i in jIngredients.ingredients)
        {
            if (i.ingredient.Equals(ingredientName))
            {
                return i.cost;
            }
        }
        Debug.LogError("Ingredient cost not found, " + ingredientName);
        // A missing ingredient logs an error and costs 0, so callers cannot tell it apart from a
        // free ingredient.
        return 0;
    }
    public object GetArtifactPropertieValue(string artifactName, string nameProp)
    {
        foreach (JArtifacts.JArtifact artifact in jArtifacts.artifacts)
        {
            if (artifact.name.Equals(artifactName))
            {
                return artifact.properties.Find(x => x.name.Equals(nameProp)).value;
            }
        }
        Debug.LogError("Artifact config propertie not found, " + artifactName + " - " + nameProp);
        return null;
    }

    /// <summary>
    /// With TypeNameHandling.Auto, Json.NET writes and reads type names only where the runtime type
    /// differs from the declared type, which lets polymorphic objects round-trip.
    /// </summary>
    public Newtonsoft.Json.JsonSerializerSettings GetSettings()
    {
        return new Newtonsoft.Json.JsonSerializerSettings
        {
            TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto
        };
    }
}
