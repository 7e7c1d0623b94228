using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's analytics: design events (a name and a value, -1 when none) sent to the analytics
/// service. The service is not part of this project; the events are kept in the order sent.
/// </summary>
public class GameAnalyticsManager
{
    private static GameAnalyticsManager instance;

    public static GameAnalyticsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameAnalyticsManager();
            }
            return instance;
        }
    }

    public List<KeyValuePair<string, float>> DesignEvents = new List<KeyValuePair<string, float>>();

    public void LogDesignEvent(string eventName, float value)
    {
        DesignEvents.Add(new KeyValuePair<string, float>(eventName, value));
        Debug.Log("Design event " + eventName + " " + value);
    }
}
