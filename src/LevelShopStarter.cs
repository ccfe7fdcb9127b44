/*
 * Sets up the upgrade shop scene. It forces the fade in, takes a private copy of the current
 * level, waits for the shop GUI manager and then the upgrade manager to exist, and initializes
 * them in that order. It then decides whether to launch the shop or collection tutorial before
 * fading out. Inited turns true only after all of this, just before the fade.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using RENDATIA;

public class LevelShopStarter : LocalSingletonBehaviour<LevelShopStarter> {

	#region Fields
	public bool Inited;
	public Level Level;
	#endregion
	#region Methods
	private IEnumerator Start() {
		LocalSingletonBehaviour<FadeManager>.I.ForceFadeIn();
		// The JSON round trip yields a separate object graph. The shop can then change this Level
		// without touching the one held by LevelData, for example when UpgradeShopManager fills in
		// a missing Upgrades list.
		Level = CloneLevel(GetLevel());
		while (LocalSingletonBehaviour<LevelShopGUIManager>.I == null) {
			yield return null;
		}
		LocalSingletonBehaviour<LevelShopGUIManager>.I.DoInit();
		while (LocalSingletonBehaviour<UpgradeShopManager>.I == null) {
			yield return null;
		}
		LocalSingletonBehaviour<UpgradeShopManager>.I.DoInit(Level);
		//tutorial CakeShop
		int costUpgrade = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(string.Format("{0}_{1}", "CakeOvenTrays", 2), string.Format("CostUpgradeWorld{0}", GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld())));
		int lastPassedLevel = GetLastPassedLevel(GlobalSingletonBehaviour<UserData>.I.GetAllLevelDumps().ToArray());
		if (!GlobalSingletonBehaviour<UserData>.I.GetTutorialTurnState()) {
			if (GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel.Equals(2) && LocalSingletonBehaviour<UpgradeShopManager>.I.GetUpgrade("CakeOvenTrays") <= 1 && GlobalSingletonBehaviour<UserData>.I.GetMoney(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld()) >= costUpgrade && lastPassedLevel <= 2)
			{
				LocalSingletonBehaviour<TutorialManager>.I.LaunchTutorialImplementation("Shop");
			}
		}
		//tutorial Collection
		if (!GlobalSingletonBehaviour<UserData>.I.GetTutorialTurnState()) {
			if (GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel.Equals(8)) {
				if (GlobalSingletonBehaviour<UserData>.I.GetArtifact("speedwaiter").Equals(-1)) {
					LocalSingletonBehaviour<TutorialManager>.I.LaunchTutorialImplementation("Collection");
				}
			}
		}
		Inited = true;
		yield return new WaitForSeconds(0.1f);
		yield return LocalSingletonBehaviour<FadeManager>.I.FadeOut(3f);
	}

	private Level GetLevel() {
		return GlobalSingletonBehaviour<LevelData>.I.GetLevel(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentLevel());
	}

	private Level CloneLevel(Level level) {
		var serializedLevel = JsonConvert.SerializeObject(level, JsonHelper.GetJsonSerializerSettings());
		return JsonConvert.DeserializeObject<Level>(serializedLevel, JsonHelper.GetJsonSerializerSettings());
	}

	private int GetLastPassedLevel(LevelDump[] dumps) {
		//Find last passed level
		int currentmaxlevel = 0;
		// Returns the index of the first dump that is missing or below its goal, or the last index
		// if all of them pass. For example, dumps [pass, pass, fail] give 2, and an empty array
		// gives 0.
		for (int count = dumps.Length, i = 0; i < count; i++) {
			currentmaxlevel = i;
			if (!(CheckLevelPassed(dumps[i]))) {
				break;
			}
		}
		return currentmaxlevel;
	}
	
	private bool CheckLevelPassed(LevelDump dump) {
		if (dump == null) { return false; }
		if (dump != null && dump.Scores >= GlobalSingletonBehaviour<LevelData>.I.GetLevel(dump.Number).Goal) {
			return true;
		}
		return false;
	}
	#endregion
}
