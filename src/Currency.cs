/// <summary>
/// The currencies a player holds: coins, gems, keys (the relics) and tournament points; BlueCoin
/// only shows in the currency animation.
/// </summary>
public enum Currency
{
    Coin,
    Gem,
    Key,
    TournamentPoint,
    BlueCoin
}
