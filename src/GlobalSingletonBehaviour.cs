using UnityEngine;

/// <summary>
/// One instance for the whole game, reached through I. The first one to wake registers, survives
/// scene loads and runs DoAwake; a second copy is destroyed.
/// </summary>
public class GlobalSingletonBehaviour<T> : MonoBehaviour where T : GlobalSingletonBehaviour<T>
{
    private static T instance;

    /// <summary>
    /// Null until the instance has woken.
    /// </summary>
    public static T I
    {
        get { return instance; }
    }

    protected virtual void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this);
            return;
        }
        instance = (T)this;
        DontDestroyOnLoad(gameObject);
        DoAwake();
    }

    protected virtual void OnDestroy()
    {
        if (instance != this)
        {
            return;
        }
        instance = null;
        DoDestroy();
    }

    public virtual void DoAwake() { }

    public virtual void DoDestroy() { }
}
