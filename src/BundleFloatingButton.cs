/*
 * Floating shortcut for one shop bundle. Initiate reads the bundle's icon name and hides the
 * button if a purchase is recorded; otherwise it counts down to the bundle's saved time and hides
 * the button when that runs out. While the button is enabled, a purchase event for the same id
 * also hides it. A click passes the id to MainUIController and opens the bundle popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CalviNor;

public class BundleFloatingButton : MonoBehaviour
{
    [SerializeField]
    private CountDownTMPro timer;

    [SerializeField]
    private int bundleId;

    [SerializeField]
    private Image icon;

    private DateTime targetDate;
    private string iconName;

    public int BundleId
    {
        get { return bundleId; }
        set { bundleId = value; }
    }

    private void OnEnable()
    {
        ActionController.OnStorePurchased += OnBundlePurchased;
        ShowImages();
    }

    private void OnDisable()
    {
        ActionController.OnStorePurchased -= OnBundlePurchased;
    }

    public void Initiate(int id)
    {
        bundleId = id;
        // The id has to exist in ShopItemDic, or the dictionary lookup throws.
        iconName = DataCenter.ShopItemDic[bundleId].FloatingIconName;
        UpdateInformations();
    }

    public void ShowImages()
    {
        SetImagesVisible(true);
    }

    public void HideImages()
    {
        SetImagesVisible(false);
    }

    private void SetImagesVisible(bool visible)
    {
        // Hiding disables every Image on this object and its children, inactive ones included, and
        // also deactivates each direct child.
        foreach (Image image in GetComponents<Image>())
        {
            image.enabled = visible;
        }
        foreach (Image image in GetComponentsInChildren<Image>(true))
        {
            image.enabled = visible;
        }
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(visible);
        }
    }

    private void UpdateInformations()
    {
        if (!string.IsNullOrEmpty(iconName))
        {
            icon.sprite = ShopTableView.Sprites.GetSpriteByName(iconName);
        }
        else
        {
            // Falls back to a fixed sprite name when the shop item has no floating icon name.
            icon.sprite = ShopTableView.Sprites.GetSpriteByName("icon_store_23");
        }

        // A purchase count above 0 hides the button without starting the timer.
        if (GameSave.GetPurchaseRecord(BundleId) > 0)
        {
            HideButton();
        }
        else
        {
            ParseDateTime(GameSave.GetBundleTime(bundleId));
            timer.FormatType = "countdownWithoutDay";
            timer.SetCountDown(targetDate, HideButton, "00h 00m 00s");
            timer.Play();
        }
    }

    private void ParseDateTime(string dateTime)
    {
        // A failed parse leaves targetDate at DateTime.MinValue, which is then what the log
        // prints.
        DateTime.TryParse(dateTime, out targetDate);
        Debug.Log("BundleButtonNotification: " + targetDate.ToString());
    }

    private void OnBundlePurchased(int id)
    {
        if (id == bundleId)
        {
            HideButton();
        }
    }

    public void OnButtonClicked()
    {
        // The popup's source is recorded before the popup is shown.
        PluginWrapper.Instance.bundleOpenedFrom = PluginWrapper.BundlePopupShowType.FloatingButton;
        SceneInstance<MainUIController>.Instance.BundleId = bundleId;
        SceneInstance<MainUIController>.Instance.ShowBundlePopup();
    }

    private void HideButton()
    {
        gameObject.SetActive(false);
    }
}
