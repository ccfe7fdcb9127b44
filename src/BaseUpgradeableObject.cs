/*
 * Swaps one scene object between prefab variants by upgrade level. Setting the level runs
 * ReplaceObject, which instantiates the prefab whose ID equals the level under the current
 * object's parent with the same local position, rotation and scale, links the new BaseObject back
 * to this component and has it load its config, then destroys the old object; with no match the
 * old object is only deactivated. Awake gives the serialized BaseObject the same link and load.
 * Utility objects are looked up by exact name, and null comes back when none matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BaseUpgradeableObject : MonoBehaviour
{
    public string Key;
    private int valueUpgrade;
    public List<UtilityObjectUpgrade> UtilityObjectUpgrades;

    [SerializeField]
    private BaseObject baseObject;
    [SerializeField]
    private UpgradeablePrefab[] prefabs;

    

    private int ValueUpgrade
    {
        get
        {
            return valueUpgrade;
        }

        // Every write, even of an unchanged level, rebuilds the object through ReplaceObject.
        set
        {
            valueUpgrade = value;
            ReplaceObject();
        }
    }

    public UpgradeablePrefab[] Prefabs
    {
        get
        {
            return prefabs;
        }
    }

    public string GetFullKey()
    {
        return $"{Key}_{ValueUpgrade}";
    }

    public GameObject GetUtilityObject(string key)
    {
        foreach (UtilityObjectUpgrade utilityObjectUpgrade in UtilityObjectUpgrades)
        {
            if (utilityObjectUpgrade.Name.Equals(key))
            {
                return utilityObjectUpgrade.Object;
            }
        }
        return null;
    }
    
	private void Awake()
    {
        baseObject.BaseUpgradeableObject = this;
        baseObject.InitPropsFromConfig();
    }

    private GameObject ReplaceObject()
    {
        GameObject go = null;
        if (baseObject == null)
        {
            return null;
        }
        foreach (UpgradeablePrefab upgr in prefabs)
        {
            // If two prefabs share an ID, both are instantiated and only the last one becomes
            // baseObject.
            if (upgr.ID.Equals(ValueUpgrade))
            {
                go = Instantiate(
                    upgr.Prefab,
                    baseObject.transform.parent);
                go.transform.localPosition = baseObject.transform.localPosition;
                go.transform.localRotation = baseObject.transform.localRotation;
                go.transform.localScale = baseObject.transform.localScale;
                go.GetComponent<BaseObject>().BaseUpgradeableObject = this;
                go.GetComponent<BaseObject>().InitPropsFromConfig();
            }
        }
        if (go != null)
        {
            // DestroyImmediate removes the old object within this call, before baseObject is
            // pointed at the new instance.
            DestroyImmediate(baseObject.gameObject);
            baseObject = go.GetComponent<BaseObject>();
        }
        else
        {
            baseObject.gameObject.SetActive(false);
        }

        return go;
    }
    

    public void UpdateValue(int valueUpgrade)
    {
        ValueUpgrade = valueUpgrade;
    }

}

[Serializable]
public class UpgradeablePrefab
{
    public int ID;
    public GameObject Prefab;
}

[Serializable]
public class UtilityObjectUpgrade
{
    public string Name;
    public GameObject Object;
}
