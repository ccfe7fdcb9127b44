/*
 * Feeds the upgrade shop. DoInit loads the current world's upgrade levels and initializes each
 * serialized plate with its stored level, or the default for its key. GetUpgrade answers from the
 * same values and falls back to the default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RENDATIA;

public class UpgradeShopManager : LocalSingletonBehaviour<UpgradeShopManager> {

	#region Fields
	[SerializeField]
	private BasePlateUpgrade[] plates;
	/// <summary>
	/// Empty until DoInit runs, so GetUpgrade returns defaults before then.
	/// </summary>
	private Dictionary<string, int> upgrades = new Dictionary<string, int>();
	public bool OpenedBuyPanel = false;
	public List<string> LocalTransactions = new List<string>();
	#endregion

	#region Methods
	public void DoInit(Level level) {
		if (level.Upgrades == null) { level.Upgrades = new List<Upgrade>(); }
		upgrades = GlobalSingletonBehaviour<UserData>.I.GetFinalUpgradesForShop(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld());
		foreach (var plate in plates) {
			InitPlate(plate.Key, GetUpgradeValue(upgrades, plate.Key, UpgradesData.GetDefaultUpgradeValue(plate.Key)));
		}
	}

	private void InitPlate(string key, int value) {
		// Stops at the first plate whose key matches. With no match, only a warning is logged.
		foreach (var plate in plates) {
			if (plate.Key.Equals(key)) {
				plate.Init(value);
				return;
			}
		}
		Debug.LogWarning(string.Format("NOT FOUNDED PLATE WITH KEY {0}", key));
	}

	private int GetUpgradeValue(Dictionary<string, int> upgrades, string key, int defaultValue = 0) {
		return upgrades.ContainsKey(key) ? upgrades[key] : defaultValue;
	}

	public int GetUpgrade(string key) {
		return GetUpgradeValue(upgrades, key, UpgradesData.GetDefaultUpgradeValue(key));
	}
	#endregion
}
