/*
 * Gives the starting level of each named upgrade: floors, wall and furniture start at 1, every
 * other listed upgrade starts at 0, and any unknown name also gives 0.
 */
using System.Collections.Generic;

public static class UpgradesData
{
    private static readonly Dictionary<string, int> DefaultUpgrades = new Dictionary<string, int>()
    {
        { "KitchenFloor", 1 },
        { "CakeOven1", 0 },
        { "CakeOven2", 0 },
        { "CakeOven3", 0 },
        { "CakeOven4", 0 },
        { "ClientFloor", 1 },
        { "Wall", 1 },
        { "Furniture", 1 },

        { "Table1", 0 },
        { "Table2", 0 },
        { "Table3", 0 },
        { "Table4", 0 },
        { "Table5", 0 },

        { "IceCreamTopping1", 0 },
        { "IceCreamTopping2", 0 },
        { "ShortcakeTopping1", 0 },
        { "ShortcakeTopping2", 0 },
        { "ShortcakeTopping3", 0 },
        { "ShortcakeTopping4", 0 },

        { "Firework", 0 },
        { "Biscuit", 0 },
        { "Soda", 0 },
        { "IceCream", 0 },
        { "Decor1", 0 },
        { "Decor2", 0 },
        { "Decor3", 0 },
        { "Decor4", 0 },
        { "CakeOvenTrays", 0 },
    };

    /// <summary>
    /// Because unknown keys return 0, a misspelled key looks the same as an upgrade that was never
    /// bought.
    /// </summary>
    public static int GetDefaultUpgradeValue(string key)
    {
        if (DefaultUpgrades.ContainsKey(key))
        {
            return DefaultUpgrades[key];
        }

        return 0;
    }
}
