using Prinovio;
using UnityEngine;

/// <summary>
/// The artifact list: a row for each artifact.
/// </summary>
public class ArtifactTableView : TableViewBase
{
    private static SpriteReference sprites;

    /// <summary>
    /// The artifacts' icons and rarity frames.
    /// </summary>
    public static SpriteReference Sprites
    {
        get
        {
            if (sprites == null)
            {
                sprites = Resources.Load<SpriteReference>("ImageDic/ArtifactImages");
            }
            return sprites;
        }
    }

    public override int GetNumberOfRowsForTableView(TableView tableView)
    {
        return DataCenter.ArtifactDataDic.Count;
    }
}
