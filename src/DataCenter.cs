using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SampleClassLibrary;
using UnityEngine;

/// <summary>
/// The game's data: the static tables, read once from Resources/Data/, and the player's runtime
/// state (currencies, heroes, skills) built on the save.
/// </summary>
public class DataCenter
{
    public static Dictionary<int, HeroData> HeroDataDic = Load<HeroData>("Heroes", hero => hero.Id);
    public static Dictionary<int, PassiveSkillTypeData> PassiveSkillTypeDataDic = Load<PassiveSkillTypeData>("PassiveSkillTypes", skill => skill.TypeId);
    private static Dictionary<int, ActiveSkillData> ActiveSkillDataDic = Load<ActiveSkillData>("ActiveSkills", skill => skill.Id);
    /// <summary>
    /// Keyed by id, which runs from 0 in the order of the achievement list.
    /// </summary>
    public static Dictionary<int, AchievementData> AchievementsList = Load<AchievementData>("Achievements", achievement => achievement.Id);
    public static Dictionary<int, ShopItemData> ShopItemDic = Load<ShopItemData>("Shop", item => item.Id);
    /// <summary>
    /// The shop items that sell a premium hero, in id order.
    /// </summary>
    public static List<int> PremiumCharacterShopIdList = ShopItemDic.Values.Where(item => item.HeroId > 20).Select(item => item.Id).OrderBy(id => id).ToList();
    /// <summary>
    /// Each shop item sold in a bundle, with the bundle's shop id.
    /// </summary>
    public static Dictionary<int, int> BundleVsShopItemDic = JsonConvert.DeserializeObject<Dictionary<int, int>>(Resources.Load<TextAsset>("Data/BundleVsShopItem").text);
    public static Dictionary<int, ArtifactData> ArtifactDataDic = Load<ArtifactData>("Artifacts", artifact => artifact.Id);
    public static Dictionary<int, ArtifactRarityData> ArtifactRarityDic = Load<ArtifactRarityData>("ArtifactRarities", rarity => rarity.Rarity);
    /// <summary>
    /// Keyed by the day of the streak, from 0.
    /// </summary>
    public static Dictionary<int, DailyRewardData> DailyRewardDataDic = Load<DailyRewardData>("DailyRewards", day => day.Id);
    public static Dictionary<int, BingoPrizeData> BingoPrizesDataDic = Load<BingoPrizeData>("BingoPrizes", prize => prize.Id);
    /// <summary>
    /// Keyed by id, from 1 to the count.
    /// </summary>
    public static Dictionary<int, WeaponData> WeaponDataDic = Load<WeaponData>("Weapons", weapon => weapon.Id);
    /// <summary>
    /// The effect shop's items by row from 0, in display order: the effects paid with gems and the
    /// packages sold beside them. An item sold in a bundle joins them once its bundle is bought or
    /// has ended.
    /// </summary>
    public static Dictionary<int, ShopItemData> EffectItemDic = ByRow(ShopItemDic.Values.Where(item => (item.IAPType == IAPType.Effect || item.IAPType == IAPType.Package)
        && (!BundleVsShopItemDic.ContainsKey(item.Id) || IsBundleOver(BundleVsShopItemDic[item.Id]))));
    /// <summary>
    /// The real-money shop's items by row from 0, in display order: gems and packages.
    /// </summary>
    public static Dictionary<int, ShopItemData> IAPDic = ByRow(ShopItemDic.Values.Where(item => item.CurrencyType == ShopCurrency.Real && item.IAPType != IAPType.PremiumItem));

    /// <summary>
    /// Each store product's local price and currency code, filled from the store's product details.
    /// </summary>
    public static Dictionary<string, double> ProductLocalPriceValueList = new Dictionary<string, double>();
    public static Dictionary<string, string> ProductLocalPriceCurrencyList = new Dictionary<string, string>();

    private static DataCenter instance;

