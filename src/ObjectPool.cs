using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pooled objects by prefab index (coins by CoinItem.Types, the achievement popup at 5). A freed
/// item is deactivated and handed out again before a new copy is made.
/// </summary>
public class ObjectPool : LocalSingletonBehaviour<ObjectPool>
{
    [SerializeField]
    private GameObject[] prefabs;

    private readonly Dictionary<GameObject, int> ids = new Dictionary<GameObject, int>();

    private readonly List<GameObject> freeItems = new List<GameObject>();

    /// <summary>
    /// An active item of that prefab, under parent if one is given, else under the pool.
    /// </summary>
    public GameObject GetItem(int id, Transform parent = null)
    {
        freeItems.RemoveAll(item => item == null);
        GameObject result = freeItems.Find(item => ids[item] == id);
        if (result != null)
        {
            freeItems.Remove(result);
            result.transform.SetParent(parent != null ? parent : transform);
        }
        else
        {
            result = Instantiate(prefabs[id], parent != null ? parent : transform);
            ids[result] = id;
        }
        result.SetActive(true);
        return result;
    }

    public void FreeItem(GameObject item)
    {
        item.SetActive(false);
        if (!freeItems.Contains(item))
        {
            freeItems.Add(item);
        }
    }
}
