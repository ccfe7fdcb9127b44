using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Named notifications. An observer added under a name gets, for each post of that name, a call to
/// its own method of that name (any visibility) with the Notification, as SendMessage does.
/// Destroyed observers are dropped.
/// </summary>
public class NotificationCenter
{
    private static NotificationCenter defaultCenter;

    private readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    public static NotificationCenter DefaultCenter()
    {
        if (defaultCenter == null)
        {
            defaultCenter = new NotificationCenter();
        }
        return defaultCenter;
    }

    public void AddObserver(Component observer, string name)
    {
        List<Component> list;
        if (!observers.TryGetValue(name, out list))
        {
            observers[name] = list = new List<Component>();
        }
        if (!list.Contains(observer))
        {
            list.Add(observer);
        }
    }

    public void RemoveObserver(Component observer, string name)
    {
        List<Component> list;
        if (observers.TryGetValue(name, out list))
        {
            list.Remove(observer);
        }
    }

    public void PostNotification(Component sender, string name)
    {
        PostNotification(sender, name, null);
    }

    public void PostNotification(Component sender, string name, object data)
    {
        List<Component> list;
        if (!observers.TryGetValue(name, out list))
        {
            return;
        }
        list.RemoveAll(observer => observer == null);
        Notification notification = new Notification(sender, name, data);
        // A copy, since handlers may add or remove observers.
        foreach (Component observer in list.ToArray())
        {
            if (observer != null)
            {
                Send(observer, notification);
            }
        }
    }

    /// <summary>
    /// Calls the most derived method named after the notification, which takes the Notification or
    /// nothing (e.g. OnMenuGived()); an exception in it is logged and the other observers still get
    /// the notification, as with SendMessage.
    /// </summary>
    private static void Send(Component observer, Notification notification)
    {
        for (System.Type type = observer.GetType(); type != null; type = type.BaseType)
        {
            MethodInfo method = type.GetMethod(notification.name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(Notification) }, null)
                ?? type.GetMethod(notification.name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            if (method != null)
            {
                try
                {
                    method.Invoke(observer, method.GetParameters().Length == 0 ? null : new object[] { notification });
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                }
                return;
            }
        }
    }
}

public class Notification
{
    public Component sender;
    public string name;
    public object data;

    public Notification(Component sender, string name, object data)
    {
        this.sender = sender;
        this.name = name;
        this.data = data;
    }
}
