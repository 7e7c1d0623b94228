using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The shop's bundles on sale for a time: a bundle runs from its saved start until its saved end
/// time, unless it is bought first.
/// </summary>
public class BundleController
{
    private static BundleController instance;

    public static BundleController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BundleController();
            }
            return instance;
        }
    }

    public event Action<int> BundleComplete;

    /// <summary>
    /// The bundles running now, by bundle id.
    /// </summary>
    public Dictionary<int, ShopItemData> BundleInCountdown
    {
        get
        {
            var bundles = new Dictionary<int, ShopItemData>();
            foreach (int bundleId in DataCenter.BundleVsShopItemDic.Values)
            {
                if (GameSave.GetBundleStart(bundleId) && CheckBundleEnd(bundleId) && GameSave.GetPurchaseRecord(bundleId) <= 0)
                {
                    bundles[bundleId] = DataCenter.ShopItemDic[bundleId];
                }
            }
            return bundles;
        }
    }

    /// <summary>
    /// True while the bundle's end time has not come.
    /// </summary>
    public bool CheckBundleEnd(int bundleId)
    {
        DateTime end;
        return DateTime.TryParse(GameSave.GetBundleTime(bundleId), CultureInfo.InvariantCulture, DateTimeStyles.None, out end) && DateTime.Now < end;
    }
}
