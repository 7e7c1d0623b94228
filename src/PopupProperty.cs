/// <summary>
/// Keys of a popup's parameters.
/// </summary>
public enum PopupProperty
{
    Prefab,
    Title,
    Description,
    Image,
    ConfirmButton,
    DismissButton
}
