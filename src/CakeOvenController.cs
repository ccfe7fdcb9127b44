/*
 * Coordinates a station of up to four ovens and a set of trays. Children 0 to 3 are oven slots,
 * each holding an oven as its first child, and child 4 holds the tray container. Init builds the
 * arrays from that layout, and Update rebuilds them while they are empty. Ovens add themselves to
 * a queue, and CookingOrder runs the head oven's Cooking to completion before taking the next, so
 * one oven cooks at a time. A single spare slot holds one finished cake while every tray is full,
 * and the cake moves into the first tray that empties.
 */
using Cyvatix.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CakeOvenController : MonoBehaviour
{
    [SerializeField]
    private BobSpriteController bobSpriteController;
    [SerializeField]
    private CakeOven[] cakeOvens;
    [SerializeField]
    private TrayObject[] cakeTrays;

    private Cake spareCake;

    public Cake SpareCake
    {
        get
        {
            return spareCake;
        }
    }

    private List<CakeOven> order = new List<CakeOven>();

    /// <summary>
    /// Index in cakeOvens of the oven that produced the spare cake; -1 until a spare cake is
    /// stored.
    /// </summary>
    private int spareCakeIndexOven = -1;

    public BobSpriteController BobSpriteController
    {
        get
        {
            return bobSpriteController;
        }
    }

    private void Start()
    {
        StartCoroutine(CookingOrder());

        Init();
    }

    /// <summary>
    /// Reads child 4 and the first four children, so the controller needs at least five children;
    /// slots with no child are skipped.
    /// </summary>
    private void Init()
    {
        var ovens = new List<CakeOven>();
        for (int i = 0; i < 4; i++)
        {
            if (transform.GetChild(i).childCount > 0)
            {
                ovens.Add(transform.GetChild(i).GetChild(0).GetComponent<CakeOven>());
            }
        }

        cakeOvens = ovens.ToArray();

        if (transform.GetChild(4).childCount > 0)
        {
            cakeTrays = new TrayObject[transform.GetChild(4).GetChild(0).childCount];
            for (int i = 0; i < transform.GetChild(4).GetChild(0).childCount; i++)
            {
                cakeTrays[i] = transform.GetChild(4).GetChild(0).GetChild(i).GetComponent<TrayObject>();
            }
        }
        else
        {
            cakeTrays = new TrayObject[0];
        }

        // Unsubscribing before subscribing keeps one handler per tray, even though Init can run
        // many times.
        foreach (var tray in cakeTrays)
        {
            tray.OnEmpty -= TrayObject_OnEmpty;
            tray.OnEmpty += TrayObject_OnEmpty;
        }
    }

    private void Update()
    {
        // Runs Init again every frame while there are no ovens or no trays, or while the first
        // entry has been destroyed; a station with no trays rebuilds each frame.
        if (cakeOvens == null || cakeOvens.Length == 0 || cakeOvens[0] == null || cakeTrays == null || cakeTrays.Length == 0 || cakeTrays[0] == null)
        {
            Init();
        }
    }

    /// <summary>
    /// When any tray empties, moves the spare cake into a tray and hides the bar of the oven that
    /// made it.
    /// </summary>
    private void TrayObject_OnEmpty()
    {
        if (spareCake != null)
        {
            if (spareCakeIndexOven != -1)
            {
                cakeOvens[spareCakeIndexOven].HudBar.gameObject.SetActive(false);
            }
            PutInAnyEmptyTray(spareCake);
            spareCake = null;
        }
    }

    /// <summary>
    /// Fills the first empty tray in array order; returns false when all trays are taken.
    /// </summary>
    public bool PutInAnyEmptyTray(Cake cake)
    {
        foreach (var tray in cakeTrays)
        {
            if (tray.IsEmpty)
            {
                tray.PutProduct(cake);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Holds at most one spare cake; a second call returns false and leaves the first cake in
    /// place.
    /// </summary>
    public bool PutSpareCake(Cake cake, CakeOven oven)
    {
        if (spareCake == null)
        {
            for (int i = 0; i < cakeOvens.Length; i++)
            {
                if (cakeOvens[i] == oven)
                {
                    spareCakeIndexOven = i;
                    break;
                }
            }
            spareCake = cake;
            return true;
        }
        return false;
    }

    /// <summary>
    /// With spare true, a free spare slot counts as room; with false, only empty trays count.
    /// </summary>
    public bool AnyEmptyTrayExist(bool spare = true)
    {
        if (spare && spareCake == null)
        {
            return true;
        }

        foreach (var tray in cakeTrays)
        {
            if (tray.IsEmpty)
            {
                return true;
            }
        }
        return false;
    }

    public void AddInOrder(CakeOven oven)
    {
        order.Add(oven);
    }

    public void RemoveFromOrder(CakeOven oven)
    {
        order.RemoveAll(x => x == oven);
    }

    public void RemoveLastOrder(CakeOven oven)
    {
        for (int i = order.Count - 1; i > 0; i--)
        {
            if (order[i] == oven)
            {
                order.RemoveAt(i);
                break;
            }
        }
    }

    private IEnumerator CookingOrder()
    {
        while (true)
        {
            if (order.Count > 0)
            {
                // Holds the queue while the spare slot and every tray are taken.
                while(!AnyEmptyTrayExist(true) && spareCake != null)
                {
                    yield return null;
                }

                // The wait may end with the queue emptied by RemoveFromOrder. Cooking finishes
                // before index 0 is removed, so RemoveLastOrder cannot drop the running order.
                if (order.Count > 0)
                {
                    yield return order[0].Cooking();
                    order.RemoveAt(0);
                }
            }
            yield return null;
        }
    }
}
