// task states from user
public class TaskDump
{
    /// <summary>
    /// The done state of one task, found by its name.
    /// </summary>
    public string NameTask;
    public bool IsDone;

    public TaskDump( string nameTask, bool isDone )
    {
        NameTask = nameTask;
        IsDone = isDone;
    }
}
