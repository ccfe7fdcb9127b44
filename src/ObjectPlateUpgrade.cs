/*
 * Upgrade plate for one BaseUpgradeableObject: entering previews the next level by swapping in its
 * prefab, leaving swaps back, and buying raises the level, saves it and a Key_level transaction
 * for the current world, and marks the plate upgraded. At level 0 the object starts hidden.
 */
using UnityEngine;

public class ObjectPlateUpgrade : BasePlateUpgrade
{
    [SerializeField]
    private BaseUpgradeableObject upgradeableObject;
    

    protected override void GetKey()
    {
        Key = upgradeableObject.Key;
    }

    public override void Init(int upgradeValue)
    {
        base.Init(upgradeValue);
        if (upgradeValue.Equals(0))
        {
            upgradeableObject.gameObject.SetActive(false);
        }
    }

    protected override void OnBuy(bool value)
    {
        if (value && !upgraded)
        {
            // Each UpdateValue call rebuilds the object, so previewing and buying instantiate a
            // new prefab every time.
            upgradeableObject.UpdateValue(upgradeValue+1);
            upgradeValue++;
            GlobalSingletonBehaviour<UserData>.I.SaveUpgrade(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld(), Key, UpgradeValue);

            GlobalSingletonBehaviour<UserData>.I.SaveTransaction($"{Key}_{upgradeValue}", GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld());
            upgraded = true;
        }
        if (!value)
        {
            upgradeableObject.UpdateValue(upgradeValue);
        }
        CheckNextUpgrade();
    }

    protected override void UpdateObject()
    {
        upgradeableObject.UpdateValue(upgradeValue);
    }

    /// <summary>
    /// The plate stays available only while some prefab has ID upgradeValue + 1; e.g. prefabs 1 and
    /// 2 at level 2 give no ID 3, so it turns unavailable and UpdateSprite runs, which is skipped
    /// when an upgrade remains.
    /// </summary>
    protected override void CheckNextUpgrade()
    {
        foreach (UpgradeablePrefab prefab in upgradeableObject.Prefabs)
        {
            if (prefab.ID.Equals(upgradeValue + 1))
            {
                return;
            }
        }
        available = false;
        UpdateSprite();
        return;
    }


    protected override void OnEnter()
    {
        base.OnEnter();

        if (!inited || upgraded || !available || !switchAvailable)
        {
            return;
        }

        upgradeableObject.UpdateValue(upgradeValue + 1);
    }

    protected override void OnExit()
    {
        base.OnExit();

        if (!inited || upgraded || !available || !switchAvailable)
        {
            return;
        }

        upgradeableObject.UpdateValue(upgradeValue);
    }
}
