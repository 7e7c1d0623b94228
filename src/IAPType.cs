/// <summary>
/// The kind of a shop item: a premium item (a premium hero or a bundle), an effect paid with gems,
/// a package sold for real money beside the effects, or gems sold for real money.
/// </summary>
public enum IAPType
{
    PremiumItem,
    Effect,
    Package,
    Gem
}
