/*
 * Adds this mixer's topping to a cake taken from the inventory. The first processed click takes a
 * suitable cake, shows it on the tray and queues for the shared worker. Once at the head of the
 * CakeToppingController queue, it runs for the configured duration, inserts the topping into the
 * ingredient list, adds the configured extra cost and redraws the cake. The finished cake stays on
 * the tray until a later click moves it into the inventory. Checkmarks are removed as clicks are
 * refused, collected or completed.
 */
using Cyvatix.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CakeToppingMixer : BaseObject
{
    [SerializeField]
    private ParticleSystem mixerParticleSystem;
    [SerializeField]
    private CakeIngredientTypes topping;
    [SerializeField]
    private GameObject cakeParent;

    /// <summary>
    /// The cake on the tray, either still mixing or finished and waiting for pickup.
    /// </summary>
    private Cake mixingCake;

    /// <summary>
    /// Set only between reaching the queue head and finishing the timer.
    /// </summary>
    private bool isMixing = false;

    private const float SIZE_CAKE = 0.35f;

    protected override void Start()
    {
        base.Start();

        mixerParticleSystem.Stop();

        if (TransitionManager.I.IsShop())
        {
            return;
        }
    }

    public override IEnumerator Process()
    {
        // A click during mixing is refused, and only its checkmark is removed.
        if (isMixing)
        {
            RemoveLastCheckmark();
            yield break;
        }

        if (!isMixing)
        {
            // A finished cake is collected first; if the inventory refuses it, it stays on the
            // tray.
            if (mixingCake != null)
            {
                if (!InventoryManager.I.AddToInventory(mixingCake))
                {
                    RemoveLastCheckmark();
                    yield break;
                }
                mixingCake = null;
                CleanTray();

                RemoveLastCheckmark();

                // If Processing is still set, it is cleared and one more checkmark is removed.
                if (Processing)
                {
                    Processing = false;
                    RemoveLastCheckmark();
                }


                yield break;
            }

            StartCoroutine(Mixing(InventoryManager.I.TakeCakeForToppingMixing(topping)));
        }
    }

    private IEnumerator Mixing(Cake cake)
    {
        // No suitable cake in the inventory, so the click is undone.
        if (cake == null)
        {
            RemoveLastCheckmark();
            yield break;
        }

        transform.parent.parent.GetComponent<CakeToppingController>().AddMeToOrder(this);

        // Processing is set in the same call that joins the queue, so the controller does not drop
        // this mixer as idle.
        Processing = true;

        mixingCake = cake;

        NotificationCenter.DefaultCenter().PostNotification(this, "OnCakeToppingMixerStartCooking", mixingCake);

        DrawCake();

        while (!transform.parent.parent.GetComponent<CakeToppingController>().CanWorking(this))
        {
            yield return null;
        }

        isMixing = true;

        // If the cake was cleared while waiting, clearing Processing lets the controller drop this
        // mixer from its queue.
        if (mixingCake == null)
        {
            isMixing = false;
            Processing = false;
            RemoveLastCheckmark();
            yield break;
        }

        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(ResourcesManager.I.GetSfx("jon_work"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);

        mixerParticleSystem.Play();

        transform.parent.parent.GetComponent<CakeToppingController>().hudBar.gameObject.SetActive(true);
        float maxtimer = GetMixingTime();
        float timer = maxtimer;
        while (timer >= 0)
        {
            transform.parent.parent.GetComponent<CakeToppingController>().hudBar.RefreshUI(maxtimer - timer, maxtimer);
            timer -= GameTimer.I.DeltaTime;
            yield return null;
        }

        RemoveLastCheckmark();

        // Inserts the topping after the first shortcake layer not already followed by a topping.
        // For [shortcake A, topping, shortcake B], index 0 is skipped, and at index 2 there is no
        // next layer, so the topping goes to index 3.
        for (int i = 0; i < mixingCake.Ingredients.Count; i++)
        {
            if (Cake.IsShortcake((CakeIngredientTypes)mixingCake.Ingredients[i]))
            {
                if (i + 1 >= mixingCake.Ingredients.Count || !Cake.IsTopping((CakeIngredientTypes)mixingCake.Ingredients[i + 1]))
                {
                    if (i + 1 <= mixingCake.Ingredients.Count)
                    {
                        mixingCake.Ingredients.Insert(i + 1, topping);
                    }
                    else
                    {
                        mixingCake.Ingredients.Add(topping);
                    }
                    break;
                }
            }
        }

        // The extra cost comes from the AdditionalCost config entry for the full upgrade key and
        // adds to the cake's existing cost.
        mixingCake.AdditionalCost += System.Convert.ToInt32(ConfigManager.I.GetUpgradePropertieValue(this.BaseUpgradeableObject.GetFullKey(), "AdditionalCost"));

        transform.parent.parent.GetComponent<CakeToppingController>().hudBar.gameObject.SetActive(false);

        isMixing = false;

        NotificationCenter.DefaultCenter().PostNotification(this, "OnCakeToppingMixerCompleteCooking", mixingCake);

        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(ResourcesManager.I.GetSfx("jon_ready"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);

        DrawCake();

        mixerParticleSystem.Stop();

        // Processing ends but mixingCake stays set, so the next click collects the cake.
        Processing = false;
    }

    private void DrawCake()
    {
        CleanTray();

        if (mixingCake != null)
        {
            var cakeModel = BaseFactory.GetProduct(mixingCake, TransitionManager.I.GetCurrentWorld(), SIZE_CAKE);
            cakeModel.transform.SetParent(cakeParent.transform);
            cakeModel.transform.localEulerAngles = Vector3.zero;
            cakeModel.transform.localPosition = new Vector3(0, 0, -0.02f);
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the old model still exists while DrawCake
    /// adds the new one.
    /// </summary>
    private void CleanTray()
    {
        foreach (Transform child in cakeParent.transform)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Builds the config key from Key and the current upgrade, joined by an underscore, instead of
    /// using GetFullKey.
    /// </summary>
    public float GetMixingTime()
    {
        return System.Convert.ToSingle(ConfigManager.I.GetUpgradePropertieValue(string.Format("{0}_{1}", this.BaseUpgradeableObject.Key, LocalSingletonBehaviour<UpgradesManager>.I.GetUpgrade(this.BaseUpgradeableObject.Key)), "WorkDuration"));
    }

}
