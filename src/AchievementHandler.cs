using System;
using UnityEngine;

/// <summary>
/// Keeps each achievement's progress in the save. Each time the progress reaches the next of the
/// achievement's conditions, its level goes up and OnAchievementCompleted is raised.
/// </summary>
public class AchievementHandler
{
    /// <summary>
    /// The achievements the game's actions count: hero levels bought, passive skills unlocked and
    /// evolves.
    /// </summary>
    public const int HeroLevels = 0;
    public const int PassiveSkills = 1;
    public const int Evolves = 2;

    public static event Action<int> OnAchievementCompleted;

    private static readonly AchievementHandler instance = new AchievementHandler();

    public static AchievementHandler Instance
    {
        get { return instance; }
    }

    public void AddProgress(int achievementId, double amount)
    {
        AchievementData data = DataCenter.AchievementsList[achievementId];
        double progress = GameSave.GetAchievementProgress(achievementId) + amount;
        GameSave.SetAchievementProgress(achievementId, progress);

        int level = GameSave.GetAchievementLevel(achievementId);
        while (level < data.Condition.Count && progress >= data.Condition[level])
        {
            GameSave.SetAchievementLevel(achievementId, ++level);
            if (OnAchievementCompleted != null) OnAchievementCompleted(achievementId);
        }
    }

    /// <summary>
    /// "progress/target" towards the next condition, or the last one once all are reached.
    /// </summary>
    public string ReportProgress(int achievementId)
    {
        AchievementData data = DataCenter.AchievementsList[achievementId];
        double target = data.Condition[Mathf.Min(GameSave.GetAchievementLevel(achievementId), data.Condition.Count - 1)];
        return GameSave.GetAchievementProgress(achievementId).ToDecimalDisplay() + "/" + target.ToDecimalDisplay();
    }
}
