using System;
using System.Collections.Generic;

/// <summary>
/// The game's actions. Each checks that it is allowed and paid for, pays, changes the state, then
/// raises its static events; an action that isn't allowed or can't be paid changes nothing and
/// returns false. Views listen to the events to redraw. The currency events carry the change,
/// negative when spent.
/// </summary>
public class ActionController : SceneInstance<ActionController>
{
    public static event Action OnForceUpdate;
    public static event Action<double> OnMainCurrencyIncreased;
    public static event Action<long> OnPremiumCurrencyIncreased;
    public static event Action<long> OnRelicsIncreased;
    public static event Action<long> OnTournamentPointsIncreased;
    public static event Action<int> OnStorePurchased;
    public static event Action<int> OnHeroPurchased;
    public static event Action<int, int> OnHeroUpgraded;
    public static event Action<int> OnHeroDead;
    public static event Action<int> OnHeroRevived;
    public static event Action<int> OnActiveSkillUpgraded;
    public static event Action<int> OnAchievementRewardCollected;
    public static event Action<int> OnStageCompleted;
    public static event Action<int> OnArtifactPurchased;

    /// <summary>
    /// Makes every listening view redraw from the current state.
    /// </summary>
    public void ForceUpdate()
    {
        if (OnForceUpdate != null)
        {
            OnForceUpdate();
        }
    }

    /// <summary>
    /// Buys a hero not bought yet with amount levels, or levels a living hero up by amount, with
    /// coins, up to its level cap. Premium heroes are not bought here.
    /// </summary>
    public bool UpgradeHero(int heroId, int amount)
    {
        Hero hero = DataCenter.Instance.HeroDic[heroId];
        double price = hero.GetUpgradePrice(amount);
        if (heroId > 20 || amount <= 0 || !hero.IsAlive || hero.Level + amount > hero.MaxLevel || DataCenter.Instance.MainCurrency < price)
        {
            return false;
        }

        bool purchase = hero.Level == 0;
        GameSave.SetHeroLevel(heroId, hero.Level + amount);
        if (purchase && heroId > GameSave.HighestHero)
        {
            GameSave.HighestHero = heroId;
        }
        PayMainCurrency(price);
        AchievementHandler.Instance.AddProgress(AchievementHandler.HeroLevels, amount);

        if (purchase)
        {
            if (OnHeroPurchased != null) OnHeroPurchased(heroId);
        }
        else if (OnHeroUpgraded != null)
        {
            OnHeroUpgraded(heroId, amount);
        }
        return true;
    }

    /// <summary>
    /// Unlocks the hero's next passive skill with coins, once its level allows it. skillIndex is
    /// the slot: how many skills the hero owns.
    /// </summary>
    public bool PurchasePassiveSkill(int heroId, int skillId, int skillIndex)
    {
        Hero hero = DataCenter.Instance.HeroDic[heroId];
        List<int> skills = hero.OwnedSkill;
        double price;
        if (!hero.IsAvaliable || !hero.IsAlive || skillIndex != skills.Count || skillIndex >= GameSetting.GetSkillUnlockedCount(hero.Level)
            || hero.Data.Skills[skillIndex] != skillId || !DataCenter.Instance.CheckPassiveSkillPrice(heroId, skillId, out price))
        {
            return false;
        }

        skills.Add(skillId);
        GameSave.SetHeroSkills(heroId, skills);
        PayMainCurrency(price);
        AchievementHandler.Instance.AddProgress(AchievementHandler.PassiveSkills, 1);
        return true;
    }

    /// <summary>
    /// Evolves a living hero at its level cap with coins, which raises the cap.
    /// </summary>
    public bool EvolveHero(int heroId)
    {
        Hero hero = DataCenter.Instance.HeroDic[heroId];
        double price = hero.EvolveCost;
        if (heroId > 20 || !hero.IsAvaliable || !hero.IsAlive || hero.Level < hero.MaxLevel || DataCenter.Instance.MainCurrency < price)
        {
            return false;
        }

        GameSave.SetHeroEvolveCount(heroId, GameSave.GetHeroEvolveCount(heroId) + 1);
        PayMainCurrency(price);
        AchievementHandler.Instance.AddProgress(AchievementHandler.Evolves, 1);
        return true;
    }

    /// <summary>
    /// A living hero falls in battle; it is back when its DeadTimer ends, or when revived.
    /// </summary>
    public bool KillHero(int heroId)
    {
        Hero hero = DataCenter.Instance.HeroDic[heroId];
        if (!hero.IsAvaliable || !hero.IsAlive)
        {
            return false;
        }

        hero.HeroAnimation.Die(GameSetting.HeroDeadTime);
        if (OnHeroDead != null) OnHeroDead(heroId);
        return true;
    }

    /// <summary>
    /// Brings a dead hero back at once. mode 0 pays with gems.
    /// </summary>
    public bool ReviveHero(int heroId, int mode)
    {
        Hero hero = DataCenter.Instance.HeroDic[heroId];
        long price;
        if (hero.IsAlive || !DataCenter.Instance.CheckReviveCost(heroId, out price))
        {
            return false;
        }

        hero.HeroAnimation.Revive();
        ChangePremiumCurrency(-price);
        if (OnHeroRevived != null) OnHeroRevived(heroId);
        return true;
    }

    /// <summary>
    /// A dead hero's time is up: it is back.
    /// </summary>
    internal static void OnDeadTimeIsUp(int heroId)
    {
        GameSave.SetHeroDeadTime(heroId, 0f);
        if (OnHeroRevived != null) OnHeroRevived(heroId);
    }

    /// <summary>
    /// Pays the gems of the achievement's next reward waiting to be collected.
    /// </summary>
    public bool CollectAchievementReward(int achievementId)
    {
        if (!GameSave.IsAchievementReward(achievementId))
        {
            return false;
        }

        int rewardLevel = GameSave.GetAchievementRewardLevel(achievementId);
        long reward = GameSetting.AchievementRewardList[rewardLevel];
        GameSave.SetAchievementRewardLevel(achievementId, rewardLevel + 1);
        ChangePremiumCurrency(reward);
        if (OnAchievementRewardCollected != null) OnAchievementRewardCollected(achievementId);
        return true;
    }

    /// <summary>
    /// The battle has cleared the stage.
    /// </summary>
    public void CompleteStage(int stage)
    {
        if (OnStageCompleted != null) OnStageCompleted(stage);
    }

    /// <summary>
    /// The artifact purchase has paid for the artifact and added it.
    /// </summary>
    public void ArtifactPurchased(int artifactId)
    {
        if (OnArtifactPurchased != null) OnArtifactPurchased(artifactId);
    }

    private static void ChangePremiumCurrency(long change)
    {
        GameSave.PremiumCurrency += change;
        if (OnPremiumCurrencyIncreased != null) OnPremiumCurrencyIncreased(change);
    }

    private static void PayMainCurrency(double price)
    {
        GameSave.MainCurrency -= price;
        if (OnMainCurrencyIncreased != null) OnMainCurrencyIncreased(-price);
    }
}
