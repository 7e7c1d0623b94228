/*
 * Table for the hero skill page: its sprites load from Resources on first use and are cached. It
 * has 11 rows when the selected hero id is 0 and 8 otherwise; HeroCell sets that id before opening
 * the detail popup.
 */
using CalviNor;
using Prinovio;
using UnityEngine;
using UnityEngine.UI;

public class HeroPassiveSkillTableView : TableViewBase
{
    private static SpriteReference sprites;

    public static int SelectedHeroId { get; set; }

    /// <summary>
    /// 英雄技能頁專用的 Sprites
    /// </summary>
    public static SpriteReference Sprites
    {
        get
        {
            if (sprites == null)
            {
                sprites = Resources.Load<SpriteReference>("ImageDic/PassiveSkillImages");
            }
            return sprites;
        }
    }

    public override int GetNumberOfRowsForTableView(TableView tableView)
    {
        return SelectedHeroId == 0 ? 11 : 8;
    }
    public void Reload() {
        tableViewScript.ReloadData();
    }

}
