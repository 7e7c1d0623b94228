using CalviNor;
using UnityEngine;

/// <summary>
/// Saves the game to the game service's cloud and loads it back. The cloud is not part of this
/// project; a save or load whose sign-in failed ends here, keeping the reason.
/// </summary>
public class PGCloudSavedGameManager : Singleton<PGCloudSavedGameManager>
{
    public string FailureMessage { get; private set; }

    public void PlayerNotAuthenticated(string message)
    {
        FailureMessage = message;
        Debug.Log("CloudSave: " + message);
    }
}
