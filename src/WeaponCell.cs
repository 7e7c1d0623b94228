/*
 * Table cell with nothing to refresh on either update pass. Its only action opens the weapon list
 * popup and plays the button click sound.
 */
using UnityEngine;
using Prinovio;
using CalviNor;

public class WeaponCell : GameTableViewCell
{
    public override void UpdateInformations()
    {
    }

    public override void UpdateProgressiveInformations()
    {
    }

    public void ShowWeaponListPopup()
    {
        WeaponListHandler.Instance.ShowWeaponListPopup();
        SoundManager.Instance.Play("UIButtonClick");
    }
}
