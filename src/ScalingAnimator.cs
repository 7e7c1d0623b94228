/*
 * A pulse effect: Play resets progress to zero, and each update scales the object from size back
 * down to 1 over duration. Progress starts at 999, so nothing animates before Play.
 */
using UnityEngine;

public class ScalingAnimator : AnimatingUpdater {
    [SerializeField] protected float duration = 0.4f;
    [SerializeField] protected float size = 1.1f;
    private float progress = 999f;

    public void Play()
    {
        progress = 0;
    }

    protected override void UpdateProgress(float deltaTime)
    {
        if(progress < duration)
        {
            progress += deltaTime;
            // With duration 0.4 and size 1.1, the scale is 1.05 after 0.2s. The last step can push
            // progress past duration, but Lerp clamps t, so the scale ends at exactly 1.
            transform.localScale = Vector3.one * Mathf.Lerp(size, 1f, progress / duration);
        }
    }
}
