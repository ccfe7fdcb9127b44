using UnityEngine;

/// <summary>
/// One instance per scene, reached through I. The instance registers in Awake (then DoAwake runs)
/// and unregisters in OnDestroy (then DoDestroy runs). A subclass whose own Awake hides this one,
/// like KattyInteractiveAgent, is looked up in the scene when I is first asked for.
/// </summary>
public class LocalSingletonBehaviour<T> : MonoBehaviour where T : LocalSingletonBehaviour<T>
{
    private static T instance;

    /// <summary>
    /// Null until an instance exists in the scene, and again once it is destroyed.
    /// </summary>
    public static T I
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }

    /// <summary>
    /// True while an instance exists, e.g. whether this level has a dog at all.
    /// </summary>
    public static bool Inited
    {
        get { return I != null; }
    }

    protected virtual void Awake()
    {
        instance = (T)this;
        DoAwake();
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
        DoDestroy();
    }

    public virtual void DoAwake() { }

    public virtual void DoDestroy() { }
}
