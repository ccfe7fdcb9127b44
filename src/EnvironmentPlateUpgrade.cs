/*
 * Upgrade plate that drives a set of EnvironmentObject sprites through the BasePlateUpgrade hooks.
 * Entering the plate previews the next level on every object, and leaving restores the current
 * one. Buying advances the level, saves it and a transaction key for the current world, and marks
 * the plate upgraded. The key comes from the first object, the plate turns unavailable once any
 * object lacks a sprite for the next level, and at level 0 all objects start hidden.
 */
using UnityEngine;

public class EnvironmentPlateUpgrade : BasePlateUpgrade
{
    [SerializeField]
    private EnvironmentObject[] environmentObject;

    /// <summary>
    /// A null or empty array leaves Key unchanged.
    /// </summary>
    protected override void GetKey()
    {
        if (environmentObject != null && environmentObject.Length > 0)
        {
            Key = environmentObject[0].Key;
        }
    }

    public override void Init(int upgradeValue)
    {
        base.Init(upgradeValue);
        if (upgradeValue.Equals(0))
        {
            foreach (EnvironmentObject env in environmentObject)
            {
                env.gameObject.SetActive(false);
            }
        }
    }

    protected override void OnBuy(bool value)
    {
        if (value && !upgraded)
        {
            foreach (EnvironmentObject env in environmentObject)
            {
                env.UpdateValue(upgradeValue + 1);
            }

            upgradeValue++;
            // SaveUpgrade gets the already incremented level, so buying from level 1 stores 2 and
            // records the transaction "Key_2".
            GlobalSingletonBehaviour<UserData>.I.SaveUpgrade(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld(), Key, UpgradeValue);
            GlobalSingletonBehaviour<UserData>.I.SaveTransaction($"{Key}_{upgradeValue}", GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld());
            upgraded = true;
        }
        if (!value)
        {
            foreach (EnvironmentObject env in environmentObject)
            {
                env.UpdateValue(upgradeValue);
            }
        }
        CheckNextUpgrade();
    }

    protected override void UpdateObject()
    {
        foreach (EnvironmentObject env in environmentObject)
        {
            env.UpdateValue(upgradeValue);
        }
    }

    protected override void CheckNextUpgrade()
    {
        foreach (EnvironmentObject env in environmentObject)
        {
            // One object without a sprite for level upgradeValue+1 makes the whole plate
            // unavailable; nothing here sets it back to true.
            if (GlobalSingletonBehaviour<ResourcesManager>.I.GetEnvironment(env.ResourcesKey, GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld(), upgradeValue+1) == null)
            {
                available = false;
            }
        }

        UpdateSprite();
    }


    protected override void OnEnter()
    {
        base.OnEnter();

        if (!inited || upgraded || !available || !switchAvailable)
        {
            return;
        }

        foreach (EnvironmentObject env in environmentObject)
        {
            env.UpdateValue(upgradeValue + 1);
        }
    }

    protected override void OnExit()
    {
        base.OnExit();

        if (!inited || upgraded || !available || !switchAvailable)
        {
            return;
        }

        foreach (EnvironmentObject env in environmentObject)
        {
            env.UpdateValue(upgradeValue);
        }
    }
}
