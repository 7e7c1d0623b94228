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
}
