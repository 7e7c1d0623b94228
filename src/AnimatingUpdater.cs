using UnityEngine;

/// <summary>
/// Base of the simple animators: each frame advances the animation by that frame's game time.
/// </summary>
public abstract class AnimatingUpdater : MonoBehaviour
{
    protected virtual void OnEnable()
    {
    }

    void Update()
    {
        UpdateProgress(Time.deltaTime);
    }

    protected abstract void UpdateProgress(float deltaTime);
}
