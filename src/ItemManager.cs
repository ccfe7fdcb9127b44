/*
 * Spawns tip coins for clients and lets the player collect them by pointing. The coin type comes
 * from the client's mood or is forced to Extra by extra tips. A coin of that type is taken from
 * ObjectPool, initialized with the client's drop point, a randomized spot near
 * appearEndPositionPoint and the money text position, started, and tracked in dropItems. Each
 * frame once a coin has been dropped, a raycast from the mouse position asks any hit drop item to
 * TryTake, and WaitDroppedItems waits until the tracked items settle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class ItemManager : LocalSingletonBehaviour<ItemManager>
{
    [SerializeField]
    private Transform moneyTextTransform;
    [SerializeField]
    private Transform fireworkTransform;

    [SerializeField]
    private Transform appearEndPositionPoint;

    [SerializeField]
    private Vector3 minOffsetEndPos;

    [SerializeField]
    private Vector3 maxOffsetEndPos;

    [SerializeField]
    private float coinLiveDuration = 20f;

    [SerializeField]
    private LayerMask layer;
    [SerializeField]
    private Camera cam;

    private List<BaseDropItem> dropItems = new List<BaseDropItem>();

    /// <summary>
    /// Mood maps to coins in bands: 9 or more gold, 7 to under 9 silver, 5 to under 7 copper, below
    /// 5 nothing; e.g. mood 8 gives Silver. Extra tips override the band even when mood alone would
    /// give nothing.
    /// </summary>
    public void DropCoin(BaseClientObject client)
    {
        var coinType = CoinItem.Types.None;
        if (client.Client.Mood >= 9)
        {
            coinType = CoinItem.Types.Gold;
        }
        else if (client.Client.Mood >= 7 && client.Client.Mood < 9)
        {
            coinType = CoinItem.Types.Silver;
        }
        else if (client.Client.Mood >= 5 && client.Client.Mood < 7)
        {
            coinType = CoinItem.Types.Copper;
        }

        if (client.Client.ExtraTips)
        {
            coinType = CoinItem.Types.Extra;
        }

        if (coinType == CoinItem.Types.None) return;

        // The coin type's integer value selects the pooled item, so the pool's entries have to
        // line up with CoinItem.Types.
        var coin = LocalSingletonBehaviour<ObjectPool>.I.GetItem((int) coinType).GetComponent<CoinItem>();

        coin.Init(
            client.PointDropItems.transform.position,
            GetAppearEndPosition(),
            moneyTextTransform.transform.position,
            coinLiveDuration);
        coin.StartDrop();

        // Entries are not removed from dropItems in this class; later checks skip null and Dead
        // ones.
        dropItems.Add(coin);
    }

    /// <summary>
    /// Uses the given type instead of the mood bands, but extra tips still replace it and None
    /// still drops nothing.
    /// </summary>
    public void DropCoin(BaseClientObject client, CoinItem.Types coinType)
    {
        if (client.Client.ExtraTips)
        {
            coinType = CoinItem.Types.Extra;
        }

        if (coinType == CoinItem.Types.None) return;

        var coin = LocalSingletonBehaviour<ObjectPool>.I.GetItem((int)coinType).GetComponent<CoinItem>();

        coin.Init(
            client.PointDropItems.transform.position,
            GetAppearEndPosition(),
            moneyTextTransform.transform.position,
            coinLiveDuration);
        coin.StartDrop();

        dropItems.Add(coin);
    }

    /// <summary>
    /// Each axis gets an independent Random.Range offset between the min and max vectors.
    /// </summary>
    private Vector3 GetAppearEndPosition()
    {
        return new Vector3( 
            appearEndPositionPoint.transform.position.x + Random.Range(minOffsetEndPos.x, maxOffsetEndPos.x),
            appearEndPositionPoint.transform.position.y + Random.Range(minOffsetEndPos.y, maxOffsetEndPos.y),
            appearEndPositionPoint.transform.position.z + Random.Range(minOffsetEndPos.z, maxOffsetEndPos.z));
    }

    /// <summary>
    /// The one-second timer restarts whenever any tracked item is neither Dead nor Ready, so the
    /// coroutine ends only after a full second in which every item was settled or gone; with
    /// nothing ever dropped it ends at once.
    /// </summary>
    public IEnumerator WaitDroppedItems()
    {
        Debug.Log("*** WAIT DROPPPED ITEMS STARTED!!! ***");
        if (dropItems.Count.Equals(0))
        {
            yield break;
        }

        float timerChecker = 1f;
        while (timerChecker > 0f)
        {
            timerChecker -= Time.deltaTime;
            var flyingItems = dropItems.Where(x => x != null && x.State != BaseDropItem.DropItemStates.Dead && x.State != BaseDropItem.DropItemStates.Ready)
                    .ToList();
            foreach (var item in flyingItems)
            {
                Debug.Log(item.name + " - " + item.State);
            }
            if (dropItems.Where(x => x != null && x.State != BaseDropItem.DropItemStates.Dead && x.State != BaseDropItem.DropItemStates.Ready).Count() > 0)
            {
                timerChecker = 1f;
            }
            yield return null;
        }

        Debug.Log("*** WAIT DROPPPED ITEMS WAS END!!! ***");
    }

    /// <summary>
    /// Raycasts only against layer, within 1000 units; Input.mousePosition is read every frame with
    /// no button check, so pointing at a coin is enough to call TryTake, and hits without a
    /// BaseDropItem are ignored.
    /// </summary>
    private void Update()
    {
        if (dropItems.Count > 0)
        {
            RaycastHit hit;

            Ray ray = cam.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 1000, layer))
            {
                if (hit.transform != null)
                {
                    Debug.Log(hit.transform);
                }
                else
                {
                    Debug.Log("NULL");
                }


                if (hit.transform != null && hit.transform.GetComponent<BaseDropItem>() != null)
                {
                    hit.transform.GetComponent<BaseDropItem>().TryTake();
                }
            }
        }
    }
}
