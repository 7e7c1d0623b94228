/// <summary>
/// What a shop item is paid with. CashDollor is the data's name for real money.
/// </summary>
public enum ShopCurrency
{
    Gem = 1,
    StarCoin = 2,
    CashDollor = 3,
    Real = CashDollor
}
