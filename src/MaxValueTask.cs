/*
 * A task that keeps the highest integer reported to it and unlocks once that reaches
 * TargetMaxValue. UpdateTask returns true only on the call that crosses the target and ignores
 * reports after that. MaxValue is not serialized and starts at 0, so a target of 0 or less is
 * unlocked from the start.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class MaxValueTask : BaseTask
{
    public MaxValueTask(string name, int targetMaxValue)
    {
        Name = name;
        Type = TaskTypes.MaxValue;
        MaxValue = 0;
        TargetMaxValue = targetMaxValue;
    }

    [JsonIgnore]
    public int MaxValue { get; private set; }
    public int TargetMaxValue { get; private set; }

    [JsonIgnore]
    public override bool Unlocked
    {
        get
        {
            return MaxValue >= TargetMaxValue;
        }
    }

    public override bool UpdateTask( object value )
    {
        try
        {
            bool was = Unlocked;

            if(was)
                return false;

            // Convert.ToInt32 accepts numbers and numeric strings. A value it cannot convert
            // throws, and the catch logs the error and returns false. For example, with target 10,
            // reporting 4 and then 12 returns false and then true.
            int reportedValue = Convert.ToInt32(value);

            if ( reportedValue > MaxValue )
                MaxValue = reportedValue;

            if ( Unlocked && was != Unlocked )
            {
                return true;
            }

            return false;
        }
        catch ( Exception e )
        {
            Debug.LogError( $"Error update maxnumber task ({e.Message})" );
        }

        return false;
    }

    public override void DoTask()
    {
        MaxValue = TargetMaxValue;
    }

    public override void DebugTask()
    {
        Debug.Log(string.Format("Task {0} updated with data {1}/{2} - Unlocked: {3}", Name, MaxValue, TargetMaxValue, Unlocked));
    }

    /// <summary>
    /// Both texts are format templates, and TargetMaxValue is filled in as argument {0}.
    /// </summary>
    public override string GetDescription()
    {
        return string.Format(GameConst.GetTaskProgress(name), TargetMaxValue);
    }

    public override string GetTitle()
    {
        return string.Format(GameConst.GetTaskDescription(name), TargetMaxValue);
    }
}
