/// <summary>
/// The kinds of tap on a monster: on its body, or on one of its weak points.
/// </summary>
public enum AttackType
{
    Normal,
    WeakPoint
}
