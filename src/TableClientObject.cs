/*
 * Serves a seated client through a table tray. Process dispatches on the client state: it gives
 * the menu, lets the tray handle the order, or takes payment. When the tray is filled, GheckOrder
 * serves a matching first order, updates mood and combo, and moves to paying once no orders
 * remain. Paying drops a coin, adds the order cost to the level's earnings and leaves. Each step
 * is announced through NotificationCenter posts.
 */
using System.Collections;
using UnityEngine;

public class TableClientObject : BaseClientObject
{
    [SerializeField]
    private TableTray tableTray;

    private int lastIngredientsCount;

    protected override void Awake()
    {
        base.Awake();
        // In this class, GheckOrder is started only from the tray's filled event.
        tableTray.OnFilled += TableTray_OnFilled;
        tableTray.OnEmpty += TableTray_OnEmpty;
    }

    public override void Init(Client client)
    {
        base.Init(client);
        NotificationCenter.DefaultCenter().PostNotification(this, "OnClientInit", tableTray);
    }

    protected override void OnAppear()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "OnClientAppear", tableTray);
        base.OnAppear();
        // Resetting the count lets the first ingredient on a fresh tray play the order effect
        // again.
        lastIngredientsCount = 0;
    }

    private void Update()
    {
        // The key checks below are debug shortcuts that run only with cheats enabled: key 4 drops
        // a coin and key 5 counts an order combo.
        if (GlobalSingletonBehaviour<ProjectSettings>.I.isCheatEnabled == false)
        { return; }

        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            if (Client != null)
            {
                LocalSingletonBehaviour<ItemManager>.I.DropCoin(this);
            }
        }

        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            if (Client != null)
            {
                LocalSingletonBehaviour<ComboManager>.I.DoAction(ComboManager.ActionTypes.Order, this);
            }
        }
    }

    public override IEnumerator Process()
    {
        switch (State)
        {
            // The menu and payment steps run as separate coroutines, so Process returns at once;
            // only the order step yields until the tray finishes.
            case States.WaitForMenu:
                UpdateMood(Client.MoodFromWaiter);
                StartCoroutine(GiveMenu());
                break;
            case States.WaitForOrder:
                yield return tableTray.Process();
                break;
            case States.WaitForPay:
                UpdateMood(Client.MoodFromWaiter);
                StartCoroutine(GetPayment());
                break;
            default:
                yield return null;
                break;
        }
    }

    private void TableTray_OnFilled()
    {
        StartCoroutine(GheckOrder());
    }

    private void TableTray_OnEmpty()
    {
        BubbleClientObject.SetOpacityForOrders(0.3f, tableTray.GetExistOrder(), 1);
    }

    protected override void OnOrder()
    {
        base.OnOrder();

        // The tray targets the first pending order, and GheckOrder retargets it after each served
        // order.
        tableTray.TargetProduct = Client.Orders[0].Product;
    }

    public virtual IEnumerator GiveMenu()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "OnMenuGived", tableTray);

        Debug.Log("TableClient: GiveMenu");
        PlayPlayRandomSfxMenuGived();
        LocalSingletonBehaviour<ComboManager>.I.DoAction(ComboManager.ActionTypes.GiveMenu, this);
        yield return Ordering();
    }

    public virtual IEnumerator GheckOrder()
    {
        Debug.Log("TableClient: GheckOrder");
        if (Client.Orders.Count > 0)
        {
            BubbleClientObject.SetOpacityForOrders(0.3f, tableTray.GetExistOrder(), 1);

            // The effect plays only when the tray product has gained ingredients since the last
            // check; a count going from 2 to 3 plays it once.
            if (tableTray.Product != null && lastIngredientsCount < tableTray.Product.Ingredients.Count)
            {
                BubbleClientObject.PlayOrderEffect();
                lastIngredientsCount = tableTray.Product.Ingredients.Count;
            }

            if (tableTray.HasProduct(Client.Orders[0].Product))
            {
                if (Client.Orders.Count == 0)
                {
                    yield break;
                }

                // If TakeProduct returns null, nothing is served and the order stays first.
                Product served = tableTray.TakeProduct(Client.Orders[0].Product);
                if (served != null)
                {
                    Client.Orders[0].AdditionalCost = served.AdditionalCost;
                    NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderCompleted", Client.Orders[0]);
                    NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderCompletedClientReturn", tableTray);

                    LocalSingletonBehaviour<ComboManager>.I.DoAction(ComboManager.ActionTypes.Order, this);

                    UpdateMood(Client.MoodFromWaiter);
                    CompleteFirstOrder();
                    PlayPlayRandomSfxOrderComplete();

                    if (Client.Orders.Count > 0)
                    {
                        tableTray.TargetProduct = Client.Orders[0].Product;
                    }
                }
            }
        }

        // Paying starts only once every order is served; this also covers a client whose order
        // list was already empty when the tray filled.
        if (Client.Orders.Count == 0)
        {
            yield return Paying();
        }

        yield return null;
    }

    public virtual IEnumerator GetPayment()
    {
        Debug.Log("TableClient: GetPayment");
        NotificationCenter.DefaultCenter().PostNotification(this, "OnTakePayment");
        PlayPlayRandomSfxMoneyTaked();
        LocalSingletonBehaviour<ComboManager>.I.DoAction(ComboManager.ActionTypes.GetPay, this);
        LocalSingletonBehaviour<ItemManager>.I.DropCoin(this);
        LocalSingletonBehaviour<LevelLoopManager>.I.EarnedMoney += GetOrderCost();
        BubbleClientObject.Hide(3);
        yield return Leaving();
    }
}
