using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Bridge to the platform's native plugins.
/// </summary>
public class PluginWrapper
{
    private const string ValidAgeKey = "IsValidAge";

    private static PluginWrapper instance;

    public static PluginWrapper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PluginWrapper();
            }
            return instance;
        }
    }

    /// <summary>
    /// Where the bundle popup was opened from.
    /// </summary>
    public enum BundlePopupShowType
    {
        FloatingButton
    }

    /// <summary>
    /// Raised when the native side has sent the event's end date, saved in GameSave.
    /// </summary>
    public static event Action OnEventDateReceived;

    public BundlePopupShowType bundleOpenedFrom;

    /// <summary>
    /// The native side's answer with the Easter event's end date.
    /// </summary>
    public void ReceiveEventDate(string endDate)
    {
        GameSave.EasterEventEndDate = endDate;
        if (OnEventDateReceived != null) OnEventDateReceived();
    }

    /// <summary>
    /// Keeps each store product's local price and currency code from the store's product details.
    /// </summary>
    public void RequestProductDetails()
    {
        foreach (IAPProduct product in IAPController.Instance.IAPProductList.Values)
        {
            DataCenter.ProductLocalPriceValueList[product.m_id] = product.m_price;
            DataCenter.ProductLocalPriceCurrencyList[product.m_id] = product.m_currency;
        }
    }

    /// <summary>
    /// The store's answer to a restore: on success, each item restored that can't be bought again
    /// and is missing from the save is granted again.
    /// </summary>
    public void InternalPurchaseRestore(bool success)
    {
        if (success)
        {
            foreach (string productId in IAPController.Instance.IAPRestoreProductList.Keys)
            {
                SceneInstance<ActionController>.Instance.RestoreStoreItem(productId);
            }
        }
    }

    /// <summary>
    /// Raised with the result when the age check sets IsValidAge.
    /// </summary>
    public static event Action<bool> OnAgeSet;

    /// <summary>
    /// Whether the player passed the age check. It is saved, and false until the check passes.
    /// </summary>
    public bool IsValidAge
    {
        get { return PlayerPrefs.GetInt(ValidAgeKey, 0) == 1; }
        set
        {
            PlayerPrefs.SetInt(ValidAgeKey, value ? 1 : 0);
            if (OnAgeSet != null) OnAgeSet(value);
        }
    }

    private AppSettingData settings = JsonConvert.DeserializeObject<AppSettingData>(Resources.Load<TextAsset>("Data/AppSettings").text);
    private Dictionary<string, bool> socialRewardTable;

    public bool IsNetworkAvailable
    {
        get { return AppDataManager.IsNetworkReachable; }
    }

    public string EventNewsLink
    {
        get { return settings.EventNewsLink; }
    }

    public string UpdateNewsLink
    {
        get { return settings.UpdateNewsLink; }
    }

    /// <summary>
    /// The version of the current news; the player has seen older ones.
    /// </summary>
    public int NewsVersionNum
    {
        get { return settings.NewsVersionNum; }
    }

    /// <summary>
    /// Whether the holiday half-price sale is on; the settings tell at the start, the platform side
    /// when the sale changes.
    /// </summary>
    public bool HolidayActive
    {
        get { return settings.HolidayActive; }
        set { settings.HolidayActive = value; }
    }

    public string StorePageUrl
    {
        get { return settings.StorePageUrl; }
    }

    /// <summary>
    /// Each social reward on offer, true once the player has taken it; the reward's claim sets it.
    /// </summary>
    public Dictionary<string, bool> SocialRewardTable
    {
        get
        {
            if (socialRewardTable == null)
            {
                socialRewardTable = new Dictionary<string, bool>();
                foreach (string social in settings.SocialRewards)
                {
                    socialRewardTable[social] = false;
                }
            }
            return socialRewardTable;
        }
    }

    public void ShowFBPage()
    {
        Application.OpenURL(settings.FacebookPageUrl);
    }
}
