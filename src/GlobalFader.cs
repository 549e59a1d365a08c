using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Screen fades in real time: fades given canvas groups, or a full-screen black overlay that
/// calls back once fully black (where scenes are swapped) and then fades out again.
/// </summary>
public class GlobalFader : Singleton<GlobalFader>
{
    [SerializeField] private CanvasGroup overlay;

    /// <summary>
    /// After delay, calls onStart and fades the groups' alpha from fromAlpha to toAlpha over
    /// duration, then calls onEnd.
    /// </summary>
    public void Fade(CanvasGroup[] groups, float fromAlpha, float toAlpha, Action onStart, Action onEnd, float duration, float delay)
    {
        StartCoroutine(FadeGroups(groups, fromAlpha, toAlpha, onStart, onEnd, duration, delay));
    }

    /// <summary>
    /// After delay, calls onStart and fades the overlay to black over duration, calls onFullyBlack,
    /// holds black for holdTime, fades back over duration and calls onEnd.
    /// </summary>
    public void Fade(Action onStart, Action onFullyBlack, Action onEnd, float duration, float holdTime, float delay)
    {
        StartCoroutine(FadeThroughBlack(onStart, onFullyBlack, onEnd, duration, holdTime, delay));
    }

    /// <summary>
    /// After delay, calls onStart and fades the overlay to black over duration, then calls
    /// onFullyBlack; the screen stays black until FadeOut.
    /// </summary>
    public void FadeIn(Action onStart, Action onFullyBlack, float duration, float delay)
    {
        StartCoroutine(FadeGroups(new CanvasGroup[] { overlay }, 0f, 1f, onStart, onFullyBlack, duration, delay));
    }

    /// <summary>
    /// Fades the overlay from its alpha now back out over duration, once the screen a FadeIn led
    /// to is in place.
    /// </summary>
    public void FadeOut(float duration)
    {
        StartCoroutine(FadeGroups(new CanvasGroup[] { overlay }, overlay.alpha, 0f, null, null, duration, 0f));
    }

    private IEnumerator FadeThroughBlack(Action onStart, Action onFullyBlack, Action onEnd, float duration, float holdTime, float delay)
    {
        CanvasGroup[] groups = { overlay };
        yield return FadeGroups(groups, 0f, 1f, onStart, onFullyBlack, duration, delay);
        yield return FadeGroups(groups, 1f, 0f, null, onEnd, duration, holdTime);
    }

    private IEnumerator FadeGroups(CanvasGroup[] groups, float fromAlpha, float toAlpha, Action onStart, Action onEnd, float duration, float delay)
    {
        for (float time = 0f; time < delay; time += Time.unscaledDeltaTime)
        {
            yield return null;
        }

        if (onStart != null)
        {
            onStart();
        }

        for (float time = 0f; time < duration; time += Time.unscaledDeltaTime)
        {
            SetAlpha(groups, Mathf.Lerp(fromAlpha, toAlpha, time / duration));
            yield return null;
        }
        SetAlpha(groups, toAlpha);

        if (onEnd != null)
        {
            onEnd();
        }
    }

    private void SetAlpha(CanvasGroup[] groups, float alpha)
    {
        foreach (CanvasGroup group in groups)
        {
            group.alpha = alpha;
        }
    }
}
