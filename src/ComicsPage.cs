/*
 * Reveals a page's frames one at a time. Each frame is activated and its animation plays, then the
 * page waits either a fixed 0.2 s or for player input before the next frame. ReversePage plays
 * every frame backward at once, waits until none is playing, then hides them all. CurrentIndex
 * keeps its position between calls, and in this file only PageWorker advances it.
 */
using System.Collections;
using UnityEngine;

public class ComicsPage : MonoBehaviour
{
    public ComicsFrame[] Frames;

    public int CurrentIndex;

    [SerializeField]
    private bool clickToContinue;

    private const float delayBetweenFrames = 0.2f;
    private const float startComicsDelay = 0.2f;

    /// <summary>
    /// Hiding every frame up front lets PageWorker reveal them in order; ComicsManager calls this
    /// from its Start.
    /// </summary>
    public void Init()
    {
        for(int i = 0, len = Frames.Length; i < len; i++)
        {
            Frames[i].gameObject.SetActive(false);
        }
    }

    public IEnumerator PageWorker()
    {
        if (Frames == null)
        {
            yield break;
        }

        if (Frames.Length.Equals(0))
        {
            yield break;
        }

        // Задержка перед нариссовкой комиксов
        yield return new WaitForSeconds(startComicsDelay);

        while (CurrentIndex < Frames.Length)
        {
            Frames[CurrentIndex].gameObject.SetActive(true);
            Frames[CurrentIndex].PlayAnimation();
            // The wait checks the frame's whole Animation component, so any clip playing on it
            // holds the page.
            yield return Frames[CurrentIndex].WaitEndPlayAnyAnimation();

            if (clickToContinue)
            {
                yield return WaitContinue();
            }
            else
            {
                yield return new WaitForSeconds(delayBetweenFrames);
            }

            CurrentIndex++;
        }
    }
    
    public IEnumerator ReversePage()
    {
        if(Frames == null)
        {
            yield break;
        }
        if (Frames.Length.Equals(0))
        {
            yield break;
        }

        for (int i = 0; i < Frames.Length; i++)
        {
            Frames[i].PlayAnimation(true);
        }
        
        yield return WaitEndAllAnimations();

        for (int i = 0; i < Frames.Length; i++)
        {
            Frames[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Polled each frame by WaitEndAllAnimations; it returns true while any frame's Animation is
    /// still playing.
    /// </summary>
    private bool AnyAnimationIsPlaying()
    {
        for (int i = 0; i < Frames.Length; i++)
        {

            if (Frames[i].animationComponent.isPlaying)
            {
                return true;
            }

        }
        return false;
    }
    private IEnumerator WaitEndAllAnimations()
    {
        while (AnyAnimationIsPlaying())
        {
            yield return null;
        }
    }
    private IEnumerator WaitContinue()
    {
        // On mobile this waits until no finger is down, then for a fresh touch.
        if (Application.isMobilePlatform)
        {
            while (!Input.touchCount.Equals(0))
            {
                yield return null;
            }

            while (Input.touchCount.Equals(0))
            {
                yield return null;
            }

            yield break;
        }

        // On other platforms, any key or mouse button pressed this frame continues.
        while (!Input.anyKeyDown)
        {
            yield return null;
        }
    }
}
