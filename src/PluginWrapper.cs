using System;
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
    /// Whether the player passed the age check. It is saved, and false until the check passes.
    /// </summary>
    public bool IsValidAge
    {
        get { return PlayerPrefs.GetInt(ValidAgeKey, 0) == 1; }
        set { PlayerPrefs.SetInt(ValidAgeKey, value ? 1 : 0); }
    }
}
