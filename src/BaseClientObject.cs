/*
 * Drives one customer through its visit. Init takes a Client record, resets mood and bubble, picks
 * an animator controller by client type and world, and starts two coroutines, Appearing and
 * ClientLife. State moves through the States enum, and each change is copied to the animator's
 * "State" integer, while WaitForAnimationTag ties steps to animation tags. ClientLife drains mood
 * over game time and sends the customer off once mood reaches zero. OnLeave then clears Client,
 * which the null guards in CheckBubbleGlowing and the mood methods rely on. Served orders collect
 * in completedOrders so GetOrderCost can price them at payment.
 */
using Cyvatix.Audio;
using Cyvatix.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*----Main parameters----*/
public class BaseClientObject: BaseObject
{
    //Object of client
    [SerializeField]
    private GameObject ClientObject;
    /// <summary>
    /// Fetched lazily from ClientObject on first read, so ClientObject must be assigned before any
    /// code touches Animator. The setter replaces the cached component.
    /// </summary>
    public Animator Animator
    {
        get
        {
            if (animator == null)
            {
                animator = ClientObject.GetComponent<Animator>();
            }

            return animator;
        }
        set
        {
            animator = value;
        }
    }
    private Animator animator;
    //State of client
    public States State;
    //Client took from store
    public Client Client;
    //Id
    public int ID;
    //GameObject for mood
    public MoodClientObject MoodClientObject;
    //Object bubble
    public BubbleClientObject BubbleClientObject;
    public Transform PointDropItems;
    //States
    public enum States
    {
        /// <summary>
        /// Members take the values 0 to 7 in order, and that number is what gets written to the
        /// animator's "State" integer. For example, WaitForOrder is sent as 4 and Leaving as 7, so
        /// reordering the members changes what the animator receives.
        /// </summary>
        None,
        //Just come
        Appearing,
        //Wait for menu
        WaitForMenu,
        //Make order
        Ordering,
        //Wait Order
        WaitForOrder,
        //Wait for pay
        WaitForPay,
        //Paying
        Paying,
        //Leave location
        Leaving
    }
    /// <summary>
    /// Set when mood first drops below 3 so the angry sound plays once per drop. Cleared when mood
    /// is back at 3 or more, and in Init.
    /// </summary>
    protected bool isAngryMoodStarted;
    /// <summary>
    /// Orders served during this visit. Filled by CompleteFirstOrder, read by GetOrderCost and
    /// emptied in Init.
    /// </summary>
    protected List<ClientOrder> completedOrders = new List<ClientOrder>();
    
