using UnityEngine;

/// <summary>
/// Shows the timers of the effects bought in the shop; their icons are the shop's.
/// </summary>
public class FairyEffectTimerHandler : MonoBehaviour
{
    /// <summary>
    /// The shop's sprite set.
    /// </summary>
    public static SpriteReference Sprites
    {
        get { return ShopTableView.Sprites; }
    }
}