    public static DataCenter Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DataCenter();
            }
            return instance;
        }
    }

    private readonly List<Hero> heroOrder;

    private DataCenter()
    {
        heroOrder = HeroDataDic.Values.Select(data => new Hero(data)).ToList();
        HeroDic = heroOrder.ToDictionary(hero => hero.Id);
        ActiveSkillDynamicData = ActiveSkillDataDic.Values.ToDictionary(data => data.Id, data => new ActiveSkill(data));
        CurrentStage = new StageInfo();
        ArtifactEffect = new ArtifactEffectCollection();
    }

    public Dictionary<int, Hero> HeroDic { get; private set; }

    public Dictionary<int, ActiveSkill> ActiveSkillDynamicData { get; private set; }

    public StageInfo CurrentStage { get; private set; }

    public ArtifactEffectCollection ArtifactEffect { get; private set; }

    /// <summary>
    /// While on, a weak point comes at every chance.
    /// </summary>
    public bool ActiveForceWeakPoint { get; set; }

    /// <summary>
    /// The player's own hero.
    /// </summary>
    public Hero Heman
    {
        get { return HeroDic[0]; }
    }

    public double MainCurrency
    {
        get { return GameSave.MainCurrency; }
    }

    public long PremiumCurrency
    {
        get { return GameSave.PremiumCurrency; }
    }

    public long Relics
    {
        get { return GameSave.Relics; }
    }

    /// <summary>
    /// The heroes in the order of the hero data.
    /// </summary>
    public Hero GetHeroByOrder(int order)
    {
        return heroOrder[order];
    }

    /// <summary>
    /// The balance for display, with the currency's icon in front when asked.
    /// </summary>
    public string GetCurrency(Currency currency, bool containUnitIcon)
    {
        string amount = GetBalance(currency).ToDecimalDisplay();
        return containUnitIcon ? "<sprite=" + (int)currency + "> " + amount : amount;
    }

    public bool CheckEnoughCurrency(Currency currency, long price)
    {
        return GetBalance(currency) >= price;
    }

    /// <summary>
    /// The price of the hero's next passive skill, in coins; true when the coins cover it.
    /// </summary>
    public bool CheckPassiveSkillPrice(int heroId, int skillId, out double price)
    {
        price = HeroDic[heroId].BaseUpgradePrice * GameSetting.SkillCostMultiplier;
        return MainCurrency >= price;
    }

    /// <summary>
    /// The gems that bring the dead hero back; true when the gems cover it.
    /// </summary>
    public bool CheckReviveCost(int heroId, out long price)
    {
        price = GameSetting.ReviveCost;
        return PremiumCurrency >= price;
    }

    /// <summary>
    /// The keys the next artifact costs; true when the keys cover it.
    /// </summary>
    public bool CheckArtifactPrice(out long keyPrice)
    {
        keyPrice = GameSetting.ArtifactBasePrice * (GameSave.ArtifactCount + 1);
        return Relics >= keyPrice;
    }

    /// <summary>
    /// How many levels the coins buy for the hero, up to its level cap.
    /// </summary>
    public int CheckHeroUpgradableLevel(int heroId)
    {
        Hero hero = HeroDic[heroId];
        int levels = 0;
        while (levels < hero.MaxLevel - hero.Level && hero.GetUpgradePrice(levels + 1) <= MainCurrency)
        {
            levels++;
        }
        return levels;
    }

    /// <summary>
    /// Something the property depends on has changed, such as a store multiplier. Prices and damage
    /// are worked out when read, so the views that show them redraw.
    /// </summary>
    public void UpdateData(GameProperty property)
    {
        SceneInstance<ActionController>.Instance.ForceUpdate();
    }

    /// <summary>
    /// Seconds from the server's now until the free artifact upgrade is free again; -1 when it is
    /// free already, never taken, or the server time is unknown.
    /// </summary>
    public int TryGetFreeUpgradeTime()
    {
        int now = InGameTimer.ServerTime;
        if (now == -1 || GameSave.FreeUpgradeTime == -1)
        {
            return -1;
        }
        int remain = GameSave.FreeUpgradeTime + GameSetting.FreeUpgradeDuration - now;
        return remain > 0 ? remain : -1;
    }

    /// <summary>
    /// The coins the heroes earn while the game is away for duration seconds: their DPS for that
    /// long.
    /// </summary>
    public double CalculateOfflineBonus(int duration)
    {
        return HeroDic.Values.Sum(hero => hero.Damage) * duration;
    }

    private double GetBalance(Currency currency)
    {
        switch (currency)
        {
            case Currency.Coin:
                return MainCurrency;
            case Currency.Gem:
                return PremiumCurrency;
            case Currency.Key:
                return Relics;
            case Currency.BlueCoin:
                return 0;
            default:
                return GameSave.TournamentPoints;
        }
    }

    /// <summary>
    /// A bundle's item goes back among the effect items, in its place; an item listed already stays
    /// once.
    /// </summary>
    public void AddEffectItemDic(int shopItemId)
    {
        if (!EffectItemDic.Values.Any(item => item.Id == shopItemId))
        {
            EffectItemDic = ByRow(EffectItemDic.Values.Concat(new[] { ShopItemDic[shopItemId] }));
        }
    }

    private static Dictionary<int, ShopItemData> ByRow(IEnumerable<ShopItemData> items)
    {
        return items.OrderBy(item => item.SortingOrder).ThenBy(item => item.Id).Select((item, row) => new { item, row }).ToDictionary(pair => pair.row, pair => pair.item);
    }

    public static bool IsBundleOver(int bundleId)
    {
        return GameSave.GetPurchaseRecord(bundleId) > 0 || (GameSave.GetBundleStart(bundleId) && !BundleController.Instance.CheckBundleEnd(bundleId));
    }

    private static Dictionary<int, T> Load<T>(string table, Func<T, int> key)
    {
        return JsonConvert.DeserializeObject<List<T>>(Resources.Load<TextAsset>("Data/" + table).text).ToDictionary(key);
    }
}
