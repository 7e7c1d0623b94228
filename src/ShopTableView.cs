/*
 * Feeds a shop table of one of two kinds. The IAP kind lists DataCenter.IAPDic. The Effect kind
 * lists timed bundle cells first, sorted by bundle id, followed by DataCenter.EffectItemDic, with
 * GameSetting.BundleCount as the offset between table row and item index. Bundle cells are
 * instantiated once per bundle and kept in shopBundleList, whose sorted copy bundleArray must be
 * rebuilt, and the table reloaded, after every change. Purchases and BundleController events
 * remove bundles, putting their linked effect items back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Prinovio;

/// <summary>
/// Parent: Shop
/// </summary>
public class ShopTableView : TableViewBase
{   
    /// <summary>
    /// Effect turns on the bundle section and its events. Any other value gives the plain IAP list.
    /// </summary>
    [SerializeField] protected ShopType type = ShopType.Effect;
    [SerializeField]
    protected GameTableViewCell shopIAPCell;
    [SerializeField]
    protected GameTableViewCell bundleCellPrefab;

    /// <summary>
    /// Bundle cells created so far, unsorted. bundleArray is the sorted copy used for row lookup.
    /// </summary>
    private List<GameTableViewCell> shopBundleList;

    // Sprite for card of Shop
    static SpriteReference sprites;
    private GameTableViewCell[] bundleArray;
    public static SpriteReference Sprites
    {
        get
        {
            if (sprites == null)
            {
                sprites = Resources.Load<SpriteReference>("ImageDic/ShopImages");
            }

            return sprites;
        }
    }

    public ShopType Type { get { return type; } }
    /// <summary>
    /// Bundle ids whose linked effect items are not put back when that bundle is removed.
    /// </summary>
    private List<int> DoNotShowOriginalAfterPurchaseList =  new List<int>{ 23 };

    protected override void OnEnable()
    {
        base.OnEnable();
        ActionController.OnPremiumCurrencyIncreased += OnGemUpdated;
        ActionController.OnStorePurchased += OnStorePurchased;

        // Because the bundle list is built on enable, each opening of the effect shop brings
        // bundle rows up to date and clears the store badge.
        if (type == ShopType.Effect)
        {
            BundleController.Instance.BundleComplete += OnBundleCompleted;
            // OnStorePurchased now has two handlers here, so a purchase both refreshes the cells
            // and may remove a bundle.
            ActionController.OnStorePurchased += OnBundlePurchased;
            InitializeBundleList();
            SceneInstance<NoticeController>.Instance.SetStatus(NoticeType.Store, false);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        ActionController.OnPremiumCurrencyIncreased -= OnGemUpdated;
        ActionController.OnStorePurchased -= OnStorePurchased;

        if (type == ShopType.Effect)
        {
            BundleController.Instance.BundleComplete -= OnBundleCompleted;
            ActionController.OnStorePurchased -= OnBundlePurchased;
        }
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();

        if (type == ShopType.Effect)
        {
            BundleController.Instance.SetShopTableView(this);
        }
    }
    
    private void Update()
    {
    }

    private void OnGemUpdated(long n)
    {
        UpdateProgressiveInformations();
    }

    private void OnStorePurchased(int n)
    {
        UpdateInformations();
        UpdateProgressiveInformations();
    }
    
    public override int GetNumberOfRowsForTableView(TableView tableView)
    {
        if (type == ShopType.Effect)
        {
            // Written back because GetCellForRowInTableView subtracts it to find the effect item.
            // For example, 2 bundles and 10 effect items give 12 rows, with rows 0 and 1 as
            // bundles.
            GameSetting.BundleCount = shopBundleList == null ? 0 : shopBundleList.Count;
        }

        return type == ShopType.Effect ? DataCenter.EffectItemDic.Count + GameSetting.BundleCount : DataCenter.IAPDic.Count;
    }
    
    public override TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        GameTableViewCell reusableCell;

        GameTableViewCell cell;
        bool isBundleCell = false;
        if (type == ShopType.Effect)
        {
            // Rows below the bundle count take that bundle cell itself. With 2 bundles, row 3 maps
            // to EffectItemDic[1].
            if (bundleArray.Length > 0 && row < bundleArray.Length)
            {
                cell = bundleArray[row];
                isBundleCell = true;
            }
            else if (shopIAPCell != null)
            {
                int id = DataCenter.ShopItemDic[DataCenter.EffectItemDic[row - GameSetting.BundleCount].Id].Id;
                // Package IAP items use the separate IAP cell prefab when one is assigned.
                // Everything else uses the base tableViewCell.
                if (SceneInstance<ActionController>.Instance.CheckIsPackageIAP(id))
                {
                    cell = shopIAPCell;
                }
                else
                {
                    cell = tableViewCell;
                }
            }
            else
            {
                cell = tableViewCell;
            }

            reusableCell = tableView.GetReusableCell(cell.reuseIdentifier) as GameTableViewCell;
            if (reusableCell == null)
            {
                // A bundle cell is returned as is, never cloned. Each one carries its bundle id as
                // its customReuseId.
                reusableCell = isBundleCell ? cell : Instantiate(cell);
            }

            // A bundle cell knows its bundle; any other row shows its effect item.
            if (!isBundleCell)
            {
                (reusableCell as ShopCell).SetId(DataCenter.EffectItemDic[row - GameSetting.BundleCount].Id);
            }
            reusableCell.SetRowNumber(row);

            return reusableCell;
        }

        if (shopIAPCell != null)
        {
            int id = DataCenter.ShopItemDic[DataCenter.IAPDic[row].Id].Id;
            if (SceneInstance<ActionController>.Instance.CheckIsPackageIAP(id))
            {
                cell = shopIAPCell;
            }
            else
            {
                cell = tableViewCell;
            }
        }
        else
        {
            cell = tableViewCell;
        }

        reusableCell = tableView.GetReusableCell(cell.reuseIdentifier) as GameTableViewCell;
        if (reusableCell == null)
        {
            // Clones the prefab's GameObject and fetches the cell component from the copy.
            GameObject go = Instantiate(cell.gameObject);
            reusableCell = go.GetComponent<GameTableViewCell>();
        }

        (reusableCell as ShopCell).SetId(DataCenter.IAPDic[row].Id);
        reusableCell.SetRowNumber(row);

        return reusableCell;
    }

    /// <summary>
    /// Use it when start shopTable
    /// </summary>
    private void InitializeBundleList()
    {
        // Created on first use and kept across enables. InitBundleCell's duplicate check keeps
        // bundles already shown from being added twice.
        if(shopBundleList == null)
        {
            shopBundleList = new List<GameTableViewCell>();
        }

        if (BundleController.Instance.BundleInCountdown != null)
        {
            foreach (KeyValuePair<int, ShopItemData> bundle in BundleController.Instance.BundleInCountdown)
            {
                // Every bundle counting down is offered a cell. InitBundleCell ignores ids of 22
                // and below and ids already present.
                InitBundleCell(bundle.Key);
            }
        }

        // A bundle that ended or was bought while the shop was closed leaves, as it would have then.
        foreach (int bundleId in DataCenter.BundleVsShopItemDic.Values.Distinct().Where(DataCenter.IsBundleOver).ToArray())
        {
            // Puts the bundle's linked effect items back, drops its cell and reloads.
            RemoveBundle(bundleId, false);
        }

        bundleArray = null;
        // Sorting by BundleId fixes the bundle row order, so bundles 30 and 25 show as 25 then 30.
        bundleArray = shopBundleList.OrderBy(o => ((BundleCell)o).BundleId).ToArray();

        ReloadData();
    }

    private void InitBundleCell(int bundleId)
    {
        // Ids of 22 and below never get a bundle cell.
        if (bundleId > 22)
        {
            bool alreadyAdded = false;
            foreach (BundleCell cell in shopBundleList)
            {
                if (cell.BundleId == bundleId)
                {
                    alreadyAdded = true;
                }
            }

            if (!alreadyAdded)
            {
                // The cell is parented under the ScrollRect content, activated and added to the
                // unsorted list. Callers re-sort it.
                Transform parent = tableViewScript.GetComponent<ScrollRect>().content.transform;

                GameTableViewCell cell = Instantiate(bundleCellPrefab, parent);
                (cell as BundleCell).BundleId = bundleId;
                cell.customReuseId = bundleId.ToString();
                cell.gameObject.SetActive(true);
                shopBundleList.Add(cell);
            }
        }
    }

    public void ShowShopBundleCell(int bundleId)
    {
        InitBundleCell(bundleId);
        // A new cell only gets a row once the array is rebuilt and the table reloaded.
        bundleArray = shopBundleList.OrderBy(o => ((BundleCell)o).BundleId).ToArray();
        ReloadData();
    }

    public void HideShopBundleCell(int bundleId)
    {
        // Iterates over a copy, because removing from shopBundleList while enumerating it would
        // throw.
        List<GameTableViewCell> cells = new List<GameTableViewCell>();
        foreach (BundleCell cell in shopBundleList)
        {
            cells.Add(cell);
        }
        
        foreach (BundleCell cell in cells)
        {
            if (cell.BundleId == bundleId)
            {
                shopBundleList.Remove(cell);
                Destroy(cell.gameObject);
            }
        }

        // Keeps the row offset in step before ReloadData asks for rows again.
        GameSetting.BundleCount = shopBundleList.Count;
        bundleArray = shopBundleList.OrderBy(o => ((BundleCell)o).BundleId).ToArray();

        ReloadData();
    }

    public void ReloadData()
    {
        tableViewScript.ReloadData();
        // Every reload scrolls back to the top.
        tableViewScript.scrollY = 0;
    }

    public void OnBundlePurchased(int id)
    {
        // Only ids that appear as values of BundleVsShopItemDic are bundles. Other purchases are
        // ignored here.
        if (DataCenter.BundleVsShopItemDic.ContainsValue(id))
        {
            RemoveBundle(id, true);
        }
    }

    private void OnBundleCompleted(int id)
    {
        if (DataCenter.BundleVsShopItemDic.ContainsValue(id))
        {
            RemoveBundle(id, false);
        }
    }

    /// <summary>
    /// Every effect item key mapped to this bundle id is added back to the effect items, unless the
    /// id is in DoNotShowOriginalAfterPurchaseList. Then the bundle cell is hidden.
    /// </summary>
    private void RemoveBundle(int id, bool isPurchased)
    {
        Dictionary<int, int> dic = DataCenter.BundleVsShopItemDic;
        List<int> list = new List<int>(dic.Keys);

        foreach(var key in list)
        {
            if(dic[key] == id && !DoNotShowOriginalAfterPurchaseList.Contains(id))
            {
                DataCenter.Instance.AddEffectItemDic(key);
            }
        }

        HideShopBundleCell(id);
    }
}
