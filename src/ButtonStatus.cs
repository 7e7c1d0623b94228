/// <summary>
/// One of four states a button can be in.
/// </summary>
public enum ButtonStatus
{
    Normal,
    Active,
    Limited,
    Deactive
}
