/*
 * Drives the level map. On start it walks the serialized level buttons in order and unlocks each
 * one only if the button before it is passed. It paints each button with a state derived from
 * saved scores and tasks, and picks which button the selection marker starts on. Clicking a button
 * moves the marker, and Play loads the marked level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using RENDATIA;

public class MapManager : LocalSingletonBehaviour<MapManager> {

	#region Fields
	[SerializeField]
	private UILevel[] levels;
	[SerializeField]
	private UILevelSelection selection;
	public Sprite LevelEnabledSprite;
	public Sprite LevelDisabledSprite;
	public Sprite LevelPassedGoalSprite;
	public Sprite LevelPassedExpertSprite;
	public Sprite LevelPassedExpertTasksSprite;
	public Sprite LevelPassedGoalTasksSprite;
	#endregion
	
	#region Methods
	private IEnumerator Start() {
		LocalSingletonBehaviour<FadeManager>.I.ForceFadeIn();
		GlobalSingletonBehaviour<TransitionManager>.I.NumberMinigame = -1;
		LevelDump dump = null;
		Level level = null;
		bool selected = false;
		// Selection rule: each Enabled level takes the marker, so the last Enabled one wins. A
		// level missing from LevelData hands the marker to the button before it, but only if no
		// button has it yet and it is not the first. If none was chosen, the marker falls to the
		// last button.
		for (int i = 0; i < levels.Length; i++) {
			dump = GlobalSingletonBehaviour<UserData>.I.GetLevelDump(levels[i].NumberLevel, false);
			level = GlobalSingletonBehaviour<LevelData>.I.GetLevel(levels[i].NumberLevel);
			levels[i].Init();
			levels[i].OnClick += MapManager_OnClick;
			if (level == null) {
				levels[i].SetUnlockType(UILevel.UnlockTypes.Disabled);
				if (!selected && i > 0) {
					selection.SelectLevel(levels[i - 1]);
					selected = true;
				}
			} else {
				if (i > 0) {
					if (levels[i - 1].UnlockType == UILevel.UnlockTypes.PassedExpert ||
						levels[i - 1].UnlockType == UILevel.UnlockTypes.PassedExpertTasks ||
						levels[i - 1].UnlockType == UILevel.UnlockTypes.PassedGoal ||
						levels[i - 1].UnlockType == UILevel.UnlockTypes.PassedGoalTasks) {
						if (dump != null) {
							levels[i].SetUnlockType(GetUnlockTypeLevel(dump.Scores, level.Expert, level.Goal, IsDoneTasks(dump.ProgressTasks, level.Tasks)));
						} else {
							// With no saved dump the score counts as 0. The empty progress makes
							// the tasks count as done only when the level has none.
							levels[i].SetUnlockType(GetUnlockTypeLevel(0, level.Expert, level.Goal, IsDoneTasks(new Dictionary<string, bool>(), level.Tasks)));
						}
					} else { //previous disabled
						levels[i].SetUnlockType(UILevel.UnlockTypes.Disabled);
					}
				} else { //первый уровень
					if (dump == null) {
						// GetUnlockTypeLevel never returns Disabled, so the first level is at
						// least Enabled. With no dump its tasks count as not done.
						levels[i].SetUnlockType(GetUnlockTypeLevel(0, level.Expert, level.Goal, false));
					} else {
						levels[i].SetUnlockType(GetUnlockTypeLevel(dump.Scores, level.Expert, level.Goal, IsDoneTasks(dump.ProgressTasks, level.Tasks)));
					}
				}
				if (levels[i].UnlockType == UILevel.UnlockTypes.Enabled) {
					selection.SelectLevel(levels[i]);
					selected = true;
				}
			}
		}
		if (!selected) { selection.SelectLevel(levels[levels.Length - 1]); }
		yield return new WaitForSeconds(0.1f);
		yield return LocalSingletonBehaviour<FadeManager>.I.FadeOut(3f);
	}

	//Check done are not done tasks
	private bool IsDoneTasks(Dictionary<string, bool> progressiveTasks, List<BaseTask> tasks) {
		if (tasks == null || tasks.Count.Equals(0)) { return true; } //нет заданий => все задания пройдены
		// Progress must hold one entry per task, and all entries must be true. For example, two
		// tasks with progress {a:true} give false because the counts differ.
		if (tasks.Count.Equals(progressiveTasks.Keys.Count)) {
			foreach (var key in progressiveTasks.Keys) {
				if (!progressiveTasks[key]) { return false; }
			}
			return true;
		}
		return false;
	}

	//Get unlock type - get stars for number, get done tasks for number
	private UILevel.UnlockTypes GetUnlockTypeLevel(int scores, int expert, int goal, bool doneTasks) {
		// Example with expert 150 and goal 100: a score of 160 gives PassedExpert(Tasks), 120
		// gives PassedGoal(Tasks), and 80 gives Enabled.
		if (scores >= expert) { return doneTasks ? UILevel.UnlockTypes.PassedExpertTasks : UILevel.UnlockTypes.PassedExpert;}
		if (scores >= goal && scores < expert) { return doneTasks ? UILevel.UnlockTypes.PassedGoalTasks : UILevel.UnlockTypes.PassedGoal;}
		return UILevel.UnlockTypes.Enabled;
	}

	private void MapManager_OnClick(UILevel level) {
		selection.SelectLevel(level);
	}

	public void Play() {
		GlobalSingletonBehaviour<TransitionManager>.I.LoadLevel(selection.Level.NumberLevel);
	}

	public void Back() {
		GlobalSingletonBehaviour<TransitionManager>.I.LoadMenu();
	}
	#endregion
}
