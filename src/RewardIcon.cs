/*
 * Sets up one reward icon from a sprite and a label; SimpleRewardPopup calls Init once for each
 * reward item.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RewardIcon : MonoBehaviour {
    [SerializeField] private Image icon;
    [SerializeField] private TextMeshProUGUI title;

    public void Init(Sprite reward, string text)
    {
        icon.sprite = reward;
        title.text = text;
    }
}
