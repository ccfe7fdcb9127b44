/*
 * Holds a click flag that a coroutine can wait on; once the button is marked as the end, a click
 * calls ComicsManager to leave the comic instead of setting the flag.
 */
using System.Collections;
using UnityEngine;

public class ComicsButton : MonoBehaviour
{
    public bool IsEnd = false;
    public bool Clicked { get; set; }

    public void Init()
    {
        Clicked = false;
    }

    public void Click()
    {
        if (IsEnd)
        {
            LocalSingletonBehaviour<ComicsManager>.I.ContinueComix();
            return;
        }

        Clicked = true;

    }

    public IEnumerator WaitClick()
    {
        // Polls once per frame, then clears the flag so that the next wait needs a new click.
        while (!Clicked)
            yield return null;

        Clicked = false;
    }

}
