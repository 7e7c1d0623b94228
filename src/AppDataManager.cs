using UnityEngine;

/// <summary>
/// What the game knows of the device it runs on.
/// </summary>
public static class AppDataManager
{
    public static bool IsNetworkReachable
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }
}
