/*
 * Drives a comic made of pages. Start hides every frame, then Worker plays the pages in turn.
 * After each page except the last, the button is shown, and a click reverses that page before the
 * next one begins. After the last page the button is marked as the end, so its click calls
 * ContinueComix, which stops the comics music and loads TargetLevel. SkipComics stops the page
 * loop and jumps straight to that exit.
 */
using System.Collections;
using UnityEngine;

public class ComicsManager : LocalSingletonBehaviour<ComicsManager>
{
    [SerializeField]
    private ComicsPage[] pages;

    [SerializeField]
    private bool autoTrasitionPage;

    [SerializeField]
    private ComicsButton button;

    private int currentIndex;

    [SerializeField]
    private int TargetLevel = -1;

    private void Start()
    {
        for(int i = 0, len = pages.Length; i < len; i++)
        {
            pages[i].Init();
        }
        StartCoroutine(Worker());
    }

    private IEnumerator Worker()
    {
        if(pages == null)
        {
            yield break;
        }

        if (pages.Length.Equals(0))
        {
            yield break;
        }

        while (currentIndex < pages.Length)
        {
            button.Init();
            button.gameObject.SetActive(false);
            yield return pages[currentIndex].PageWorker();

            // On the last page, the button stays active and only the index advances, which ends
            // the loop and leaves the end click to finish the comic.
            if (currentIndex + 1 == pages.Length)
            {
                button.gameObject.SetActive(true);
                button.IsEnd = true;
            }
            else
            {
                button.gameObject.SetActive(true);
                if (autoTrasitionPage)
                {
                    yield return button.WaitClick();
                }
                else
                {
                    yield return button.WaitClick();
                }
                button.gameObject.SetActive(false);
                yield return pages[currentIndex].ReversePage();
            }

            currentIndex++;
           
        }
    }

    public void SkipComics()
    {
        // Stopping the coroutines first keeps Worker from going on with pages while the level
        // loads.
        StopAllCoroutines();
        ContinueComix();
    }

    public void ContinueComix()
    {
        Cyvatix.Audio.AudioManager.Instance.StopSound(GlobalSingletonBehaviour<ResourcesManager>.I.GetMusic("comics"), 0);
        // TargetLevel defaults to -1 unless set in the inspector; the comic is not shown again.
        GlobalSingletonBehaviour<TransitionManager>.I.LoadLevel(TargetLevel, true, false);
    }
}
