using System;
using CalviNor;
using UnityEngine;

/// <summary>
/// The game's clock: TimeUpdateEvent is raised once a second of game time, counted by a Timer
/// (ticked by its scene object) that starts when the first listener comes.
/// </summary>
public static class InGameTimer
{
    private static readonly Timer second = new Timer(1f);
    private static Action timeUpdate;
    private static int serverTime = -1;
    private static float serverTimeSyncedAt;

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

    /// <summary>
    /// Raised with the server's time each time the server tells it.
    /// </summary>
    public static event Action<int> OnServerTimeUpdated;

    /// <summary>
    /// The server's clock in seconds, counted on in game time since the server last told it; -1
    /// until it has. The server's client sets it.
    /// </summary>
    public static int ServerTime
    {
        get { return serverTime == -1 ? -1 : serverTime + (int)(Time.time - serverTimeSyncedAt); }
        set
        {
            serverTime = value;
            serverTimeSyncedAt = Time.time;
            if (OnServerTimeUpdated != null) OnServerTimeUpdated(value);
        }
    }

    private static void OnSecond(int id)
    {
        second.Reset();
        second.StartTimer();
        if (timeUpdate != null) timeUpdate();
    }
}
