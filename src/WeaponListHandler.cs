using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalviNor;
using Evmevan;
using SampleClassLibrary;
using UnityEngine;

/// <summary>
/// The weapons: their list popup and the draw that levels them up.
/// </summary>
public class WeaponListHandler
{
    private static readonly WeaponListHandler instance = new WeaponListHandler();

    public static WeaponListHandler Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// What the weapons' icon sprite names start with.
    /// </summary>
    public string WeaponKey
    {
        get { return "weapon_"; }
    }

    /// <summary>
    /// Queues the list popup straight onto its weapon page, with the collection level's texts.
    /// </summary>
    public void ShowWeaponListPopup()
    {
        Hashtable parameters = new Hashtable();
        parameters[PopupProperty.Prefab] = SceneInstance<PopupManager>.Instance.GetPopupPrefab(PopupPrefab.WeaponListPopup);
        parameters["WeaponPage"] = true;
        parameters["DamageDescription"] = string.Format(Language.Get("txt_weapon_full_sets"), GameSave.WeaponCollectionLevel);
        parameters["DamageModifier"] = string.Format(Language.Get("txt_weapon_master_dps_x"), (1f + GameSave.WeaponCollectionLevel * 5f).ToPercentage());
        parameters["CollectionLevel"] = string.Format(Language.Get("txt_weapon_upgrade_set"), GameSave.WeaponCollectionLevel + 1);
        SceneInstance<PopupManager>.Instance.AddPopupToQueueAndShow(parameters);
    }

    /// <summary>
    /// Draws WeaponDrawCount weapons, each by its weight, and levels each one drawn up by one.
    /// </summary>
    public List<WeaponData> DrawWeapon()
    {
        List<WeaponData> results = new List<WeaponData>();
        float total = DataCenter.WeaponDataDic.Values.Sum(weapon => weapon.Probability);
        for (int i = 0; i < GameSetting.WeaponDrawCount; i++)
        {
            float roll = Random.Range(0f, total);
            WeaponData drawn = DataCenter.WeaponDataDic.Values.Last();
            foreach (WeaponData weapon in DataCenter.WeaponDataDic.Values)
            {
                if (roll < weapon.Probability)
                {
                    drawn = weapon;
                    break;
                }
                roll -= weapon.Probability;
            }
            GameSave.SetWeaponLevel(drawn.Id, GameSave.GetWeaponLevel(drawn.Id) + 1);
            results.Add(drawn);
        }
        return results;
    }
}
