/*
 * Submits a score only when logged in and the service flag is set, otherwise silently doing
 * nothing; the board code is kept only to log it with the result.
 */
using UnityEngine;

public class LeaderboardHandler : MonoBehaviour
{
    public static LeaderboardHandler Instance;
    string cachedCode = string.Empty;

    void Awake()
    {
        Instance = this;
    }

    public void PostLeaderBoard(string code, int score)
    {
        if (GameAgent.Instance.isLogined() && GameSave.GameServiceActive)
        {
            cachedCode = code;
            GameAgent.Instance.submitScore(code, score, OnPostLeaderboard);
        }
    }

    void OnPostLeaderboard(GSCode _code, string message, long score)
    {
        if (_code == GSCode.SUCCESS)
        {
            Debug.Log("report score success,code: " + cachedCode + " score: " + score);
        }
        else
        {
            Debug.Log("report score failed");
        }

        cachedCode = string.Empty;
    }
}
