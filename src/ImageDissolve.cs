/*
 * Fades an Image between two colours in fixed time steps run by a coroutine, with an animation
 * curve shaping the progress. Play ignores calls while a fade runs or the object is inactive. When
 * a fade ends it can swap the colours for a back-and-forth effect and fires a one-shot callback.
 */
using UnityEngine;
using System.Collections;
using CalviNor;
using UnityEngine.UI;

public class ImageDissolve : MonoBehaviour
{
    [SerializeField]
    float time = 0.2f;
    [SerializeField]
    float updatePeriod = 0.02f;

    [SerializeField]
    Color32 from;
    [SerializeField]
    Color32 to;

    [SerializeField]
    AnimationCurve speedCurve;

    [SerializeField]
    Image imageRenderer;

    public MethodVoid callback;

    IEnumerator thread;
    bool isPlaying = false,
        isSwapColor = false;

    void Start()
    {
        imageRenderer.color = from;
    }

    void OnDisable()
    {
        // Disabling snaps to the end colour, so a fade cut short still ends in its final state
        // and a later Play runs again.
        imageRenderer.color = to;
        isPlaying = false;
    }

    public void Play()
    {
        Play(0f);
    }

    public void Play(float delay)
    {
        if (isPlaying || !gameObject.activeSelf)
        {
            return;
        }

        // Truncated step count: time 1 with period 0.25 gives 4 steps, and a time shorter than
        // updatePeriod gives 0, so the fade jumps straight to the end colour after the delay.
        int step = (int)(time / updatePeriod);
        isPlaying = true;
        thread = Playing(step, delay);
        StartCoroutine(thread);
    }

    /// <summary>
    /// The default time of -1 keeps the current duration; the new colours take effect on the next
    /// Play.
    /// </summary>
    public void Set(Color32 from, Color32 to, float time = -1f)
    {
        this.from = from;
        this.to = to;
        if (time != -1f)
        {
            this.time = time;
        }
    }

    public void SwapColor()
    {
        isSwapColor = !isSwapColor;

        Color32 temp = from;
        from = to;
        to = temp;
    }

    IEnumerator Playing(int step, float delay)
    {
        // Each step waits updatePeriod and adds 1/step, so with 4 steps the curve is read at 0.25,
        // 0.5, 0.75 and 1; the end colour is set afterwards to cover rounding.
        float increase = 1.0f / step;
        float progress = 0;
        yield return new WaitForSeconds(delay);

        for (int i = 0; i < step; ++i)
        {
            yield return new WaitForSeconds(updatePeriod);
            progress += increase;
            imageRenderer.color = Color32.Lerp(from, to, speedCurve.Evaluate(progress));
        }

        imageRenderer.color = to;

        isPlaying = false;

        if (isSwapColor)
        {
            // SwapColor also flips the flag, so it is set again to keep swapping after every play.
            SwapColor();
            isSwapColor = true;
        }

        if (callback != null)
        {
            callback();
            // Cleared after one call, so it must be set again before each Play that needs it.
            callback = null;
        }
    }

    public void SetAlpha(float a)
    {
        // Sets the whole colour to white at alpha a, dropping any tint.
        imageRenderer.color = new Color(1, 1, 1, a);
    }
}
