/*
 * Puts topping mixers in line for one shared worker. Mixers append themselves to the queue and
 * poll CanWorking until they reach its head. The Worker coroutine moves the John sprite and the
 * shared progress bar to the head mixer's slot while that mixer is processing, and drops the head
 * once it stops. With an empty queue, the worker returns to its start position.
 */
using Cyvatix.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CakeToppingController : MonoBehaviour
{
    [SerializeField]
    private JohnSpriteController johnSpriteController;
    [SerializeField]
    private Transform[] points;
    [SerializeField]
    private Transform[] hudBarPoints;

    public HudBar hudBar;

    private List<CakeToppingMixer> order = new List<CakeToppingMixer>();

    private void Start()
    {
        hudBar.gameObject.SetActive(false);

        StartCoroutine(Worker());
    }

    public void AddMeToOrder(CakeToppingMixer mixer)
    {
        order.Add(mixer);
    }

    /// <summary>
    /// Only the queue head may work; a mixer calls AddMeToOrder before it polls, so the queue is
    /// not empty here.
    /// </summary>
    public bool CanWorking(CakeToppingMixer mixer)
    {
        return order[0] == mixer;
    }

    private IEnumerator Worker()
    {
        yield return new WaitForSeconds(0.25f);

        // Counts slots whose first child is active; with none, the worker is hidden and the
        // coroutine ends for good.
        var countChilds = 0;
        // Visits at most the first 4 children.
        for (int i = 0; i < Mathf.Min(transform.childCount, 4); i++)
        {
            if (transform.GetChild(i).childCount > 0 && transform.GetChild(i).GetChild(0).gameObject.activeSelf)
            {
                countChilds++;
            }
        }

        if (countChilds == 0)
        {
            johnSpriteController.gameObject.SetActive(false);
            yield break;
        }

        var setted = false;

        while (true)
        {
            if (order.Count > 0 && order[0].Processing)
            {
                if (!setted)
                {
                    setted = true;
                    // Positions are set once per head: slots 0 and 1 flip the sprite, and the slot
                    // index picks both the worker point and the bar point.
                    johnSpriteController.Flip = (order[0].transform.parent.GetSiblingIndex() <= 1);
                    johnSpriteController.transform.position = points[(order[0].transform.parent.GetSiblingIndex())].position;
                    hudBar.transform.position = hudBarPoints[(order[0]).transform.parent.GetSiblingIndex()].position;
                    johnSpriteController.Work = true;
                }
            }
            else
            {
                // A head that is no longer processing is dropped, one per frame.
                setted = false;

                if (order.Count > 0)
                {
                    order.RemoveAt(0);
                } else
                {
                    if (johnSpriteController.Inited)
                    {
                        johnSpriteController.transform.position = johnSpriteController.StartPosition;
                        johnSpriteController.Work = false;
                    }
                }
            }

            yield return null;
        }
    }
}
