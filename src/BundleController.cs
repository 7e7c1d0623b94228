using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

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

    private Action<int> bundleComplete;
    private List<int> running = new List<int>();
    private ShopTableView shopTableView;

    /// <summary>
    /// Raised when a bundle's time ends before it is bought. While anyone listens, the bundles are
    /// checked once a second of game time.
    /// </summary>
    public event Action<int> BundleComplete
    {
        add
        {
            bundleComplete += value;
            // Bundles already watched stay, so one that ended while nobody listened is still raised.
            running = running.Union(BundleInCountdown.Keys).ToList();
            InGameTimer.TimeUpdateEvent -= CheckBundles;
            InGameTimer.TimeUpdateEvent += CheckBundles;
        }
        remove
        {
            bundleComplete -= value;
            if (bundleComplete == null)
            {
                InGameTimer.TimeUpdateEvent -= CheckBundles;
            }
        }
    }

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
    /// The effect shop, which shows a row for each bundle on sale.
    /// </summary>
    public void SetShopTableView(ShopTableView view)
    {
        shopTableView = view;
    }

    /// <summary>
    /// Puts the bundle on sale until end; the shop shows its row.
    /// </summary>
    public void StartBundle(int bundleId, DateTime end)
    {
        GameSave.SetBundleStart(bundleId, end);
        running.Add(bundleId);
        if (shopTableView != null)
        {
            shopTableView.ShowShopBundleCell(bundleId);
        }
    }

    /// <summary>
    /// A bundle that was on sale at the last check and no longer is has ended, unless it was bought:
    /// BundleComplete is raised. An open shop drops the row as it hears it, a closed one when it
    /// opens.
    /// </summary>
    private void CheckBundles()
    {
        List<int> now = new List<int>(BundleInCountdown.Keys);
        foreach (int bundleId in running)
        {
            if (!now.Contains(bundleId) && GameSave.GetPurchaseRecord(bundleId) <= 0)
            {
                if (bundleComplete != null) bundleComplete(bundleId);
            }
        }
        running = now;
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
