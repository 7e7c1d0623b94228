/*
 * Drives the heroes table: premium character shop cells fill the first CustomCellCount rows, and
 * MaxHeroCount hero cells fill the rest. On enable it subscribes to hero, currency, store, bundle
 * and gesture events, which trigger cell refreshes. It also rebuilds the list of shop ids and
 * reloads the table. The shop ids are kept sorted so each shop row keeps a stable position.
 */
using System;
using System.Collections.Generic;
using CalviNor;
using Prinovio;
using UnityEngine;

public class HeroesTableView : TableViewBase
{
    [SerializeField] protected GameTableViewCell shopCell;

    private static SpriteReference sprites;
    /// <summary>
    /// Premium shop ids to show as rows, in ascending order; rebuilt by CheckPremiumCharacters.
    /// </summary>
    private List<int> customCellIdList;

    /// <summary>
    /// Static so HeroCell can subtract it from its row number to find its hero.
    /// </summary>
    public static int CustomCellCount = 0;
    /// <summary>
    /// Array copy of the shop ids, indexed by row for shop cells.
    /// </summary>
    public static int[] customCellIdArray;

    /// <summary>
    /// 英雄頁專用的 Sprites
    /// </summary>
    public static SpriteReference Sprites
    {
        get
        {
            if (sprites == null)
            {
                sprites = Resources.Load<SpriteReference>("ImageDic/HeroTableView");
            }
            return sprites;
        }
    }

    public static Sprite LockSkillSprite
    {
        get
        {
            return Sprites.GetSpriteByName("s_skillicon_lock");
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        ActionController.OnHeroPurchased += OnHeroPurchased;
        ActionController.OnMainCurrencyIncreased += OnMainCurrencyIncreased;
        ActionController.OnHeroDead += OnHeroLifeChanged;
        ActionController.OnHeroRevived += OnHeroLifeChanged;
        ActionController.OnStorePurchased += OnStorePurchased;
        // Every subscription here is removed in OnDisable.
        BundleController.Instance.BundleComplete += OnBundleCompleted;

        if (customCellIdList == null)
        {
            customCellIdList = new List<int>();
        }

        // CheckPremiumCharacters also reloads the table, so cells are rebuilt with the new row
        // count.
        UpdatePremiumInformations();
        CheckPremiumCharacters();

        EventManager.StartListening("GestureEffectUpdate", GestureEffectUpdate);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        ActionController.OnHeroPurchased -= OnHeroPurchased;
        ActionController.OnMainCurrencyIncreased -= OnMainCurrencyIncreased;
        ActionController.OnHeroDead -= OnHeroLifeChanged;
        ActionController.OnHeroRevived -= OnHeroLifeChanged;
        ActionController.OnStorePurchased -= OnStorePurchased;
        BundleController.Instance.BundleComplete -= OnBundleCompleted;
        EventManager.StopListening("GestureEffectUpdate", GestureEffectUpdate);
    }

    protected virtual void GestureEffectUpdate(object message)
    {
        Debug.Log((string)message);
        UpdateInformations();
    }

    protected void OnHeroLifeChanged(int n)
    {
        UpdateInformations();
        UpdateProgressiveInformations();
    }
    /// <summary>
    /// A currency change only touches prices and affordability, so only the progressive part is
    /// refreshed.
    /// </summary>
    protected void OnMainCurrencyIncreased(double n)
    {
        UpdateProgressiveInformations();
    }
    protected void OnHeroPurchased(int n)
    {
        UpdateInformations();
    }

    public override int GetNumberOfRowsForTableView(TableView tableView)
    {
        return GameSetting.MaxHeroCount + CustomCellCount;
    }

    public override TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        // The array is rebuilt only from a non-empty list; with none, CustomCellCount is 0 and no
        // row reads it.
        if(customCellIdList.Count > 0)
        {
            customCellIdArray = null;
            customCellIdArray = customCellIdList.ToArray();
        }

        GameTableViewCell tvCell;
        // Shop rows and hero rows use separate reusable prefabs.
        if (row < CustomCellCount)
        {
            tvCell = tableView.GetReusableCell(shopCell.reuseIdentifier) as GameTableViewCell;
            if (tvCell == null)
            {
                tvCell = Instantiate(shopCell);
            }
        }
        else
        {
            tvCell = tableView.GetReusableCell(tableViewCell.reuseIdentifier) as GameTableViewCell;
            if (tvCell == null)
            {
                tvCell = Instantiate(tableViewCell);
            }
        }

        // The id is set before SetRowNumber, which refreshes the cell, and again after it,
        // followed by a refresh.
        if (row < CustomCellCount)
        {
            (tvCell as ShopCell).SetId(customCellIdArray[row]);
        }

        tvCell.SetRowNumber(row);

        if (row < CustomCellCount)
        {
            (tvCell as ShopCell).SetId(customCellIdArray[row]);
            tvCell.UpdateInformations();
        }

        return tvCell;
    }

    /// <summary>
    /// Refresh the hero cells' damage display
    /// </summary>
    protected void UpdatePremiumInformations()
    {
        foreach (var tv in this.tableViewScript.GetAllCell())
        {
            var cell = tv as HeroCell;
            if(cell != null)
                cell.UpdatePremiumInformations();
        }
    }

    private void CheckPremiumCharacters()
    {
        customCellIdList.Clear();
        foreach (int id in DataCenter.PremiumCharacterShopIdList)
        {
            if (DataCenter.BundleVsShopItemDic.ContainsKey(id))
            {
                int bundleId = DataCenter.BundleVsShopItemDic[id];
                // A shop id qualifies when its bundle has started, CheckBundleEnd returns true, it
                // is not yet listed and it has not been purchased.
                if (GameSave.GetBundleStart(bundleId) && BundleController.Instance.CheckBundleEnd(bundleId) && !customCellIdList.Contains(id) && GameSave.GetPurchaseRecord(id) <= 0)
                {
                    customCellIdList.Add(id);
                    // Sorting keeps rows in id order: ids 12 and 5 put 5 in row 0 and 12 in row 1.
                    customCellIdList.Sort();
                }
            }
        }
        // Set before ReloadData so the reload sees the new row count.
        CustomCellCount = customCellIdList.Count;

        tableViewScript.ReloadData();
    }

    public void AddPremiumCharacters(int id)
    {
        // Row count and table are left as they are; they catch up on the next
        // CheckPremiumCharacters.
        if (!customCellIdList.Contains(id) && GameSave.GetPurchaseRecord(id) <= 0)
        {
            customCellIdList.Add(id);
            customCellIdList.Sort();
        }
    }

    void OnBundleCompleted(int id)
    {
        CheckPremiumCharacters();
    }

    void OnStorePurchased(int id)
    {
        // Only purchases of premium character items rebuild the shop rows.
        if (DataCenter.PremiumCharacterShopIdList.Contains(id))
        {
            CheckPremiumCharacters();
        }
    }
}
