/*
 * Counts progress toward a goal and reports unlocking once, on the update that reaches the goal.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CounterTask : BaseTask
{
	/*** PROPERIES *** */
	[Newtonsoft.Json.JsonIgnore]
	public int Progress { get; private set; }
	public int Goal { get; private set; }

	[Newtonsoft.Json.JsonIgnore]
	public override bool Unlocked {
		get{ return Progress >= Goal; }
	}
		
	/*** METODOS *** */
	public CounterTask(string name, int goal){
		this.Name = name;
		this.Type = TaskTypes.Counter;
		this.Goal = goal;
	}

	/// <summary>
	/// Non-positive values are ignored, and once the task is unlocked every update returns false at
	/// once. With Goal 5 and Progress 3, a value of 4 raises Progress to 7 and returns true. Values
	/// that cannot convert are logged and return false.
	/// </summary>
	public override bool UpdateTask(object value)
	{
		try
		{
			int val = Convert.ToInt32(value);
			bool lastUnlocked = Unlocked;
			if (lastUnlocked) return false;
			if (val > 0) Progress += val;
			if (Unlocked && lastUnlocked != Unlocked)
			{
				Debug.Log(string.Format("{0} UNLOCKED!", Name));
				return true;
			}
			return false;
		} catch(Exception e)
		{
			Debug.LogError(string.Format("Error update counter task ({0})", e.Message));
		}

		return false;
	}
		
	/// <summary>
	/// Marks the task complete by setting Progress straight to Goal, without going through
	/// UpdateTask.
	/// </summary>
	public override void DoTask(){
		Progress = Goal;
	}

	public override void DebugTask(){
		Debug.Log(string.Format("Task {0} updated with data {1}/{2}",Name,  Progress, Goal));
	}

    public override string GetDescription()
    {
        return string.Format(GameConst.GetTaskProgress(name), Progress, Goal);
    }

    public override string GetTitle()
    {
        return string.Format(GameConst.GetTaskDescription(name), Goal);
    }
}
