/// <summary>
/// The currencies a player holds: coins, gems, keys (the relics) and tournament points. BlueCoin
/// is not held: only the currency animation shows it.
/// </summary>
public enum Currency
{
    Coin,
    Gem,
    Key,
    TournamentPoint,
    BlueCoin
}
