using System.Collections;
using UnityEngine;

/// <summary>
/// The scene's full-screen fade. FadeIn covers the screen (alpha 1), FadeOut uncovers it (alpha 0);
/// both are yielded by their callers and take the given seconds.
/// </summary>
public class FadeManager : LocalSingletonBehaviour<FadeManager>
{
    /// <summary>
    /// The cover; without one only the alpha value is kept.
    /// </summary>
    [SerializeField]
    private CanvasGroup canvasGroup;

    private float alpha;

    private float Alpha
    {
        get { return alpha; }
        set
        {
            alpha = value;
            if (canvasGroup != null)
            {
                canvasGroup.alpha = value;
            }
        }
    }

    public void ForceFadeIn()
    {
        Alpha = 1f;
    }

    public IEnumerator FadeIn(float time)
    {
        return Fade(1f, time);
    }

    public IEnumerator FadeOut(float time)
    {
        return Fade(0f, time);
    }

    private IEnumerator Fade(float target, float time)
    {
        float start = Alpha;
        for (float t = 0f; t < time; t += Time.deltaTime)
        {
            Alpha = Mathf.Lerp(start, target, t / time);
            yield return null;
        }
        Alpha = target;
    }
}
