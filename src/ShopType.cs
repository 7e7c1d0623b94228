/// <summary>
/// Which list a shop shows: the effect items with the bundles on sale, or the real-money items.
/// </summary>
public enum ShopType
{
    Effect,
    IAP
}
