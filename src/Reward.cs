/*
 * Offers a welcome gift through a button until the saved WelcomeGift flag is set. If the gift has
 * not been shown, Start loads the reward button prefab from Resources into the main UI's reward
 * group. Clicking the button fills a popup data table with localized texts, the background, the
 * reward items and the button itself, and queues a simple reward popup.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using Evmevan;
using CalviNor;
using UnityEngine.UI;

public class Reward : MonoBehaviour
{
    [Serializable]
    public struct RewardItem
    {
        public Sprite icon;
        public Currency currency;
        public long amount;
    }

    [SerializeField]
    string rewardName;

    [SerializeField]
    string description;

	[SerializeField]
    string additionalDescription;

    [SerializeField]
    Sprite background;

    [SerializeField]
    RewardItem[] rewardItems;

	private Button rewardButton;

    void Start()
    {
        CheckAvailableReward();
    }

    void CheckAvailableReward()
    {
        if (!GameSave.WelcomeGift) // not yet display
        {
            string prefabFilePath = "Prefab/RewardButtons/DailyRewardButton";
			// Passing false for worldPositionStays keeps the prefab's local layout under the
			// reward group.
			GameObject clone = Instantiate(Resources.Load(prefabFilePath, typeof(GameObject)), MainUIController.Instance.RewardGroup, false) as GameObject;

			rewardButton = clone.GetComponent<Button>();

            rewardButton.onClick.RemoveAllListeners();
            rewardButton.onClick.AddListener(ShowReward);
        }
    }

    void ShowReward()
    {
        Hashtable data = new Hashtable();
		data[PopupProperty.Prefab] = PopupManager.Instance.GetPopupPrefab(PopupPrefab.SimpleRewardPopup);
		data[PopupProperty.Title] = Language.Get(rewardName, "Game");

		string desc = Language.Get(description, "Game");
		// The localized description is a format string whose {0} receives the app name, colored,
		// sized and followed by a line break.
		data[PopupProperty.Description] = string.Format(desc, "<color=#ffff00ff><size=22>" + Language.Get("txt_app_name", "Game") + "</size></color> \n");

		data["AddDesc"] = Language.Get(additionalDescription,"Game");
		data[PopupProperty.Image] = background;

		// The button and the items are stored under plain string keys rather than PopupProperty
		// values.
		data["RewardButton"] = rewardButton;
		
		data["RewardItems"] = rewardItems;

		PopupManager.Instance.AddPopupToQueueAndShow(data);

		Singleton<SoundManager>.Instance.Play("UIButtonClick");
	}

    public void ResetReward()
    {
        // Clearing the flag lets the button appear again, but only when a Start runs next.
        GameSave.WelcomeGift = false;
    }

}
