/*
 * Table view source for the achievement list, with one row per entry in
 * DataCenter.AchievementsList. While enabled, it refreshes the changing part of every cell on each
 * InGameTimer tick and on every completed achievement. The sprite set those cells use is loaded
 * from Resources on first access and shared statically.
 */
using UnityEngine;
using UnityEngine.UI;
using Prinovio;
using CalviNor;

/// <summary>
/// Parent: Shop
/// </summary>
public class AchievementTableView : TableViewBase
{
    // Sprite for cell of achievement
    static SpriteReference sprites;

    public static SpriteReference Sprites
    {
        get
        {
            // Loaded lazily, so the asset is read once, when a cell first asks for it.
            if (sprites == null)
            {
                sprites = Resources.Load<SpriteReference>("ImageDic/AchievementImages");
            }

            return sprites;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        InGameTimer.TimeUpdateEvent += TimeUpdateEvent;
        AchievementHandler.OnAchievementCompleted += OnAchievementCompleted;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        InGameTimer.TimeUpdateEvent -= TimeUpdateEvent;
        AchievementHandler.OnAchievementCompleted -= OnAchievementCompleted;
    }

    private void TimeUpdateEvent()
    {
        UpdateProgressiveInformations();
    }

    private void OnAchievementCompleted(int n)
    {
        UpdateProgressiveInformations();
    }

    // GetNumberOfRowsForTableView Interface
    public override int GetNumberOfRowsForTableView(TableView tableView)
    {
        return DataCenter.AchievementsList.Count;
    }
}
