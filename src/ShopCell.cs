using Evmevan;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A shop row for one shop item: a row of the shop, a bundle on sale, or a premium hero in the
/// hero list. It shows the item's name, card icon and price, and its button buys the item.
/// </summary>
public class ShopCell : GameTableViewCell
{
    [SerializeField] private Text title;
    [SerializeField] private Text price;
    [SerializeField] private Image icon;
    [SerializeField] private Button buyButton;

    private int shopItemId;

    void Awake()
    {
        buyButton.onClick.AddListener(Buy);
    }

    public void SetId(int shopItemId)
    {
        this.shopItemId = shopItemId;
    }

    public override void UpdateInformations()
    {
        ShopItemData item = DataCenter.ShopItemDic[shopItemId];
        title.text = Language.Get(item.Name, "Game");
        price.text = item.DisplayPrice;
        icon.sprite = ShopTableView.Sprites.GetSpriteByName(item.IconName);
    }

    /// <summary>
    /// Nothing on the row changes with the player's progress.
    /// </summary>
    public override void UpdateProgressiveInformations()
    {
    }

    /// <summary>
    /// Gems are paid at once; a real-money item goes to the store.
    /// </summary>
    private void Buy()
    {
        SceneInstance<ActionController>.Instance.PurchaseStoreItem(shopItemId);
    }
}
