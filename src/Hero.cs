using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A hero as the player has it: its record, and its level, evolves, skills and life from the save.
/// Level 0 is not bought yet. A premium hero (id above 20) has no levels: -1 until its shop item
/// is bought, then -2, which counts as unlocked.
/// </summary>
public class Hero
{
    public Hero(HeroData data)
    {
        Data = data;
        HeroAnimation = new HeroAnimation(data.Id);
    }

    public HeroData Data { get; private set; }

    public HeroAnimation HeroAnimation { get; private set; }

    public int Id
    {
        get { return Data.Id; }
    }

    public int Level
    {
        get
        {
            if (Id > 20)
            {
                return DataCenter.ShopItemDic.Values.Any(item => item.HeroId == Id && GameSave.GetPurchaseRecord(item.Id) > 0) ? -2 : -1;
            }
            return GameSave.GetHeroLevel(Id);
        }
    }

    public int MaxLevel
    {
        get { return GameSetting.HeroMaxLevel * (GameSave.GetHeroEvolveCount(Id) + 1); }
    }

    public bool IsAvaliable
    {
        get
        {
            int level = Level;
            return level > 0 || level == -2;
        }
    }

    public bool IsAlive
    {
        get { return GameSave.GetHeroDeadTime(Id) <= 0f; }
    }

    public List<int> OwnedSkill
    {
        get { return GameSave.GetHeroSkills(Id); }
    }

    /// <summary>
    /// DPS, with the store's lasting multiplier. A premium hero deals what a level 1 hero would.
    /// </summary>
    public double Damage
    {
        get
        {
            int level = Level;
            return DamageAt(level == -2 ? 1 : Math.Max(level, 0)) * GameSave.StoreDPSPermanentMultiplier;
        }
    }

    /// <summary>
    /// The DPS the next level adds; for a hero not bought yet, its DPS at level 1.
    /// </summary>
    public double DamageIncrease
    {
        get
        {
            int level = Math.Max(Level, 0);
            return DamageAt(level + 1) - DamageAt(level);
        }
    }

    public double BaseUpgradePrice
    {
        get { return GetUpgradePrice(1); }
    }

    public double EvolveCost
    {
        get { return BaseUpgradePrice * GameSetting.EvolveCostMultiplier; }
    }

    /// <summary>
    /// What the next amount levels cost together; each level costs UpgradePriceGrowth times the one
    /// before, from InitCost for the first.
    /// </summary>
    public double GetUpgradePrice(int amount)
    {
        double growth = GameSetting.UpgradePriceGrowth;
        return Data.InitCost * Math.Pow(growth, Math.Max(Level, 0)) * (Math.Pow(growth, amount) - 1) / (growth - 1);
    }

    private double DamageAt(int level)
    {
        return Data.InitCost * GameSetting.HeroDamageRatio * level * (GameSave.GetHeroEvolveCount(Id) + 1);
    }
}
