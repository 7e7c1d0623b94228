/// <summary>
/// The kinds of monster a stage puts up.
/// </summary>
public enum EnemyType
{
    Normal,
    Boss
}
