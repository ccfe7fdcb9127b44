using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// string.Format with this string as the pattern, e.g. "World{0:00}".Mfs(2) gives "World02".
    /// </summary>
    public static string Mfs(this string format, params object[] args)
    {
        return string.Format(format, args);
    }

    /// <summary>
    /// A deep copy through ObjectCopier; T must be serializable.
    /// </summary>
    public static T Clone<T>(this T source)
    {
        return ObjectCopier.Clone(source);
    }

    /// <summary>
    /// Every descendant, depth first; the transform itself is not included.
    /// </summary>
    public static List<Transform> GetChildsDeep(this Transform transform)
    {
        List<Transform> result = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            result.Add(transform.GetChild(i));
            result.AddRange(transform.GetChild(i).GetChildsDeep());
        }
        return result;
    }
}
