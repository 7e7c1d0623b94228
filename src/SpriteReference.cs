using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A named set of sprites, kept as an asset under Resources/ImageDic/.
/// </summary>
public class SpriteReference : ScriptableObject
{
    [SerializeField] private List<Sprite> sprites;

    /// <summary>
    /// Null when the set has no sprite of that name.
    /// </summary>
    public Sprite GetSpriteByName(string name)
    {
        return sprites.Find(sprite => sprite.name == name);
    }
}
