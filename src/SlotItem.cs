/*
 * Flies a UI object along a quadratic Bezier curve to a target and then runs a callback. StartMove
 * launches Move, which waits for MoveToPoint to finish before invoking the callback. The flight
 * plays a sound and advances once per frame until the object reaches or passes the target on both
 * axes.
 */
using System;
using System.Collections;
using Cyvatix.Audio;
using Cyvatix.Core;
using KBCakeMath;
using UnityEngine;

public class SlotItem : MonoBehaviour
{
    public void StartMove(Vector2 fromPosition, Vector2 to, float speed, Action callback)
    {
        StartCoroutine(Move(fromPosition, to, speed, callback));
    }

    IEnumerator Move(Vector2 fromPosition, Vector2 to, float speed, Action callback)
    {
        yield return MoveToPoint(fromPosition, to, speed);
        callback.Invoke();
    }

    IEnumerator MoveToPoint(Vector2 fromPosition, Vector2 to, float speed)
    {
        // With equal endpoints there is no flight and no sound, but the callback still runs.
        if (to.Equals(fromPosition))
            yield break;

        Vector2 fly_direction = to - fromPosition;
        float distance = fly_direction.magnitude;
        fly_direction.Normalize();
        Vector2 curr_direction = fly_direction;

        Vector2 middle_pnt = fromPosition + fly_direction * (distance / 2f);
        // The control point is set to the start's x and the target's y, plus a small offset, which
        // bends the path into a curve.
        middle_pnt.x = fromPosition.x + 0.0001f;
        middle_pnt.y = to.y + 0.0001f;

        float curr_distance = 0;
        Vector2 currValue = Vector2.zero;
        Vector2 currPos = Vector2.zero;

        SingletonGlobal<AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("item_fly"), AudioManager.TypesAudioSource.Sfx);

        do
        {
            // Each frame adds speed times the fixed timestep to the distance travelled. For
            // example, speed 500 and a 0.02 step add 10 units.
            currValue = fly_direction * speed * Time.fixedDeltaTime;
            curr_distance += currValue.magnitude;

            // curr_distance / distance is the curve parameter, and it is not clamped here.
            currPos = Utils.GetBezier2Point(fromPosition, middle_pnt, to, curr_distance / distance);
            curr_direction = currPos - (Vector2)GetComponent<RectTransform>().position;
            curr_direction.Normalize();
            transform.position = currPos;

            bool isX = false;
            bool isY = false;
            // An axis counts as arrived when the latest step moved toward the target on that axis
            // and reached or passed its coordinate.
            if ((curr_direction.x > 0 && currPos.x >= to.x) || (curr_direction.x < 0 && currPos.x <= to.x))
            {
                isX = true;
            }
            if ((curr_direction.y > 0 && currPos.y >= to.y) || (curr_direction.y < 0 && currPos.y <= to.y))
            {
                isY = true;
            }
            if (isX && isY)
            {
                break;
            }
            yield return 0;
        } while (true);
    }
}
