using System.Collections;

public interface ITask
{
    string Name { get; set; }
    TaskTypes Type { get; set; }
    bool Unlocked { get; }
    bool Failed { get; }
    bool UpdateTask(object value);
    void DebugTask();
    void DoTask();
    string GetDescription();
    string GetTitle();
}

/// <summary>
/// A station the player taps: Process runs its work, InitPropsFromConfig reads its config values.
/// </summary>
public interface IInteractiveObject
{
    IEnumerator Process();
    void InitPropsFromConfig();
}

public interface ITutorialImplementation
{
    bool IsWork { get; set; }
    void Launch();
    void StartObserve(string nameObserve);
    void StopObserve(string nameObserve);
    void StopAllObserves();
    void StopTutorial();
}
