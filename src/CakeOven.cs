/*
 * Runs one oven slot of the cake oven station. A processed click queues this oven in the
 * CakeOvenController two levels up, and the controller later runs Cooking. Cooking sends the Bob
 * worker to this slot, plays the open and work animations, fills the progress bar over the
 * configured duration, then delivers a copy of the template cake into a free tray or the
 * controller's single spare slot. When neither is free, the oven stays partly open and waits, and
 * its checkmark is removed only after the cake is handed over. ClearUnusedCheckmarks cancels
 * queued clicks that have not started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CakeOven : BaseObject
{
    [SerializeField]
    private CakeTemple cakeTemple;

    private int amountCakeOrder;

    private HudBar hudBar;

    private Animator animator;

    /// <summary>
    /// Fetched lazily from the upgradeable object's "hudbar" utility object, only in the game
    /// scene, and hidden on the first fetch; stays null when any link in that chain is missing.
    /// </summary>
    public HudBar HudBar
    {
        get
        {
            if (hudBar == null && TransitionManager.I.IsGame() && BaseUpgradeableObject != null && BaseUpgradeableObject.GetUtilityObject("hudbar") != null && BaseUpgradeableObject.GetUtilityObject("hudbar").GetComponent<HudBar>() != null)
            {
                hudBar = BaseUpgradeableObject.GetUtilityObject("hudbar").GetComponent<HudBar>();
                hudBar.gameObject.SetActive(false);
            }
            return hudBar;
        }
    }

    protected override void Start()
    {
        base.Start();

        // In the shop scene the oven is display-only: it gets no notification, no animator and no
        // initialisation.
        if (TransitionManager.I.IsShop())
        {
            return;
        }

        NotificationCenter.DefaultCenter().AddObserver(this, "ClearUnusedCheckmarks");

        // Requires a child named CakeOvenSprite that carries an Animator.
        animator = transform.Find("CakeOvenSprite").GetComponent<Animator>();

        StartCoroutine(Init());
    }

    /// <summary>
    /// While cooking, strips checkmarks down to the one for the running order and removes one
    /// matching queue entry per stripped checkmark. When idle, clears all checkmarks and every
    /// queue entry for this oven. Nothing happens when CanCancelNotStartedAction is false.
    /// </summary>
    private void ClearUnusedCheckmarks(Notification notification)
    {
        if (CanCancelNotStartedAction)
        {
            if (Processing)
            {
                while (CountCheckmarks > 1)
                {
                    RemoveLastCheckmark();
                    transform.parent.parent.GetComponent<CakeOvenController>().RemoveLastOrder(this);
                }
            }
            else
            {
                ClearAllCheckmarks();
                transform.parent.parent.GetComponent<CakeOvenController>().RemoveFromOrder(this);
            }
        }
    }

    private IEnumerator Init()
    {
        // Waits for the level starter to finish before hiding the bar, so HudBar must resolve by
        // then.
        while (!LevelStarterManager.I.AllDone)
        {
            yield return null;
        }

        HudBar.gameObject.SetActive(false);
    }

    public override IEnumerator Process()
    {
        // Only an available oven is queued; this coroutine then ends at once, and the controller
        // drives the cooking itself.
        if (Available)
        {
            transform.parent.parent.GetComponent<CakeOvenController>().AddInOrder(this);
        }
        yield return null;
    }

    public IEnumerator Cooking()
    {
        Processing = true;

        NotificationCenter.DefaultCenter().PostNotification(this, "OnCakeOvenStartCooking", cakeTemple);

        // The slot index, taken from this oven's parent's sibling index, tells the worker where to
        // go; cooking waits until the worker reports the Work state.
        transform.parent.parent.GetComponent<CakeOvenController>().BobSpriteController.Point = transform.parent.GetSiblingIndex();
        transform.parent.parent.GetComponent<CakeOvenController>().BobSpriteController.State = BobSpriteController.States.GoSwitch;
        while (transform.parent.parent.GetComponent<CakeOvenController>().BobSpriteController.State != BobSpriteController.States.Work)
        {
            yield return null;
        }

        transform.parent.parent.GetComponent<CakeOvenController>().BobSpriteController.SetStateAnimator(BobSpriteController.States.Work);

        animator.SetTrigger("Open");

        yield return new WaitForSeconds(0.5f);

        animator.SetBool("Work", true);

        amountCakeOrder--;

        HudBar.gameObject.SetActive(true);

        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(ResourcesManager.I.GetSfx("oven_work"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);

        // Progress runs from 0 to maxtimer in game-timer time. With maxtimer 3 and a delta of 1
        // per frame, the bar shows 0, 1, 2 and 3, then timer reaches -1 and the loop ends.
        float maxtimer = GetCookTime();
        float timer = maxtimer;
        while (timer >= 0)
        {
            HudBar.RefreshUI(maxtimer - timer, maxtimer);
            timer -= GameTimer.I.DeltaTime;
            yield return null;
        }

        animator.SetBool("Work", false);

        bool free = true;
        var cooked = false;

        // Trays full: if the spare slot is free, the cake is delivered at once and lands there,
        // and in either case the door stays partly open. When a tray is empty, the worker goes
        // idle straight away.
        if (!transform.parent.parent.GetComponent<CakeOvenController>().AnyEmptyTrayExist(false))
        {
            if (transform.parent.parent.GetComponent<CakeOvenController>().SpareCake == null)
            {
                cooked = true;
                FinishCook();
            }

            animator.SetBool("OpenPartial", true);
            free = false;
        } else
        {
            transform.parent.parent.GetComponent<CakeOvenController>().BobSpriteController.SetStateAnimator(BobSpriteController.States.Idle);
        }


        // Waits until a tray empties or the spare slot is free.
        while (!transform.parent.parent.GetComponent<CakeOvenController>().AnyEmptyTrayExist(true))
        {
            yield return null;
        }

        if (free)
        {
            animator.SetTrigger("Open");
        } else
        {
            animator.SetBool("OpenPartial", false);
            transform.parent.parent.GetComponent<CakeOvenController>().BobSpriteController.SetStateAnimator(BobSpriteController.States.Idle);
        }

        yield return new WaitForSeconds(0.25f);

        // This order's checkmark is removed only after the hand-over wait.
        RemoveLastCheckmark();

        // Delivers now unless the cake already went to the spare slot above.
        if (!cooked)
        {
            FinishCook();
        }

        Processing = false;
    }

    /// <summary>
    /// Tries the trays first. A cake placed in a tray hides the bar, while a spare cake keeps it
    /// visible until the controller moves that cake into an emptied tray.
    /// </summary>
    private void FinishCook()
    {
        var cake = cakeTemple.Cake.Clone<Cake>();

        if (transform.parent.parent.GetComponent<CakeOvenController>().PutInAnyEmptyTray(cake))
        {
            HudBar.gameObject.SetActive(false);
        }
        else
        {
            transform.parent.parent.GetComponent<CakeOvenController>().PutSpareCake(cake, this);
        }

        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(ResourcesManager.I.GetSfx("oven_ready"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("cookshortcake", 1, false));

        NotificationCenter.DefaultCenter().PostNotification(this, "OnCakeOvenOrderComplete", cake);
    }

    private float GetCookTime()
    {
        // The duration comes from the WorkDuration config entry for this object's full upgrade
        // key.
        return System.Convert.ToSingle(ConfigManager.I.GetUpgradePropertieValue(this.BaseUpgradeableObject.GetFullKey(), "WorkDuration"));
    }

    private void OnDestroy()
    {
        if (TransitionManager.I.IsGame() && hudBar != null)
        {
            hudBar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the bar when disabled; the HudBar getter may fetch the bar at this point.
    /// </summary>
    private void OnDisable()
    {
        if (TransitionManager.I.IsGame() && this.HudBar != null)
        {
            this.HudBar.gameObject.SetActive(false);
        }
    }
}
