/// <summary>
/// The kind of a shop item.
/// </summary>
public enum IAPType
{
    PremiumItem
}
