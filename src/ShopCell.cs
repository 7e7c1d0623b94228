using Evmevan;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A shop row for one shop item, such as a premium hero in the hero list.
/// </summary>
public class ShopCell : GameTableViewCell
{
    [SerializeField] private Text title;
    [SerializeField] private Text price;

    private int shopItemId;

    public void SetId(int shopItemId)
    {
        this.shopItemId = shopItemId;
    }

    public override void UpdateInformations()
    {
        ShopItemData item = DataCenter.ShopItemDic[shopItemId];
        title.text = Language.Get(item.Name, "Game");
        price.text = item.DisplayPrice;
    }

    /// <summary>
    /// Nothing on the row changes with the player's progress.
    /// </summary>
    public override void UpdateProgressiveInformations()
    {
    }
}
