using System;

/// <summary>
/// The game's actions. Views listen to its static events to redraw.
/// </summary>
public class ActionController : SceneInstance<ActionController>
{
    public static event Action OnForceUpdate;

    /// <summary>
    /// Makes every listening view redraw from the current state.
    /// </summary>
    public void ForceUpdate()
    {
        if (OnForceUpdate != null)
        {
            OnForceUpdate();
        }
    }
}
