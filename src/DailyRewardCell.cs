/*
 * Fills one daily reward cell for a zero-based day index: day label, icon, quantity text, a today
 * or tomorrow tag and a lock background. Data comes from DataCenter's reward table and from the
 * reward handler's current index and ready flag.
 */
using Evmevan;
using CalviNor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardCell : MonoBehaviour
{
	[SerializeField] private TextMeshProUGUI dayText;
	[SerializeField] private TextMeshProUGUI quantityText;
	[SerializeField] private Image lockBG;
	[SerializeField] private Image rewardIcon;
	[SerializeField] private Text status;

	private int index = -1;

	public void SetIndex(int index)
    {
		this.index = index;

		// An index with no reward data leaves the cell's visuals as they were.
		if (!DataCenter.DailyRewardDataDic.TryGetValue(index, out DailyRewardData data))
        {
			return;
        }

		int currentIndex = SceneInstance<DailyRewardHandler>.Instance.GetCurrentDailyRewardIndex();

        dayText.GetComponent<TMProLocalize>().Set("txt_daily_bonus_reward_day", index + 1);

        rewardIcon.sprite = DailyRewardHandler.Sprites.GetSpriteByName($"day_{index + 1}");

		float quantity = SceneInstance<DailyRewardHandler>.Instance.GetDailyRewardQuantity(index);

		if (data.VariableFormat == "Percentage")
        {
			// Percentage rewards are scaled for display: 0.25 shows as 25%.
			quantityText.GetComponent<TMProLocalize>().Set(data.ShortDesc, (quantity * 100) + "%");
		}
		else
        {
			quantityText.GetComponent<TMProLocalize>().Set(data.ShortDesc, quantity);
		}

		// Today is the current index when a reward is ready, otherwise the one before, wrapped:
		// with 7 days, current 0 and not ready gives (0 - 1 + 7) % 7 = 6.
		int todayIndex = (currentIndex + (SceneInstance<DailyRewardHandler>.Instance.IsDailyRewardReady ? 0 : -1) + DataCenter.DailyRewardDataDic.Count) % DataCenter.DailyRewardDataDic.Count;
		if (index == todayIndex)
		{
			if (!status.gameObject.activeSelf)
				status.gameObject.SetActive(true);
			status.text = Language.Get("txt_daily_bonus_today", "Game");
		}
		else if (index == (todayIndex + 1) % DataCenter.DailyRewardDataDic.Count)
		{
			if (!status.gameObject.activeSelf)
				status.gameObject.SetActive(true);
			status.text = Language.Get("txt_daily_bonus_tomorrow", "Game");
		}
		else
		{
			if (status.gameObject.activeSelf)
				status.gameObject.SetActive(false);
		}

		// Days before the current index show the lock background.
		lockBG.gameObject.SetActive(index < currentIndex);
	}
}
