/*
 * A task decided by one reported outcome. Done sets Passed and Fail sets the failed flag, and
 * Unlocked means passed and not failed. UpdateTask returns true only on the call that unlocks the
 * task. Once the task is failed or unlocked, later reports are ignored. DoTask forces a pass and
 * clears any failure.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class JustActionTask : BaseTask
{
    private bool failed;
    public JustActionTask(string name)
    {
        Name = name;
        Type = TaskTypes.JustAction;
    }

    public enum JustActionTaskStates
    {
        Done = 0,
        Fail = 1
    }

    [JsonIgnore]
    public bool Passed { get; private set; }
    [JsonIgnore]
    public override bool Unlocked
    {
        get
        {
            return Passed && !Failed;
        }
    }
    [JsonIgnore]
    public override bool Failed
    {
        get
        {
            return failed;
        }
    }

    /// <summary>
    /// value must cast to JustActionTaskStates. If the cast throws, the error is logged and the
    /// call returns false.
    /// </summary>
    public override bool UpdateTask( object value )
    {
        try
        {
            bool was = Unlocked;

            if ( Failed )
                return false;

            if ( Unlocked )
                return false;

            switch ( (JustActionTaskStates) value )
            {
                case JustActionTaskStates.Done:
                    Passed = true;
                    break;
                case JustActionTaskStates.Fail:
                    failed=true;
                    break;
            }

            if ( Unlocked && was != Unlocked )
            {
                return true;
            }
            return false;
        }
        catch ( Exception e )
        {
            Debug.LogError( $"Error update justaction task ({e.Message})" );
        }

        return false;
    }

    public override void DoTask()
    {
        Passed = true;
        failed = false;
    }

    public override void DebugTask()
    {
        Debug.Log($"Task {Name} updated with data {Passed} - Unlocked: {Unlocked}");
    }

    /// <summary>
    /// The progress text looked up by name is used as the description, and GetTitle returns that
    /// same text.
    /// </summary>
    public override string GetDescription()
    {
        return GameConst.GetTaskProgress(name);
    }

    public override string GetTitle()
    {
        return GetDescription();
    }
}
