/*
 * Applies stored upgrade levels to the scene. DoInit keeps the dictionary for later lookups and
 * resets every environment object and upgradeable object to its key's default. It then overwrites
 * those whose key has a stored value. Products reach their upgrade through a fixed map from
 * lowercase product keys to upgrade keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RENDATIA;

public class UpgradesManager : LocalSingletonBehaviour<UpgradesManager> {

	#region Properties
	public Dictionary<string, int> Upgrades { get; set; }
	#endregion
	
	#region Fields
	[SerializeField]
	private EnvironmentObject[] environmentObjects;
	[SerializeField]
	private BaseUpgradeableObject[] upgradeableObjects;
	private readonly Dictionary<string, string> productUpgrades = new Dictionary<string, string>{
		{ "biscuit", "Biscuit" },
		{ "soda", "Soda" },
		{ "icecream", "IceCream" },
		{ "decor1", "Decor1" },
		{ "decor2", "Decor2" },
		{ "decor3", "Decor3" },
		{ "decor4", "Decor4" }
	};
	#endregion
	
	#region Methods
	public void DoInit(Dictionary<string, int> upgrades) {
		Upgrades = upgrades;
		InitEnvironments(upgrades);
		InitUpgradeableObjects(upgrades);
	}
	
	private void InitEnvironments(Dictionary<string, int> upgrades) {
		// A null dictionary leaves every object as it was, but Upgrades is still set to null by
		// DoInit.
		if (upgrades == null) { return; }
		foreach (var environmentObject in environmentObjects) {
			environmentObject.ValueUpgrade = UpgradesData.GetDefaultUpgradeValue(environmentObject.Key);
		}
		// Stored keys that match no object are ignored, and only the first object with a matching
		// key is updated.
		foreach (var key in upgrades.Keys) {
			foreach (var environmentObject in environmentObjects) {
				if (environmentObject.Key.Equals(key)) {
					environmentObject.ValueUpgrade = upgrades[key];
					break;
				} 
			}
		}
	}

	private void InitUpgradeableObjects(Dictionary<string, int> upgrades) {
		if (upgrades == null) { return; }
		foreach (var upgradeableObject in upgradeableObjects) {
			upgradeableObject.UpdateValue(UpgradesData.GetDefaultUpgradeValue(upgradeableObject.Key));
		}
		foreach (var key in upgrades.Keys) {
			foreach (var upgradeableObject in upgradeableObjects) {
				if (upgradeableObject.Key.Equals(key)) {
					upgradeableObject.UpdateValue(upgrades[key]);
					break;
				} 
			}
		}
	}

	public int GetUpgradeForProduct(string key) {
		// For example, "icecream" reads the IceCream upgrade. A key absent from productUpgrades
		// throws KeyNotFoundException.
		return Upgrades.ContainsKey(productUpgrades[key]) ? Upgrades[productUpgrades[key]] : UpgradesData.GetDefaultUpgradeValue(productUpgrades[key]);
	}

	public int GetUpgrade(string key) {
		return Upgrades.ContainsKey(key) ? Upgrades[key] : UpgradesData.GetDefaultUpgradeValue(key);
	}
	#endregion
}
