/// <summary>
/// What an effect changes. Records name it in their data by these names, in any case.
/// </summary>
public enum GameProperty
{
    RealTime,
    AllDamage,
    TotalDPS,
    GoldAmount,
    BossGoldAmount,
    ChestGoldAmount,
    WeakPointFrequency,
    WeakPointSpeed,
    WeakPointArea
}
