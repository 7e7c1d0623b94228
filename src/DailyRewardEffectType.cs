/// <summary>
/// What a daily reward grants; None grants nothing.
/// </summary>
public enum DailyRewardEffectType
{
    None
}
