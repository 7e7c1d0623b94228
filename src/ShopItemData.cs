/*
 * Settable record for one shop item: display names and text, price in a chosen currency, effect
 * values, store product and promotion ids, and the linked hero and skin. Currency and item type
 * arrive as names and are parsed into enums with fallbacks.
 */
using System;
using UnityEngine;

public class ShopItemData
{
    public IAPType IAPType;
    /// <summary>
    /// Criteria and IAPType are public fields, so they can also be assigned directly, bypassing the
    /// Type setter's parsing.
    /// </summary>
    public Criteria Criteria;

    public ShopItemData()
    {
        
    }

    public int Id { get; set; }                      // 商城 ID

    public string Name { get; set; }                 // 商城標題

    public string IconName { get; set; }             // 商品圖案名稱

    public string FrameName { get; set; }            // 商品外框名稱

    public string FloatingIconName { get; set; }     // 商品漂浮物件名稱

    public string Description { get; set; }          // 商品介紹

    public string Currency                           // 乘載貨幣 1 => Gem, 2 => StarCoin, 3 => CashDollor
    {
        set
        {
            try
            {
                // Case-insensitive; a numeric string parses to that underlying value, and an
                // unknown, empty or null name silently falls back to Gem, with nothing logged.
                CurrencyType = (ShopCurrency)Enum.Parse(typeof(ShopCurrency), value, true);
            }
            catch (ArgumentException)
            {
                CurrencyType = ShopCurrency.Gem;
            }
        }
    }

    public ShopCurrency CurrencyType { get; private set; }          // 商品價格由哪種貨幣購買

    public int Price { get; set; }                   // 商品價格

    public string DisplayPrice { get; set; }         // 商品顯示價格

    public string OriginalPrice { get; set; }        // 商品原價

    public bool IsConsumable { get; set; }           // 是否可重複購買

    public float Value { get; set; }                 // 商品效果數值

    public float ExtraValue { get; set; }            // 商品額外數值 1

    public float ExtraValue2 { get; set; }           // 商品額外數值 2

    public int FillVariable { get; set; }            // 數值顯示方式

    public string ProductId { get; set; }            // 商品ID

    public string PromotionId { get; set; }          // 商品折扣 ID

    public string PromotionTag { get; set; }         // 商品折扣標記

    public string Type                               // 商品種類
    {
        set
        {
            try
            {
                IAPType = (IAPType)Enum.Parse(typeof(IAPType), value, true);
            }
            catch
            {
                // Any exception, not only ArgumentException, ends here and falls back to
                // PremiumItem without logging.
                IAPType = IAPType.PremiumItem;
            }
        }
    }

    public int HeroId { get; set; }                 // 英雄 Id

    public int SkinId { get; set; }                 // 皮膚 Id

    public int SortingOrder { get; set; }           // 介面呈現排序
}
