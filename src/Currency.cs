/// <summary>
/// The currencies a player holds: coins, gems, keys (the relics) and tournament points.
/// </summary>
public enum Currency
{
    Coin,
    Gem,
    Key,
    TournamentPoint
}
