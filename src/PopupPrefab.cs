/// <summary>
/// Popup prefabs, each loaded from "Prefab/Popup/" plus its name.
/// </summary>
public enum PopupPrefab
{
    SimplePopup,
    StorePopup,
    LoadingPopup,
    MathGatePopup,
    BundleNotificationPopup,
    CustomizationPopup,
    HeroDetailPopup,
    SimpleRewardPopup,
    BingoPopup,
    TutorialHints,
    WhatsNewPopup,
    BundlePopup,
    WeaponListPopup
}
