using UnityEngine;

/// <summary>
/// Bridge to the platform's native plugins.
/// </summary>
public class PluginWrapper
{
    private const string ValidAgeKey = "IsValidAge";

    private static PluginWrapper instance;

    public static PluginWrapper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PluginWrapper();
            }
            return instance;
        }
    }

    /// <summary>
    /// Whether the player passed the age check. It is saved, and false until the check passes.
    /// </summary>
    public bool IsValidAge
    {
        get { return PlayerPrefs.GetInt(ValidAgeKey, 0) == 1; }
        set { PlayerPrefs.SetInt(ValidAgeKey, value ? 1 : 0); }
    }
}
