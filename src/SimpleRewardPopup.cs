/*
 * A reward popup filled from its parameter table. Title, description, background image and extra
 * text are set on every init, but button wiring and reward icon creation happen only on the first
 * init. Collect closes the popup, plays a currency effect for each reward, sets the welcome gift
 * flag, and destroys the button passed in under "RewardButton".
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CalviNor;

public class SimpleRewardPopup : SimplePopup {

    [SerializeField] protected Text titleText, bgImageDescriptionText;
    [SerializeField] protected TextMeshProUGUI descriptionText;
    [SerializeField] protected Image bgImage;
    [SerializeField] protected Button collectButton, closeButton;
    [SerializeField] protected GameObject rewardPrefab;
    [SerializeField] protected Transform rewardPanel;

    private bool isInit = false;

    protected override void InitPopup()
    {
        base.InitPopup();

        // Each key read here must be present, because a missing Hashtable key yields null and
        // ToString then throws.
        titleText.text = parameters[PopupProperty.Title].ToString();
        descriptionText.text = parameters[PopupProperty.Description].ToString();
        bgImage.sprite = (Sprite)parameters[PopupProperty.Image];
        bgImageDescriptionText.text = parameters["AddDesc"].ToString();

        // Later inits keep the first rewards array and icons; any new "RewardItems" value is
        // ignored.
        if (!isInit)
        {
            // Listeners added from code are cleared before adding, so one click never fires twice.
            collectButton.onClick.RemoveAllListeners();
            collectButton.onClick.AddListener(delegate 
            {
                // The popup closes before the rewards are applied.
                Close();
                CollectReward();
            });

            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(Close);

            rewards = (Reward.RewardItem[])parameters["RewardItems"];

            for(int i = 0; i < rewards.Length; i++)
            {
                GameObject g = Instantiate(rewardPrefab, rewardPanel);
                g.GetComponent<RewardIcon>().Init(rewards[i].icon, rewards[i].amount.ToString());
            }

            isInit = true;
        }
    }

    Reward.RewardItem[] rewards;

    private void CollectReward()
    {
        for(int i = 0; i < rewards.Length; i++)
        {
            ActiveEffectController.Instance.ExecuteCurrencyEffect(rewards[i].currency, rewards[i].amount);
        }

        GameSave.WelcomeGift = true;

        // Removes the button given under "RewardButton" from the scene.
        Destroy(((Button)parameters["RewardButton"]).gameObject);
    }
}
