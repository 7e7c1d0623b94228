using UnityEngine;

/// <summary>
/// The social menu: the player's Facebook login and friends. The Facebook login calls
/// SetReadPermission with whether the player let the game read their friends; it is saved.
/// </summary>
public class SocialMenu : SceneInstance<SocialMenu>
{
    private const string ReadPermissionKey = "FBReadPermission";

    public bool IsReadPermissionGranted()
    {
        return PlayerPrefs.GetInt(ReadPermissionKey, 0) == 1;
    }

    public void SetReadPermission(bool granted)
    {
        PlayerPrefs.SetInt(ReadPermissionKey, granted ? 1 : 0);
    }
}
