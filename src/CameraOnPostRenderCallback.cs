/*
 * Runs an action once, after the main camera's next render. It adds a temporary component that
 * removes itself after its first OnPostRender.
 */
using UnityEngine;
using UnityEngine.Events;

public class CameraOnPostRenderCallback : MonoBehaviour
{
    public UnityAction action;
    void OnPostRender()
    {
        if(action != null)
        {
            action.Invoke();
        }
        Destroy(this);
    }

    /// <summary>
    /// Needs Camera.main to exist; each call adds its own component, so several pending actions
    /// each run once.
    /// </summary>
    public static void RunOnPostRender(UnityAction action)
    {
        CameraOnPostRenderCallback call = Camera.main.gameObject.AddComponent<CameraOnPostRenderCallback>();
        call.action = action;
    }
}
