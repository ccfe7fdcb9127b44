/*
 * Default task that subclasses build on: it is always unlocked, never failed, ignores updates by
 * returning false, and has empty title and description text.
 */
using UnityEngine;

[System.Serializable]
public class BaseTask : ITask {
	// VARIABLES
	protected string name;
	protected TaskTypes type;

    // PROPERIES
    public virtual string Name {
		get { return name; } 
		set { name = value; }
	}

	public TaskTypes Type {
		get { return type; }
		set { type = value; }
	}
	
	/// <summary>
	/// Unlocked and Failed are computed values, so they are left out of JSON.
	/// </summary>
	[Newtonsoft.Json.JsonIgnore]
	public virtual bool Unlocked { 
		get { return true; }
	}

	[Newtonsoft.Json.JsonIgnore]
	public virtual bool Failed{
		get{ return false; }
	}

    // METHODS
    public virtual bool UpdateTask(object value)
    {
        return false;
    }
		
	public virtual void DebugTask() {
		
	}
	
	public virtual void DoTask() {

	}

    public virtual string GetDescription()
    {
        return string.Empty;
    }

    public virtual string GetTitle()
    {
        return string.Empty;
    }
}
