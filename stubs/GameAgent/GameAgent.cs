// Stand-in for the publisher agent SDK's game service (GameAgent, GSCode): sign-in, the account's
// id and auth data, the leaderboard and achievement screens, score submission and logout, each
// answering through its callback at once. Nobody is signed in unless the host gave the agent an
// account (GiveAccount); then connecting signs that account in. Nothing is shown or sent: the
// screens opened and the scores submitted are recorded for the host to read.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The result code of a game-service call.</summary>
public enum GSCode
{
    SUCCESS,
    FAILED,
    AUTH_DISABLED
}

public class GameAgent : MonoBehaviour
{
    private static GameAgent instance;

    private readonly List<Action<GSCode>> extraLoginCallbacks = new List<Action<GSCode>>();
    private string accountId;
    private string authToken;
    private bool clientReady;
    private bool logined;

    /// <summary>The screens opened, in order: "Leaderboard" or "Achievement".</summary>
    public readonly List<string> ShownUI = new List<string>();

    /// <summary>Each submitted score, by leaderboard code.</summary>
    public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

    public static GameAgent Instance
    {
        get
        {
            createInstanceIfNeed();
            return instance;
        }
    }

    /// <summary>The agent lives on its own object, kept across scenes.</summary>
    public static void createInstanceIfNeed()
    {
        if (instance == null)
        {
            GameObject holder = new GameObject("GameAgent");
            DontDestroyOnLoad(holder);
            instance = holder.AddComponent<GameAgent>();
        }
    }

    /// <summary>The host's side: the device's account, which sign-in then finds.</summary>
    public void GiveAccount(string id, string token)
    {
        accountId = id;
        authToken = token;
    }

    /// <summary>Called with the result of the sign-in the agent starts by itself in setupClient.</summary>
    public void addExtraLoginCallback(Action<GSCode> callback)
    {
        extraLoginCallbacks.Add(callback);
    }

    /// <summary>
    /// Sets the client up once, then signs in silently and tells the extra login callbacks; later
    /// calls find the client set up and do nothing.
    /// </summary>
    public void setupClient()
    {
        if (clientReady)
        {
            return;
        }
        clientReady = true;
        GSCode code = SignIn();
        foreach (Action<GSCode> callback in extraLoginCallbacks.ToArray())
        {
            callback(code);
        }
    }

    public bool isLogined()
    {
        return logined;
    }

    public void connect(Action<GSCode> callback)
    {
        callback(SignIn());
    }

    public string getAccountId()
    {
        return logined ? accountId : string.Empty;
    }

    public void getAuthData(Action<GSCode, string> callback)
    {
        if (logined)
        {
            callback(GSCode.SUCCESS, authToken);
        }
        else
        {
            callback(GSCode.FAILED, string.Empty);
        }
    }

    public void showDefaultLeaderBoardUI()
    {
        if (logined) ShownUI.Add("Leaderboard");
    }

    public void showAchievementUI()
    {
        if (logined) ShownUI.Add("Achievement");
    }

    public void logout(Action<GSCode> callback)
    {
        logined = false;
        callback(GSCode.SUCCESS);
    }

    public void submitScore(string leaderboardCode, int score, Action<GSCode, string, long> callback)
    {
        if (!logined)
        {
            callback(GSCode.FAILED, "not signed in", score);
            return;
        }
        Scores[leaderboardCode] = score;
        callback(GSCode.SUCCESS, leaderboardCode, score);
    }

    private GSCode SignIn()
    {
        logined = accountId != null;
        return logined ? GSCode.SUCCESS : GSCode.FAILED;
    }
}
