/*
 * Plays one comic frame's named clip, either forward from its start at speed 4 or backward from
 * its end at speed -1.5, and offers coroutines that wait until the Animation stops.
 */
using System.Collections;
using UnityEngine;

public class ComicsFrame : MonoBehaviour
{
    public Animation animationComponent;

    [SerializeField]
    private string nameAnimation;

    private const float NORMAL_SPEED = 4f;
    private const float REVERSE_SPEED = -1.5f;

    public void PlayAnimation(bool reverse = false)
    {
        // A frame with no clips plays nothing, so its wait coroutines finish at once.
        if (animationComponent.GetClipCount().Equals(0))
        {
            return;
        }

        if (reverse)
        {
            // Starting at normalized time 1 with a negative speed runs the clip from its end back
            // to its start.
            animationComponent[nameAnimation].normalizedTime = 1;
            animationComponent[nameAnimation].speed = REVERSE_SPEED;
            animationComponent.Play(PlayMode.StopAll);
        }
        else
        {
            animationComponent[nameAnimation].normalizedTime = 0;
            animationComponent[nameAnimation].speed = NORMAL_SPEED;
            animationComponent.Play(PlayMode.StopAll);
        }
    }

    public IEnumerator WaitEndPlayAnyAnimation()
    {
        while (animationComponent.isPlaying)
        {
            yield return null;
        }
    }

    public IEnumerator WaitEndPlayAnimation(string nameAnimation)
    {
        while (animationComponent.IsPlaying(nameAnimation))
        {
            yield return null;
        }
    }
}