    /*----Base MonoBehaviour----*/
    protected virtual void Awake()
    {
        // Gives the bubble its back-reference first, because the bubble calls CheckBubbleGlowing
        // on this object when an order bubble finishes fading in.
        BubbleClientObject.Init(this);
        MoodClientObject.Hide();
        BubbleClientObject.Clean();
        // Every inventory change re-checks whether the held products match the current first
        // order.
        LocalSingletonBehaviour<InventoryManager>.I.OnInventoryChanged += OnInventoryChanged;
    }
    /*----Main methods----*/
    private void OnInventoryChanged(List<Product> products)
    {
        CheckBubbleGlowing(products);
    }
    /// <summary>
    /// The glow is turned on only when there is a Client, its first order is flagged IsActual, the
    /// state is WaitForOrder, and some product in the list has the same GetHashProduct value as
    /// that first order's product. A failing guard returns without touching GlowingOn; only a full
    /// scan with no match switches it off.
    /// </summary>
    public void CheckBubbleGlowing(List<Product> products)
    {
        if (Client == null)
        {
            return;
        }
        if (Client.Orders == null || Client.Orders.Count.Equals(0))
        {
            return;
        }
        if (!Client.Orders[0].IsActual)
        {
            return;
        }
        if(State != States.WaitForOrder)
        {
            return;
        }
        if (Client.Orders.Count > 0)
        {
            foreach (Product product in products)
            {
                if (product.GetHashProduct().Equals(Client.Orders[0].Product.GetHashProduct()))
                {
                    BubbleClientObject.GlowingOn = true;
                    return;
                }
            }
            BubbleClientObject.GlowingOn = false;
        }
    }
    /*Initialize client after take from storage*/
    public virtual void Init(Client client)
    {
        Debug.Log("Client: Init");
        // Objects are reused from storage, so every per-visit field is reset here before the new
        // Client is attached.
        completedOrders.Clear();
        MoodClientObject.Show();
        BubbleClientObject.Clean();
        isAngryMoodStarted = false;
        State = States.None;
        Client = client;
        // Type is assigned after Client is set and before the animator lookup below, which selects
        // a controller by this type and the current world.
        Client.Type = LocalSingletonBehaviour<ClientManager>.I.GetFreeClientType();
        //Update visuals
        MoodClientObject.UpdateVisuals(Client.Mood);
        Animator.runtimeAnimatorController = GlobalSingletonBehaviour<ResourcesManager>.I.GetClientAnimator(Client.Type, GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld());
        // Rebind resets the animator after its controller is swapped, so it starts from the new
        // controller's default state.
        Animator.Rebind();
        NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderAdded", client.Orders);
        //Coroutines
        StartCoroutine(Appearing());
        StartCoroutine(ClientLife());
    }
    /*Client just appears*/
    protected virtual void OnAppear()
    {
        Debug.Log("BaseClient: OnAppear");
        
        SingletonGlobal<AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("customer_appear"));
        State = States.WaitForMenu;
        BubbleClientObject.Show(null, BubbleClientObject.Type.Menu);
    }
    /*Client wants to leave*/
    protected virtual void OnLeave()
    {
        Debug.Log("BaseClient: OnLeave");
        State = States.None;
        Animator.SetInteger("State", (int)State);
        // A customer leaving with mood above zero counts as served. Mood of zero or below counts
        // as a failed "NotToMissTask" for the level.
        if (Client.Mood > 0)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("servecustomers", 1, false, 1));
            LocalSingletonBehaviour<LevelTasksManager>.I.PostTaskData("ServeClientsTask", 1);
            SingletonGlobal<AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("customer_exit_happy"));
        }
        else
        {
            SingletonGlobal<AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("customer_exit_angry"));
            LocalSingletonBehaviour<LevelTasksManager>.I.PostTaskData("NotToMissTask", JustActionTask.JustActionTaskStates.Fail);
        }
        MoodClientObject.Hide();
        BubbleClientObject.Clean();
        // Stops ClientLife and any pending step coroutine. Client is cleared after, so later mood
        // or glow calls return early.
        StopAllCoroutines();
        Client = null;
    }
    /*Client wants some product*/
    protected virtual void OnOrder()
    {
        Debug.Log("BaseClient: OnOrder");
        State = States.WaitForOrder;
        Animator.SetInteger("State", (int)State);
        // The bubble type is taken from the order count: 1, 2 or 3 orders select One, Two or
        // Three. A count above 3 falls into the bubble's default case and shows the first product
        // only. With no orders nothing is shown, but the state still becomes WaitForOrder.
        if (Client.Orders.Count > 0)
        {
            BubbleClientObject.Show(Client.Orders, (BubbleClientObject.Type)Client.Orders.Count);
            SingletonGlobal<AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("customer_menu_down"));
            NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderAppear", Client.Orders[0]);
        }
    }
    /*Client wants to pay*/
    protected virtual void OnPay()
    {
        Debug.Log("BaseClient: OnPay");
        // Posted before the state changes. The bubble then switches to the money icon, for which
        // the order list is not read.
        NotificationCenter.DefaultCenter().PostNotification(this, "OnClientPay");
        State = States.WaitForPay;
        Animator.SetInteger("State", (int)State);
        BubbleClientObject.Show(Client.Orders, BubbleClientObject.Type.Money);
    }
    /*Coroutines*/
    /*Client appearing*/
    protected virtual IEnumerator Appearing()
    {
        State = States.Appearing;
        Animator.SetInteger("State", (int)State);
        // Returns only after the animator has entered and then left a state tagged "Appearing".
        // OnAppear then sets WaitForMenu and shows the menu bubble.
        yield return WaitForAnimationTag("Appearing");

        OnAppear();
    }
    /*Client leaving*/
    protected virtual IEnumerator Leaving()
    {
        State = States.Leaving;
        Animator.SetInteger("State", (int)State);
        yield return WaitForAnimationTag("Leaving");

        OnLeave();
    }
    /*Client pays*/
    protected virtual IEnumerator Paying()
    {
        BubbleClientObject.Hide();
        State = States.Paying;
        Animator.SetInteger("State", (int)State);
        
        // WaitForSeconds follows Unity's scaled time, unlike the mood counter in ClientLife, which
        // advances by GameTimer's DeltaTime.
        yield return new WaitForSeconds(Client.TimePay);

        OnPay();
    }
    /// <summary>
    /// Hides the bubble and plays the ordering state for Client.TimeOrder seconds. OnOrder then
    /// shows what the customer wants.
    /// </summary>
    protected virtual IEnumerator Ordering()
    {
        BubbleClientObject.Hide();
        State = States.Ordering;
        Animator.SetInteger("State", (int)State);
        yield return new WaitForSeconds(Client.TimeOrder);

        OnOrder();
    }
    /*Life of client while he in location*/
    protected virtual IEnumerator ClientLife()
    {
        // Game time accumulated since the last mood point was lost.
        float downTime = 0;
        while (Client != null)
        {
            if (Client.Mood > 0)
            {
                // Below 3 the bubble uses the angry sprite; at 3 or more it uses the neutral one.
                // This runs every frame, so the sprite follows mood changes from any source.
                if (Client.Mood < 3)
                {
                    if (!isAngryMoodStarted)
                    {
                        SingletonGlobal<AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("customer_to_angry"));
                        isAngryMoodStarted = true;
                    }
                    BubbleClientObject.SetAngryBubble();
                }
                else
                {
                    isAngryMoodStarted = false;
                    BubbleClientObject.SetNeutralBubble();
                }

                // When the counter reaches the client's drop interval, one mood point is lost and
                // the counter resets; the frame that drops a point adds no time. For example, with
                // an interval of 2 and frames of 0.5, the counter reads 0, 0.5, 1, 1.5, 2, so a
                // point falls on every fifth frame.
                if (downTime >= Client.GetTimeDropOneMoodPoint())
                {
                    UpdateMood(-1);
                    downTime = 0;
                }
                else
                {
                    downTime += LocalSingletonBehaviour<GameTimer>.I.DeltaTime;
                }
                yield return null;
            }
            else
            {
                // At mood zero or below, the loop waits inside Leaving. OnLeave then stops all
                // coroutines, so this loop does not resume after the exit.
                yield return Leaving();
            }
        }
    }
    /// <summary>
    /// Waits first for the base layer to enter a state with this name, then for it to leave, so the
    /// caller resumes after that state has played through. If the state is never entered, the wait
    /// never ends.
    /// </summary>
    protected IEnumerator WaitForAnimationName(string name)
    {
        while (!Animator.GetCurrentAnimatorStateInfo(0).IsName(name))
        {
            yield return null;
        }
        while (Animator.GetCurrentAnimatorStateInfo(0).IsName(name))
        {
            yield return null;
        }
    }
    /// <summary>
    /// Same two-phase wait as WaitForAnimationName, matched on the state tag so several animator
    /// states can share one tag.
    /// </summary>
    protected IEnumerator WaitForAnimationTag(string name)
    {
        while (!Animator.GetCurrentAnimatorStateInfo(0).IsTag(name))
        {
            yield return null;
        }
        while (Animator.GetCurrentAnimatorStateInfo(0).IsTag(name))
        {
            yield return null;
        }
    }
    /*Emoji*/
    public void UpdateMood(int delta)
    {
        if (Client == null)
        {
            return;
        }
        // Only a positive delta plays MoodUp. The new mood goes both to the mood icon and to the
        // animator, whose "MoodChanged" trigger fires on every call, including a delta of zero.
        if (delta > 0)
        {
            MoodClientObject.MoodUp();
        }
        Client.Mood += delta;
        MoodClientObject.UpdateVisuals(Client.Mood);
        Animator.SetInteger("Mood", Client.Mood);
        Animator.SetTrigger("MoodChanged");
    }
    public void SetMood(int value)
    {
        if (Client == null)
        {
            return;
        }
        // Unlike UpdateMood, the raise effect is chosen by comparing with the current mood.
        // Setting the same or a lower value plays no MoodUp.
        if (value > Client.Mood)
        {
            MoodClientObject.MoodUp();
        }
        Client.Mood = value;
        MoodClientObject.UpdateVisuals(Client.Mood);
        Animator.SetInteger("Mood", Client.Mood);
        Animator.SetTrigger("MoodChanged");
    }
    protected virtual void CompleteFirstOrder()
    {
        // With no orders nothing happens. Otherwise the first order is moved from the client's
        // list to completedOrders.
        if (Client.Orders.Count.Equals(0))
        {
            return;
        }
        ClientOrder order = Client.Orders[0];
        // Cake sales also count toward the "sellcakes" achievement.
        if(order.Product.Type == ProductTypes.Cake)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("sellcakes", 1, false, 1));
        }
        Client.Orders.Remove(order);
        //Save for later
        completedOrders.Add(order);
        //Show next order if exist
        if (Client.Orders.Count > 0)
        {
            // Re-shows the bubble sized to what is left. For example, with three orders,
            // completing one shows a Two bubble led by the former second order; completing the
            // last one leaves the bubble as it was.
            BubbleClientObject.Show(Client.Orders, (BubbleClientObject.Type)Client.Orders.Count);
            NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderAppear", Client.Orders[0]);
        }
    }
    /// <summary>
    /// Prices come from config keys per ingredient class; for example a cake with two base layers
    /// and one decor costs 2 × "cake" + 1 × "cakeDecor". Other product types use their type name in
    /// lower case as the key. The upgrade's extra cost of each served product is added on top.
    /// </summary>
    protected virtual int GetOrderCost()
    {
        int price = 0;
        foreach (ClientOrder completedOrder in completedOrders)
        {
            // The extra cost is added once per order, whatever the product type.
            price += completedOrder.AdditionalCost;
            if (completedOrder.Product.Type == ProductTypes.Cake)
            {
                foreach (CakeIngredientTypes ing in completedOrder.Product.Ingredients)
                {
                    if (Cake.IsDecor(ing))
                    {
                        price += GlobalSingletonBehaviour<ConfigManager>.I.GetIngredientCost("cakeDecor");
                    }
                    else if (Cake.IsTopping(ing))
                    {
                        price += GlobalSingletonBehaviour<ConfigManager>.I.GetIngredientCost("cakeTopping");
                    }
                    else
                    {
                        price += GlobalSingletonBehaviour<ConfigManager>.I.GetIngredientCost("cake");
                    }
                }
            }
            else if (completedOrder.Product.Type == ProductTypes.IceCream1)
            {
                // Ice cream is priced per ingredient too: scoops use the "icecream" key and
                // everything else uses "icecreamTopping". Two scoops and one topping therefore
                // cost 2 × "icecream" + 1 × "icecreamTopping".
                foreach (IceCreamIngredientTypes ing in completedOrder.Product.Ingredients)
                {
                    if (BaseIceCream.IsIceCream(ing))
                    {
                        price += GlobalSingletonBehaviour<ConfigManager>.I.GetIngredientCost("icecream");
                    }
                    else
                    {
                        price += GlobalSingletonBehaviour<ConfigManager>.I.GetIngredientCost("icecreamTopping");
                    }
                }
            }
            else
            {
                price += GlobalSingletonBehaviour<ConfigManager>.I.GetIngredientCost(completedOrder.Product.Type.ToString().ToLower());
            }
        }
        return price;
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper one, so the clip number is 1 to 5. The
    /// {0:00} format pads it to names such as "waiter_bring03".
    /// </summary>
    protected void PlayPlayRandomSfxOrderComplete()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx(string.Format("waiter_bring{0:00}", Random.Range(1, 6))));
    }

    /// <summary>
    /// Same 1 to 5 pick as the order-complete sound, applied to the menu clips.
    /// </summary>
    protected void PlayPlayRandomSfxMenuGived()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx(string.Format("waiter_menu_give{0:00}", Random.Range(1, 6))));
    }

    protected void PlayPlayRandomSfxMoneyTaked()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx(string.Format("waiter_money_take{0:00}", Random.Range(1, 6))));
    }
}
