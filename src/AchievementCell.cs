/*
 * Shows one achievement row of a table view and lets the player collect its reward.
 * UpdateInformations looks up the row's achievement by RowNumber, caching it in data along with
 * the saved reward level, so it has to run before UpdateProgressiveInformations, which reads both
 * to choose between a completed, a collectable or an in-progress display. OnButtonClick collects
 * only when that choice marked the row collectable, then refreshes the row in the same order.
 */
using UnityEngine;
using UnityEngine.UI;
using Prinovio;
using CalviNor;

/// <summary>
/// Parent: Game.AchievementMenu
/// </summary>
public class AchievementCell : GameTableViewCell
{
    [SerializeField]
    private Image icon;
    [SerializeField]
    private Text description;
    [SerializeField]
    private TMPro.TextMeshProUGUI reward;
    [SerializeField]
    private AchievementProgressBar progressBar;
    [SerializeField]
    private Button collectButton;
    [SerializeField]
    private TMPro.TextMeshProUGUI buttonDescription;
    [SerializeField]
    private NoticeIcon notice;
    [SerializeField]
    private Transform gem;

    /// <summary>
    /// Set by UpdateInformations through TryGetValue, which leaves it null when RowNumber has no
    /// entry in AchievementsList.
    /// </summary>
    private AchievementData data;
    private bool isCollectable;
    private int rewardLevel;
    private int achievementReward;

    public override void UpdateInformations()
    {
        if (DataCenter.AchievementsList.TryGetValue(RowNumber, out data))
        {
            icon.sprite = AchievementTableView.Sprites.GetSpriteByName(data.IconName);

            rewardLevel = GameSave.GetAchievementRewardLevel(data.Id);
            // The condition index is clamped to the last entry. With 5 conditions and rewardLevel
            // 7, Mathf.Min(7, 4) picks index 4, so a fully rewarded achievement keeps showing its
            // final target.
            description.text = string.Format(Evmevan.Language.Get(data.Description, "Achievement"), data.Condition[Mathf.Min(rewardLevel, data.Condition.Count - 1)].ToDecimalDisplay(1));
        }
    }

    public override void UpdateProgressiveInformations()
    {
        int level = GameSave.GetAchievementLevel(data.Id);
        string progress = string.Empty;

        isCollectable = false;
        // There are three states. Level 5 or more with every level already rewarded shows as
        // complete. A reward level behind the achieved level is collectable. Anything else
        // previews the next reward. For example, level 3 with rewardLevel 2 takes the second
        // branch and offers AchievementRewardList[2].
        if (level >= 5 && rewardLevel >= level)
        {
            reward.gameObject.SetActive(false);
            buttonDescription.text = Evmevan.Language.Get("txt_complete", "Game");
        }
        else if (rewardLevel < level)
        {
            isCollectable = true;
            // rewardLevel indexes the reward list, so the reward paid is the one for the oldest
            // uncollected level. It is kept in achievementReward for the gem effect.
            int currentReward = GameSetting.AchievementRewardList[rewardLevel];
            achievementReward = currentReward;
            reward.gameObject.SetActive(true);
            reward.text = "<sprite=1> " + currentReward.ToString();
            buttonDescription.text = Evmevan.Language.Get("txt_reward", "Game");
        }
        else
        {
            reward.gameObject.SetActive(true);
            // progress stays empty in the other two branches, so the bar gets a progress string
            // only while the achievement is still in progress.
            progress = AchievementHandler.Instance.ReportProgress(data.Id);
            reward.text = "<sprite=1> " + GameSetting.AchievementRewardList[level].ToString();
            buttonDescription.text = Evmevan.Language.Get("txt_reward", "Game");
        }
        progressBar.SetProgress(GameSave.GetAchievementRewardLevel(data.Id), progress);
        collectButton.image.sprite = AchievementTableView.Sprites.GetSpriteByName(isCollectable ? "btn_ach_reward" : "btn_lock");

        notice.SetStatus(isCollectable);
    }

    // Button..
    public void OnButtonClick()
    {
        if (isCollectable)
        {
            SoundManager.Instance.Play("GetAchievement");
            SceneInstance<ActionController>.Instance.CollectAchievementReward(data.Id);
            // At most five gems fly from this cell to the menu's counter, whatever the reward: a
            // reward of 50 plays 5 gems and a reward of 3 plays 3. GemPosition only holds a value
            // once the menu has shown.
            SceneInstance<TopUIEffect>.Instance.PlayGemEffect(Mathf.Min(5, achievementReward), gem.position, AchievementMenu.GemPosition);

            // Re-reading both in this order picks up the raised reward level, so the row stays
            // collectable if further levels are still pending.
            UpdateInformations();
            UpdateProgressiveInformations();
        }
    }
}
