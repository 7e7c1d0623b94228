using System.Collections;
using CalviNor;
using UnityEngine;

/// <summary>
/// The battle scene's main interface and its effects. Effects are prefabs under
/// Resources/Prefab/Effect/, shown under this object.
/// </summary>
public class MainUIController : SceneInstance<MainUIController>
{
    [SerializeField] private Transform rewardGroup;

    /// <summary>
    /// Where reward buttons are placed.
    /// </summary>
    public Transform RewardGroup
    {
        get { return rewardGroup; }
    }

    /// <summary>
    /// A hero just bought: the effect starts where the hero's icon is.
    /// </summary>
    public void HeroPurchasedEffect(int heroId, Vector3 position)
    {
        ReuseableObjectManager.Instantiate("Prefab/Effect/HeroPurchased", transform).transform.position = position;
    }

    public void UpgradeEffect(int heroId)
    {
        ReuseableObjectManager.Instantiate("Prefab/Effect/HeroUpgrade", transform);
    }

    /// <summary>
    /// The bundle that ShowBundlePopup shows.
    /// </summary>
    public int BundleId { get; set; }

    /// <summary>
    /// Shows the popup of the bundle BundleId; the popup gets the id as "id".
    /// </summary>
    public void ShowBundlePopup()
    {
        Hashtable properties = new Hashtable();
        properties[PopupProperty.Prefab] = SceneInstance<PopupManager>.Instance.GetPopupPrefab(PopupPrefab.BundlePopup);
        properties["id"] = BundleId;
        SceneInstance<PopupManager>.Instance.ShowPopup(properties);
    }
}
