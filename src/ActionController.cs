using System;
using System.Collections.Generic;
using System.Linq;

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
    /// <summary>
    /// Raised once for each real-money payment, with the paid item's id, after its items are
    /// granted; a restore is no payment.
    /// </summary>
    public static event Action<int> OnStorePaid;
    public static event Action<int> OnHeroPurchased;
    public static event Action<int, int> OnHeroUpgraded;
    public static event Action<int> OnHeroDead;
    public static event Action<int> OnHeroRevived;
    public static event Action<int> OnActiveSkillUpgraded;
    public static event Action<int> OnAchievementRewardCollected;
    public static event Action<EnemyType> OnMonsterGenerated;
    public static event Action<EnemyType> OnMonsterBeKilled;
    public static event Action<EnemyType> OnLeaveBossBattle;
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
        ChangeMainCurrency(-price);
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
        ChangeMainCurrency(-price);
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
        ChangeMainCurrency(-price);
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
    /// True for a package: a real-money item that the shops show in the package cell.
    /// </summary>
    public bool CheckIsPackageIAP(int shopItemId)
    {
        return DataCenter.ShopItemDic[shopItemId].IAPType == IAPType.Package;
    }

    /// <summary>
    /// Buys a shop item; one that isn't consumable is bought once. An item priced in gems is paid,
    /// recorded and granted at once. A real-money item goes to the store, and is recorded and
    /// granted only when the store answers it paid; true then means the store was asked.
    /// </summary>
    public bool PurchaseStoreItem(int shopItemId)
    {
        ShopItemData item = DataCenter.ShopItemDic[shopItemId];
        if (!item.IsConsumable && GameSave.GetPurchaseRecord(shopItemId) > 0)
        {
            return false;
        }

        if (item.CurrencyType == ShopCurrency.Real)
        {
            IAPController.IAPPurchaseCallback = OnIAPPurchased;
            IAPController.Instance.Purchase(item.ProductId);
            return true;
        }

        if (!DataCenter.Instance.CheckEnoughCurrency(Currency.Gem, item.Price))
        {
            return false;
        }

        ChangePremiumCurrency(-item.Price);
        GrantStoreItem(item);
        return true;
    }

    /// <summary>
    /// A product restored by the store: its item is granted again unless it is consumable or the
    /// save has it already.
    /// </summary>
    public bool RestoreStoreItem(string productId)
    {
        ShopItemData item = DataCenter.ShopItemDic.Values.FirstOrDefault(i => i.ProductId == productId);
        if (item.IsConsumable || GameSave.GetPurchaseRecord(item.Id) > 0)
        {
            return false;
        }

        GrantStoreItem(item);
        return true;
    }

    /// <summary>
    /// The store's answer to a purchase: a paid one is granted, then confirmed to the store.
    /// </summary>
    private static void OnIAPPurchased(int code, string content, IAPVerifiedProduct product)
    {
        if (code != (int)IAPCode.SUCCESS)
        {
            return;
        }

        ShopItemData paid = DataCenter.ShopItemDic.Values.First(item => item.ProductId == product.productId);
        GrantStoreItem(paid);
        IAPController.Instance.ConfirmPurchase(product.productId);
        if (OnStorePaid != null) OnStorePaid(paid.Id);
    }

    /// <summary>
    /// Records the purchase and grants the item: gems add their value, a bundle grants each item it
    /// holds first.
    /// </summary>
    private static void GrantStoreItem(ShopItemData item)
    {
        GameSave.SetPurchaseRecord(item.Id, GameSave.GetPurchaseRecord(item.Id) + 1);
        if (item.IAPType == IAPType.Gem)
        {
            ChangePremiumCurrency((long)item.Value);
        }
        foreach (KeyValuePair<int, int> pair in DataCenter.BundleVsShopItemDic)
        {
            if (pair.Value == item.Id)
            {
                GrantStoreItem(DataCenter.ShopItemDic[pair.Key]);
            }
        }
        if (OnStorePurchased != null) OnStorePurchased(item.Id);
    }

    /// <summary>
    /// Gives the player an amount of the currency, such as a reward. BlueCoin is not held.
    /// </summary>
    public void GainCurrency(Currency currency, long amount)
    {
        switch (currency)
        {
            case Currency.Coin:
                ChangeMainCurrency(amount);
                break;
            case Currency.Gem:
                ChangePremiumCurrency(amount);
                break;
            case Currency.Key:
                GameSave.Relics += amount;
                if (OnRelicsIncreased != null) OnRelicsIncreased(amount);
                break;
            case Currency.TournamentPoint:
                GameSave.TournamentPoints += amount;
                if (OnTournamentPointsIncreased != null) OnTournamentPointsIncreased(amount);
                break;
        }
    }

    /// <summary>
    /// A monster of the type comes into the stage, with its round's HP.
    /// </summary>
    public void GenerateMonster(EnemyType type)
    {
        DataCenter.Instance.CurrentStage.SetMonster(type);
        if (OnMonsterGenerated != null) OnMonsterGenerated(type);
    }

    /// <summary>
    /// A tap on the monster deals the player's hero's damage, WeakPointDamageMultiplier times it on
    /// a weak point and CriticalDamageMultiplier times more when critical. The hit that kills the
    /// monster takes the player to the next round.
    /// </summary>
    public bool TapAttack(AttackType type, bool critical)
    {
        StageInfo stage = DataCenter.Instance.CurrentStage;
        if (stage.MonsterHp <= 0)
        {
            return false;
        }

        double damage = DataCenter.Instance.Heman.Damage * (type == AttackType.WeakPoint ? GameSetting.WeakPointDamageMultiplier : 1) * (critical ? GameSetting.CriticalDamageMultiplier : 1);
        if (stage.Hit(damage))
        {
            GameSave.CurrentRound++;
            if (OnMonsterBeKilled != null) OnMonsterBeKilled(stage.MonsterType);
            CompleteStage(stage.CurrentRound - 1);
        }
        return true;
    }

    /// <summary>
    /// The battle has cleared the stage: its monster is killed.
    /// </summary>
    public void CompleteStage(int stage)
    {
        if (OnStageCompleted != null) OnStageCompleted(stage);
    }

    /// <summary>
    /// Buys an artifact the player doesn't own yet for the keys CheckArtifactPrice asks; it starts
    /// at level 1.
    /// </summary>
    public bool PurchaseArtifact(int artifactId)
    {
        long price;
        if (GameSave.GetArtifactLevel(artifactId) > 0 || !DataCenter.Instance.CheckArtifactPrice(out price))
        {
            return false;
        }

        GainCurrency(Currency.Key, -price);
        GameSave.ArtifactCount++;
        GameSave.SetArtifactLevel(artifactId, 1);
        if (OnArtifactPurchased != null) OnArtifactPurchased(artifactId);
        return true;
    }

    private static void ChangePremiumCurrency(long change)
    {
        GameSave.PremiumCurrency += change;
        if (OnPremiumCurrencyIncreased != null) OnPremiumCurrencyIncreased(change);
    }

    private static void ChangeMainCurrency(double change)
    {
        GameSave.MainCurrency += change;
        if (OnMainCurrencyIncreased != null) OnMainCurrencyIncreased(change);
    }
}
