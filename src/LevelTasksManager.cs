/*
 * Holds the current level's tasks and their saved progress. StartManager keeps at most the first
 * two tasks, replays saved completions and shows the tasks. Gameplay code feeds values by task
 * name through PostTaskData. At the end, LevelLoopManager asks which tasks were newly done, what
 * reward they earn and what progress to save.
 */
using System;
using System.Collections.Generic;
using Cyvatix.Audio;
using Cyvatix.Core;
using UnityEngine;

public class LevelTasksManager : LocalSingletonBehaviour<LevelTasksManager>
{
    public List<BaseTask> Tasks = new List<BaseTask>();

    private Dictionary<string, bool> TaskProrgess = new Dictionary<string, bool>();

    public event Action OnTasksUpdated = () => { };

    public void StartManager(List<BaseTask> tasks, Dictionary<string, bool> taskProgress)
    {
        Debug.Log("LevelTasksManager:StartManager");
        // The list itself is kept, so the trimming below changes the caller's list too.
        this.Tasks = tasks;

        if (taskProgress != null)
        {
            // A null progress keeps the dictionary already held.
            TaskProrgess = taskProgress;
        }

        if (tasks.Count > 2)
        {
            // Only the first two tasks remain; five tasks lose indices 2 to 4.
            tasks.RemoveRange(2, tasks.Count - 2);
        }

        // Runs after trimming, so saved progress for removed tasks is ignored.
        CheckTaskProgress();

        LocalSingletonBehaviour<LevelGUIManager>.I.StatusPanel.UpdateTasks(Tasks);
    }

    public void PostTaskData(string name, object value)
    {
        if (Tasks.Count.Equals(0))
        {
            return;
        }
        BaseTask foundTask = null;
        foreach (BaseTask task in Tasks)
        {
            // Only the first task with that name is updated; with no match, nothing happens and no
            // event is raised.
            if (task.Name.Equals(name))
            {
                foundTask = task;
                break;
            }
        }


        if (foundTask != null)
        {
            if (foundTask.UpdateTask(value))
            {
                SingletonGlobal<AudioManager>.Instance.PlaySound(
                GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("complete_task"),
                AudioManager.TypesAudioSource.Sfx, false);
            }
            // Raised after every update of a matching task, whether or not UpdateTask reported
            // completion.
            OnTasksUpdated();
        }
    }

    private void CheckTaskProgress()
    {
        foreach (string key in TaskProrgess.Keys)
        {
            foreach (BaseTask task in Tasks)
            {
                // Only entries saved as true are replayed, and every task with that name gets
                // DoTask.
                if (key.Equals(task.Name) && TaskProrgess[key])
                    task.DoTask();
            }
        }
    }

    public Dictionary<string, bool> GetNewTaskProgress()
    {
        Dictionary<string, bool> newTaskProgress = new Dictionary<string, bool>();
        foreach (BaseTask task in Tasks)
        {
            // Dictionary.Add throws if two tasks share a name.
            newTaskProgress.Add(task.Name, task.Unlocked);
        }
        return newTaskProgress;
    }

    /// <summary>
    /// Counts each task that is unlocked now and not saved as done. With two unlocked tasks and one
    /// saved as true, the reward is one REWARD_FOR_ONE_TASK.
    /// </summary>
    public int GetReward()
    {
        int reward = 0;
        foreach (BaseTask task in Tasks)
        {
            if (task.Unlocked)
            {
                if (!TaskProrgess.ContainsKey(task.Name))
                {
                    reward += GameConst.REWARD_FOR_ONE_TASK;
                }
                else if (!TaskProrgess[task.Name])
                {
                    reward += GameConst.REWARD_FOR_ONE_TASK;
                }
            }
        }
        return reward;
    }

    public List<BaseTask> GetDoneTasks()
    {
        // Uses the same test as GetReward, so it lists only tasks newly done in this run.
        List<BaseTask> doneTasks = new List<BaseTask>();

        foreach (BaseTask task in Tasks)
        {
            if (task.Unlocked)
            {
                if (!TaskProrgess.ContainsKey(task.Name))
                {
                    doneTasks.Add(task);
                }
                else if (!TaskProrgess[task.Name])
                {
                    doneTasks.Add(task);
                }
            }
        }
        return doneTasks;
    }
}
