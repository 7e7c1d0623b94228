using CalviNor;
using UnityEngine;

/// <summary>
/// A popup with a spin: StartSpin starts the two timers, which show the lighting after
/// lightingTime and the result after resultTime. isPlaying is true while a spin runs.
/// </summary>
public abstract class SpinPopup : SimplePopup
{
    [SerializeField] protected GameObject backButton;
    [SerializeField] protected GameObject description;
    [SerializeField] protected float lightingTime = 1f;
    [SerializeField] protected float resultTime = 2f;

    protected bool isPlaying;
    protected Timer lightingTimer;
    protected Timer spinResultTimer;

    protected virtual void OnEnable()
    {
        if (lightingTimer == null)
        {
            lightingTimer = new Timer(lightingTime);
            lightingTimer.OnTimeIsUp += ShowLighting;
            spinResultTimer = new Timer(resultTime);
            spinResultTimer.OnTimeIsUp += ShowResult;
        }
    }

    public abstract void StartSpin();

    protected abstract void ShowLighting(int timerId);

    protected abstract void ShowResult(int timerId);
}
