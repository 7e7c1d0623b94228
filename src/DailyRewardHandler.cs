using System;
using UnityEngine;

/// <summary>
/// The daily bonus: a reward a day, each day of the streak the next one in the data and around
/// again after the last. A day missed starts the streak over.
/// </summary>
public class DailyRewardHandler : SceneInstance<DailyRewardHandler>
{
    private static SpriteReference sprites;

    public static SpriteReference Sprites
    {
        get
        {
            if (sprites == null)
            {
                sprites = Resources.Load<SpriteReference>("ImageDic/DailyRewardImages");
            }
            return sprites;
        }
    }

    /// <summary>
    /// True until today's reward is claimed.
    /// </summary>
    public bool IsDailyRewardReady
    {
        get { return GameSave.LastDailyRewardDate < DateTime.Today; }
    }

    /// <summary>
    /// The day the next claim gives; after today's claim, tomorrow's.
    /// </summary>
    public int GetCurrentDailyRewardIndex()
    {
        return ClaimedDays % DataCenter.DailyRewardDataDic.Count;
    }

    /// <summary>
    /// The day's value, once more for each time the streak has gone through all the days.
    /// </summary>
    public float GetDailyRewardQuantity(int index)
    {
        return DataCenter.DailyRewardDataDic[index].Value * (1 + ClaimedDays / DataCenter.DailyRewardDataDic.Count);
    }

    /// <summary>
    /// Days claimed in a row, or 0 once a day has passed without a claim.
    /// </summary>
    private int ClaimedDays
    {
        get { return GameSave.LastDailyRewardDate < DateTime.Today.AddDays(-1) ? 0 : GameSave.DailyRewardStreak; }
    }
}
