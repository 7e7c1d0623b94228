using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A weapon in the list popup's grid: its icon, a lock until it is owned, its level, and a frame
/// that lights once the weapon is above the collection level.
/// </summary>
public class WeaponListIcon : MonoBehaviour
{
    [SerializeField] protected Image icon;
    [SerializeField] protected Image lockImage;
    [SerializeField] protected Image frame;
    [SerializeField] protected TextMeshProUGUI levelText;

    public int Id { get; set; }

    public string Type { get; set; }

    public void SetIconImage(Sprite sprite)
    {
        icon.sprite = sprite;
    }

    public void SetLockImage(Sprite sprite)
    {
        lockImage.sprite = sprite;
    }

    public void SetLock()
    {
        lockImage.gameObject.SetActive(GameSave.GetWeaponLevel(Id) <= 0);
    }

    public void SetWeaponFrame()
    {
        frame.sprite = WeaponListPopup.sprites.GetSpriteByName(GameSave.GetWeaponLevel(Id) > GameSave.WeaponCollectionLevel ? "frame_weapon_1" : "frame_weapon_0");
    }

    public void SetLevelText()
    {
        levelText.text = GameSave.GetWeaponLevel(Id).ToString();
    }
}
