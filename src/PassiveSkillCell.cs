using Evmevan;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the hero skill page: the selected hero's skill at the row, locked until the hero owns
/// it.
/// </summary>
public class PassiveSkillCell : GameTableViewCell
{
    [SerializeField] private Image icon;
    [SerializeField] private Text skillName;
    [SerializeField] private Text description;
    [SerializeField] private GameObject lockObject;

    public override void UpdateInformations()
    {
        Hero hero = DataCenter.Instance.HeroDic[HeroPassiveSkillTableView.SelectedHeroId];
        PassiveSkillTypeData skill = DataCenter.PassiveSkillTypeDataDic[hero.Data.Skills[RowNumber]];
        icon.sprite = HeroPassiveSkillTableView.Sprites.GetSpriteByName(skill.PopupIcon);
        skillName.text = Language.Get(hero.Data.SkillName[RowNumber], "Master");
        description.text = string.Format(Language.Get(skill.Description, "Master"), hero.Data.SkillValues[RowNumber]);
        lockObject.SetActive(hero.OwnedSkill.Count <= RowNumber);
    }

    /// <summary>
    /// The page is drawn anew each time it opens.
    /// </summary>
    public override void UpdateProgressiveInformations()
    {
    }
}
