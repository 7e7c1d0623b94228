/// <summary>
/// An achievement's bar: filled by the rewards collected out of all of them, with the progress text.
/// </summary>
public class AchievementProgressBar : ProgressBar
{
    public void SetProgress(int rewardLevel, string progressText)
    {
        UpdateProgress((float)rewardLevel / GameSetting.AchievementRewardList.Length, progressText);
    }
}
