/*
 * Pooled achievement popup: Init fills the text and icon and starts Move. Move flies the popup
 * from startPos to endPos while fading in, holds for timeStop seconds, then flies back while
 * fading out. It then sets IsDone, waits timePool seconds and returns the object to ObjectPool
 * with IsDone cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UIAchievment : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private Image iconAchievment;
    [SerializeField]
    private float speedIn;
    [SerializeField]
    private float speedOut;
    [SerializeField]
    private float timeStop;
    [SerializeField]
    private float timePool;
    [SerializeField]
    private TextMeshProUGUI description;

    public bool IsDone { get; set; }


    public void Init(Vector3 startPos, Vector3 endPos, string message, int index, string shortName)
    {
        description.text = message;

        iconAchievment.sprite = GlobalSingletonBehaviour<ResourcesManager>.I.GetAchievmentIcon(shortName, index.ToString());

        // This alpha of 1 is overwritten on the first frame of the fly-in, where the fade starts
        // at 0.
        this.canvasGroup.alpha = 1;

        transform.localScale = Vector2.one;
        StartCoroutine(Move(startPos, endPos));
    }

    IEnumerator Move(Vector3 startPos, Vector3 endPos)
    {
        yield return MoveToPoint(startPos, endPos, speedIn, true);
        yield return new WaitForSeconds(timeStop);

        yield return MoveToPoint(endPos, startPos, speedOut);
        // IsDone is true only between the end of the fly-out and the return to the pool.
        IsDone = true;
        yield return new WaitForSeconds(timePool);
        Remove();
    }

    void Remove()
    {
        IsDone = false;
        LocalSingletonBehaviour<ObjectPool>.I.FreeItem(gameObject);
    }

    /// <summary>
    /// Moves along a quadratic Bezier whose control point takes x from `from` and y from `to`, so
    /// the path bends toward that corner instead of running straight. Progress advances by
    /// speed·deltaTime along the straight line each frame.
    /// </summary>
    IEnumerator MoveToPoint(Vector3 from, Vector3 to, float speed, bool isOpen = false)
    {
        if (to.Equals(from))
        {
            yield break;
        }

        var fly_direction = to - from;
        var distance = fly_direction.magnitude;
        fly_direction.Normalize();

        var curr_direction = fly_direction;

        var middle_pnt = from + fly_direction * (distance / 2);
        middle_pnt.x = from.x + 0.0001f;
        middle_pnt.y = to.y + 0.0001f;

        float curr_distance = 0;
        Vector3 currValue = Vector3.zero;

        Vector3 currPos = from;

        float startDistance = Vector3.Distance(currPos, to);
        float currDistance = 0f;
        // Stops within 10 units of the target, so the last position is close to `to`, or `to`
        // itself when a step would pass it.
        while (Vector3.Distance(currPos, to) > 10)
        {
            currDistance = Vector3.Distance(currPos, to);
            if (isOpen)
            {
                // Alpha follows the share of the starting distance covered: with startDistance 400
                // and 100 left, fading in gives 0.75 and fading out gives 0.25.
                canvasGroup.alpha = (startDistance - currDistance) / startDistance;
            }
            else
            {
                canvasGroup.alpha = (currDistance) / startDistance;
            }

            currValue = fly_direction * speed * Time.deltaTime;
            curr_distance += currValue.magnitude;
            // Progress is distance travelled along the straight line divided by its length, used
            // as the curve parameter up to 1.
            currPos = Utils.GetBezier2Point(from, middle_pnt, to, Mathf.Clamp01(curr_distance / distance));
            curr_direction = currPos - GetComponent<RectTransform>().localPosition;
            curr_direction.Normalize();
            GetComponent<RectTransform>().localPosition = currPos;
            // Yielding 0 waits one frame.
            yield return 0;
        }
    }
}
