/*
 * Keeps the notice badges on menu heads in step with game state. Each NoticeHead registers itself
 * into the static NoticeDic by its NoticeType during Awake. Start then computes every registered
 * type once, and afterwards each game event recomputes only the types it affects. StatusChecker
 * decides each badge from current data, while a completed achievement simply turns its badge on.
 * SetStatus indexes the dictionary directly, so a type needs a registered head before any event or
 * caller names it.
 */
using System.Collections.Generic;
using UnityEngine;
using CalviNor;

public enum NoticeType
{
    Hero,
    Skill,
    Store,
    Achievement,
    Artifact,
    Child
}

public class NoticeController : SceneInstance<NoticeController>
{
    /// <summary>
    /// Static, so registrations belong to the type rather than to one controller instance. Each
    /// type holds one head.
    /// </summary>
    public static Dictionary<NoticeType, NoticeHead> NoticeDic = new Dictionary<NoticeType, NoticeHead>();

    private void Awake()
    {
        instance = this;
    }
    
    private void OnEnable()
    {
        ActionController.OnMainCurrencyIncreased += OnMainCurrencyIncreased;
        ActionController.OnHeroPurchased += OnHeroPurchased;
        ActionController.OnHeroUpgraded += OnHeroUpgraded;
        ActionController.OnActiveSkillUpgraded += OnActiveSkillUpgraded;
        AchievementHandler.OnAchievementCompleted += OnAchievementCompleted;
        ActionController.OnAchievementRewardCollected += OnAchievementRewardCollected;
        ActionController.OnRelicsIncreased += OnRelicsIncreased;
    }

    private void OnDisable()
    {
        ActionController.OnMainCurrencyIncreased -= OnMainCurrencyIncreased;
        ActionController.OnHeroPurchased -= OnHeroPurchased;
        ActionController.OnHeroUpgraded -= OnHeroUpgraded;
        ActionController.OnActiveSkillUpgraded -= OnActiveSkillUpgraded;
        AchievementHandler.OnAchievementCompleted -= OnAchievementCompleted;
        ActionController.OnAchievementRewardCollected -= OnAchievementRewardCollected;
        ActionController.OnRelicsIncreased -= OnRelicsIncreased;
    }

    private void Start()
    {
        foreach(NoticeType type in NoticeDic.Keys)
        {
            UpdateStatus(type);
        }
    }
    
    public void AddNoticeHead(NoticeHead head)
    {
        // A second head of the same type replaces the first after the log message, so only the
        // last registered head shows that badge.
        if (NoticeDic.ContainsKey(head.NoticeType))
        {
            Debug.Log("Duplicated Notice");
        }

        NoticeDic[head.NoticeType] = head;
    }

    public void SetStatus(NoticeType type, bool isShow)
    {
        NoticeDic[type].SetStatus(isShow);
    }

    public void UpdateStatus(NoticeType type)
    {
        SetStatus(type, StatusChecker(type));
    }

    /// <summary>
    /// Returns whether the badge should show. Achievement: any achievement has a reward waiting.
    /// Hero: outside the tutorial and while HighestHero is 20 or less, the hero after HighestHero
    /// is still level 0 and main currency covers its base price. Skill: some skill other than id 10
    /// is level 0, Heman has reached its unlock level, and its price is affordable. Store: any
    /// bundle is counting down. Artifact: relics cover the key price. Child, and any case that
    /// finds nothing, yields false.
    /// </summary>
    protected bool StatusChecker(NoticeType type)
    {
        switch(type)
        {
            case NoticeType.Achievement:
                foreach (int id in DataCenter.AchievementsList.Keys)
                {
                    if (GameSave.IsAchievementReward(id))
                    {
                        return true;
                    }
                }
                break;
            case NoticeType.Hero:
                if (TutorialController.IsTutorial || GameSave.HighestHero > 20)
                {
                    return false;
                }

                Hero hero = null;
                // For example, HighestHero 4 checks hero 5. With no such key the case breaks and
                // yields false.
                if (DataCenter.Instance.HeroDic.TryGetValue(GameSave.HighestHero + 1, out hero))
                {
                    return DataCenter.Instance.MainCurrency >= hero.BaseUpgradePrice && hero.Level == 0;
                }
                break;
            case NoticeType.Skill:
                if (TutorialController.IsTutorial)
                {
                    return false;
                }

                foreach(ActiveSkill skill in DataCenter.Instance.ActiveSkillDynamicData.Values)
                {
                    if(skill.Id != 10 && skill.Level == 0 && DataCenter.Instance.Heman.Level >= skill.UnlockLevel && DataCenter.Instance.MainCurrency >= skill.Price)
                    {
                        return true;
                    }
                }
                break;
            case NoticeType.Store:
                return BundleController.Instance.BundleInCountdown.Count > 0;
            case NoticeType.Artifact:
                long keyPrice;
                DataCenter.Instance.CheckArtifactPrice(out keyPrice);
                return DataCenter.Instance.Relics >= keyPrice;
        }

        return false;
    }

    /// <summary>
    /// More currency can make a hero or skill affordable, so both are rechecked.
    /// </summary>
    private void OnMainCurrencyIncreased(double n)
    {
        UpdateStatus(NoticeType.Skill);
        UpdateStatus(NoticeType.Hero);    
    }

    private void OnHeroPurchased(int id)
    {
        UpdateStatus(NoticeType.Hero);
    }

    private void OnHeroUpgraded(int id, int amount)
    {
        // Only upgrades of hero id 0 recheck the skill badge.
        if(id == 0)
        {
            UpdateStatus(NoticeType.Skill);
        }
    }

    private void OnActiveSkillUpgraded(int n)
    {
        UpdateStatus(NoticeType.Skill);
    }

    private void OnAchievementCompleted(int n)
    {
        // Turning the badge on needs no check. It is only rechecked, and possibly cleared, when a
        // reward is collected.
        SetStatus(NoticeType.Achievement, true);
    }

    private void OnAchievementRewardCollected(int n)
    {
        UpdateStatus(NoticeType.Achievement);
    }

    private void OnRelicsIncreased(long amount)
    {
        UpdateStatus(NoticeType.Artifact);
    }
}
