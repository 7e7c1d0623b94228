using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The client of the game's server. The server is not part of this project: a login keeps the
/// player's credentials as the session and goes on at once. Kept across scenes, like GSController.
/// </summary>
public class ParseController : SceneInstance<ParseController>
{
    /// <summary>
    /// Skips the server: a sign-in starts the game directly. The game service's start turns it off.
    /// </summary>
    public bool debugMode;

    public string UserId { get; private set; }

    public string AuthToken { get; private set; }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Logs the player in with the game-service credentials ("id" and "token", empty when nobody
    /// signed in), then starts the game.
    /// </summary>
    public void InitiateLogin(Dictionary<string, string> credentials)
    {
        UserId = credentials["id"];
        AuthToken = credentials["token"];
        Debug.Log("Login: " + (UserId.Length > 0 ? UserId : "guest"));
        StartGameDirectly();
    }

    /// <summary>
    /// Links a game-service account that signed in after the start to the player.
    /// </summary>
    public void LoginGPGS(string id, string token, Action callback)
    {
        UserId = id;
        AuthToken = token;
        Debug.Log("Linked game service: " + id);
        if (callback != null) callback();
    }

    /// <summary>
    /// Starts the game from the boot scene; once the game runs there is nothing to start.
    /// </summary>
    public void StartGameDirectly()
    {
        if (SceneInstance<InitGame>.Instance != null)
        {
            SceneInstance<InitGame>.Instance.StartGame();
        }
    }

    public void OnUpdateGameClicked()
    {
        Application.OpenURL(PluginWrapper.Instance.StorePageUrl);
    }
}
