/*
 * Each root class wraps one top-level list. Clients, upgrades and artifacts are keyed by a tag or
 * name and carry open-ended name/value properties, while an ingredient holds only its name and an
 * integer cost.
 */
using System.Collections.Generic;

// The shapes of StreamingAssets/Configs/*.json, read by ConfigManager.

/// <summary>
/// One {"name", "value"} entry of a config's properties.
/// </summary>
public class JConfigProperty
{
    public string name;
    /// <summary>
    /// Declared as object so one entry can hold any JSON value; whoever reads it has to convert it
    /// to the type it expects.
    /// </summary>
    public object value;
}

public class JClients
{
    public class JRootClients
    {
        public List<JClient> clients;
    }

    public class JClient
    {
        public string tag;
        public List<JConfigProperty> properties;
    }
}

public class JUpgrades
{
    public class JRootUpgrades
    {
        public List<JUpgrade> upgrades;
    }

    public class JUpgrade
    {
        public string tag;
        public List<JConfigProperty> properties;
    }
}

public class JIngredients
{
    public class JRootIngredients
    {
        public List<JIngredient> ingredients;
    }

    public class JIngredient
    {
        public string ingredient;
        public int cost;
    }
}

public class JArtifacts
{
    public class JRootArtifacts
    {
        public List<JArtifact> artifacts;
    }

    public class JArtifact
    {
        public string name;
        public List<JConfigProperty> properties;
    }
}
