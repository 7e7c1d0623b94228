using System;
using CalviNor;

/// <summary>
/// The game's clock: TimeUpdateEvent is raised once a second of game time, counted by a Timer
/// (ticked by its scene object) that starts when the first listener comes.
/// </summary>
public static class InGameTimer
{
    private static readonly Timer second = new Timer(1f);
    private static Action timeUpdate;

    static InGameTimer()
    {
        second.OnTimeIsUp += OnSecond;
    }

    public static event Action TimeUpdateEvent
    {
        add
        {
            timeUpdate += value;
            second.StartTimer();
        }
        remove
        {
            timeUpdate -= value;
        }
    }

    private static void OnSecond(int id)
    {
        second.Reset();
        second.StartTimer();
        if (timeUpdate != null) timeUpdate();
    }
}
