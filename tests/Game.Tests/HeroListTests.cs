using System;
using System.Globalization;
using System.Linq;
using CalviNor;
using Prinovio;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HeroListTests : GameTest
{
    readonly ActionController actions;
    readonly PopupManager popups;
    TableView view;
    readonly System.Collections.Generic.List<string> events = new System.Collections.Generic.List<string>();

    public HeroListTests()
    {
        foreach (string effect in new[] { "GlowFrame", "HeroPurchased", "HeroUpgrade", "New" })
            EngineHost.Prefab("Prefab/Effect/" + effect, () => new GameObject(effect, typeof(RectTransform)));
        View<HeroPopup>("HeroDetailPopup");
        actions = Spawn<ActionController>();
        Spawn<MainUIController>();
        popups = Spawn<PopupManager>();
        ActionController.OnHeroPurchased += id => events.Add("purchased " + id);
        ActionController.OnHeroUpgraded += (id, n) => events.Add("upgraded " + id + " " + n);
        ActionController.OnHeroDead += id => events.Add("dead " + id);
        ActionController.OnHeroRevived += id => events.Add("revived " + id);
    }

    static GameObject[] Children(GameObject parent, int count) =>
        Enumerable.Range(0, count).Select(i => { var c = new GameObject("C" + i, typeof(Image)); c.transform.SetParent(parent.transform); return c; }).ToArray();

    GameObject List()
    {
        var heroCell = EngineHost.Prefab(null, () =>
        {
            var go = Wire(new GameObject("Hero", typeof(RectTransform), typeof(HeroCell)));
            var cell = go.GetComponent<HeroCell>();
            var skills = Get<SkillSetter>(cell, "skillSetter");
            EngineHost.SetField(skills, "skillBoxes", Children(skills.gameObject, 4).Select(c => c.GetComponent<Image>()).ToArray());
            EngineHost.SetField(Get<HeroUpgradeButton>(cell, "levelupButton"), "multipleButtons", Children(go, 2));
            EngineHost.AddPersistentListener(Get<HeroUpgradeButton>(cell, "levelupButton").MainButton.onClick, cell.OnFirstClick);
            EngineHost.SetField(cell, "dieBlock", Children(go, 1));
            EngineHost.SetField(cell, "lockObjects", Children(go, 1));
            return go;
        }).GetComponent<HeroCell>();
        var shopCell = Cell<ShopCell>("Shop");
        var table = Table<HeroesTableView>(heroCell, 3000);
        EngineHost.SetField(table, "shopCell", shopCell);
        GameObject list = table.gameObject;
        view = table.TableViewScript;
        list.SetActive(true);
        EngineHost.Frame();
        EngineHost.Frame();
        return list;
    }

    HeroCell Row(int heroId) => view.GetAllCell().OfType<HeroCell>().Single(c => c.RowNumber - HeroesTableView.CustomCellCount == heroId);
    static string Text(HeroCell cell, string field) => Get<TMP_Text>(cell, field).text;
    static string Label(HeroCell cell, string field) => Get<Text>(cell, field).text;
    static Sprite Button(HeroCell cell) => Get<Image>(Get<ImageSetter>(cell, "levelupButtonImage"), "image").sprite;

    void Coins(double coins)
    {
        GameSave.MainCurrency = coins;
        actions.ForceUpdate();
    }

    [Fact]
    public void EachHeroHasARowWithItsNameLevelDpsSkillsAndPrice()
    {
        List();
        Assert.Equal(22, view.GetAllCell().Count);
        HeroCell heman = Row(0), next = Row(1), far = Row(2), premium = Row(21);
        Assert.Equal(("Hero 0", "1", "1"), (Label(heman, "name"), Label(heman, "level"), Label(heman, "description")));
        Assert.Equal("icon_hero_0", Get<Image>(heman, "icon").sprite.name);
        Assert.Equal("frame_hero_0", Get<Image>(heman, "frame").sprite.name);
        Assert.All(Get<Image[]>(Get<SkillSetter>(heman, "skillSetter"), "skillBoxes"), box => Assert.Equal("s_skillicon_lock", box.sprite.name));

        Assert.Equal("icon_hero_lock_1", Get<Image>(next, "icon").sprite.name);
        Assert.False(Get<GameObject>(next, "levelSet").activeSelf);
        Assert.Equal(("<sprite=0> 100", "Hire: +10 DPS"), (Text(next, "price"), Text(next, "buttonDescription")));
        Assert.True(Get<GameObject[]>(next, "lockObjects")[0].activeSelf);
        Assert.Equal(("???", "Hire: +??? DPS"), (Text(far, "price"), Text(far, "buttonDescription")));

        // Premium heroes are not bought here, and have no skills.
        Assert.False(Get<HeroUpgradeButton>(premium, "levelupButton").MainButton.interactable);
        Assert.Equal("MAX", Text(premium, "buttonDescription"));
        Assert.False(Get<SkillSetter>(premium, "skillSetter").gameObject.activeSelf);
        premium.OnFirstClick();
        Assert.Equal(-1, DataCenter.Instance.HeroDic[21].Level);

        // A row reused from the premium row clicks again.
        ((RectTransform)view.transform).sizeDelta = new Vector2(100, 500);
        view.scrollY = 3000;
        view.scrollY = 0;
        Button main = Get<HeroUpgradeButton>(Row(0), "levelupButton").MainButton;
        Assert.True(main.interactable);
        Coins(100);
        main.onClick.Invoke();
        Assert.Equal(2, DataCenter.Instance.Heman.Level);
    }

    [Fact]
    public void CoinsBuyAHeroThenLevelsByOneTenOrAsManyAsAffordable()
    {
        GameSave.SetHeroLevel(0, 11);
        GameSave.SetHeroSkills(0, new System.Collections.Generic.List<int> { 1 });
        List();
        HeroCell hero = Row(1);
        hero.OnFirstClick();
        Assert.Equal(0, DataCenter.Instance.HeroDic[1].Level);
        Assert.Empty(events);

        Coins(100);
        hero.OnFirstClick();
        Assert.Equal((1, 0d, 1), (DataCenter.Instance.HeroDic[1].Level, GameSave.MainCurrency, GameSave.HighestHero));
        Assert.Equal(new[] { "purchased 1" }, events);
        Assert.Equal("1", Label(hero, "level"));
        Assert.Single(MainUIController.Instance.GetComponentsInChildren<Transform>(false), t => t.name.StartsWith("HeroPurchased"));

        HeroCell heman = Row(0);
        heman.OnSecondClick();
        heman.OnThirdClick();
        Assert.Equal(11, DataCenter.Instance.Heman.Level);

        Coins(DataCenter.Instance.Heman.GetUpgradePrice(12) + 0.001);
        heman.OnSecondClick();
        Assert.Equal(21, DataCenter.Instance.Heman.Level);
        heman.OnThirdClick();
        Assert.Equal(23, DataCenter.Instance.Heman.Level);
        Assert.Equal(new[] { "upgraded 0 10", "upgraded 0 2" }, events.Skip(1));
        Assert.Equal(0, GameSave.MainCurrency, 2);
    }

    [Fact]
    public void TheLevelUnlocksTheNextPassiveSkillAndTheCapAnEvolve()
    {
        GameSave.SetHeroLevel(0, 10);
        List();
        HeroCell heman = Row(0);
        Coins(DataCenter.Instance.Heman.BaseUpgradePrice * GameSetting.SkillCostMultiplier);
        Assert.Equal(("Unlock skill", "btn_hero_unlock_skill"), (Text(heman, "buttonDescription"), Button(heman).name));
        heman.OnFirstClick();
        Assert.Equal(new[] { 1 }, DataCenter.Instance.Heman.OwnedSkill);
        var box = Get<Image[]>(Get<SkillSetter>(heman, "skillSetter"), "skillBoxes")[0];
        Assert.Equal("icon_skill_1", box.sprite.name);
        Assert.Equal(new Color32(255, 200, 0, 255), (Color32)box.color);
        Assert.Equal("+1 DPS", Text(heman, "buttonDescription"));

        GameSave.SetHeroLevel(0, 100);
        GameSave.SetHeroSkills(0, new System.Collections.Generic.List<int> { 1, 2, 3, 4 });
        Coins(DataCenter.Instance.Heman.EvolveCost);
        Assert.Equal("Evolve", Text(heman, "buttonDescription"));
        Assert.Equal(0, Get<HeroUpgradeButton>(heman, "levelupButton").UpdateActiveButton());
        heman.OnFirstClick();
        Assert.Equal((1, 200), (GameSave.GetHeroEvolveCount(0), DataCenter.Instance.Heman.MaxLevel));
        Assert.Equal("frame_hero_1", Get<Image>(heman, "frame").sprite.name);

        Coins(1e12);
        heman.OnThirdClick();
        Assert.Equal(200, DataCenter.Instance.Heman.Level);
    }

    [Fact]
    public void ADeadHeroCountsDownAndGemsBringItBack()
    {
        GameSave.SetHeroLevel(1, 5);
        GameSave.SetHeroLevel(20, 5);
        GameObject list = List();
        HeroCell hero = Row(1);
        Assert.True(actions.KillHero(1));
        Assert.Equal(("<sprite=1> 5", "Revive", "btn_die"), (Text(hero, "price"), Text(hero, "buttonDescription"), Button(hero).name));
        Assert.True(Get<GameObject[]>(hero, "dieBlock")[0].activeSelf);
        EngineHost.Advance(1.5f);
        Assert.Equal("Back in <color=#1A89FFFF>0:59</color>", Text(hero, "countDownText"));

        hero.OnFirstClick();
        Assert.False(DataCenter.Instance.HeroDic[1].IsAlive);
        GameSave.PremiumCurrency = 7;
        hero.OnFirstClick();
        Assert.Equal((true, 2L), (DataCenter.Instance.HeroDic[1].IsAlive, GameSave.PremiumCurrency));
        Assert.False(Get<GameObject[]>(hero, "dieBlock")[0].activeSelf);

        actions.KillHero(1);
        EngineHost.Advance(GameSetting.HeroDeadTime + 0.5f, 0.25f);
        Assert.True(DataCenter.Instance.HeroDic[1].IsAlive);
        Assert.Equal(new[] { "dead 1", "revived 1", "dead 1", "revived 1" }, events);

        // Each row counts down its own hero, once, however often the list reopens.
        actions.KillHero(20);
        EngineHost.Advance(5f);
        actions.KillHero(1);
        for (int i = 0; i < 3; i++)
        {
            list.SetActive(false);
            list.SetActive(true);
        }
        EngineHost.Advance(1.5f);
        Assert.Contains(">0:59<", Text(Row(1), "countDownText"));
        Assert.Contains(">0:54<", Text(Row(20), "countDownText"));
        Assert.All(new[] { 1, 20 }, id => Assert.Equal(2, Get<Action<float, float>>(DataCenter.Instance.HeroDic[id].HeroAnimation.DeadTimer, "OnCounting").GetInvocationList().Length));
    }

    [Fact]
    public void ThePremiumRowShowsWhileItsBundleRunsAndTheHeroIsUnbought()
    {
        PlayerPrefs.SetInt("BundleStart23", 1);
        PlayerPrefs.SetString("BundleTime23", DateTime.Now.AddDays(1).ToString(CultureInfo.InvariantCulture));
        GameObject list = List();
        Assert.Equal(23, view.GetAllCell().Count);
        var shop = (ShopCell)view.GetAllCell()[0];
        Assert.Equal(("Premium hero", "$4.99"), (Get<Text>(shop, "title").text, Get<Text>(shop, "price").text));
        Assert.Equal("Hero 0", Label(Row(0), "name"));

        IAPAgent.Reset();
        IAPAgent.Instance.Products.Add(new IAPProduct { m_id = "hero_21" });
        Spawn<Dispatcher>();
        Spawn<IAPController>().Initialize();
        IAPAgent.Instance.PayNextPurchase();
        Get<Button>(shop, "buyButton").onClick.Invoke();
        list.SetActive(false);
        list.SetActive(true);
        EngineHost.Frame();
        Assert.Equal(0, HeroesTableView.CustomCellCount);
        Assert.Equal(22, view.GetAllCell().Count);
        Assert.False(Get<GameObject[]>(Row(21), "lockObjects")[0].activeSelf);
        Assert.Equal("icon_hero_21", Get<Image>(Row(21), "icon").sprite.name);
    }

    [Fact]
    public void DetailOpensQueuedExceptJustAfterAnUpgrade()
    {
        List();
        HeroCell heman = Row(0);
        heman.ShowHeroDetail();
        var popup = (HeroPopup)popups.ActivePopup;
        string Label(string field) => Get<Text>(popup, field).text;
        Assert.Equal(("Heroes", "Hero 0", "Lv. <#1A89FF>1</color>", "DPS. <#E53127>1</color>", 0), (popup.Title.text, Label("heroName"), Label("level"), Label("dps"), popup.Id));
        Assert.Equal(Color.white, Get<Image>(popup, "icon").color);
        Assert.Equal(0, HeroPassiveSkillTableView.SelectedHeroId);
        popup.Close();
        EngineHost.Advance(0.5f);

        Coins(100);
        heman.OnFirstClick();
        heman.ShowHeroDetail();
        Assert.Null(popups.ActivePopup);
        heman.ShowHeroDetail();
        Assert.NotNull(popups.ActivePopup);
        popups.ActivePopup.Close();
        EngineHost.Advance(0.5f);

        heman.OnFirstClick();
        EngineHost.Advance(1.3f);
        heman.ShowHeroDetail();
        Assert.NotNull(popups.ActivePopup);
    }

    [Fact]
    public void ThePassiveSkillTableHasElevenRowsForTheOwnHeroAndEightForOthers()
    {
        var table = Off<HeroPassiveSkillTableView>();
        HeroPassiveSkillTableView.SelectedHeroId = 0;
        Assert.Equal(11, table.GetNumberOfRowsForTableView(null));
        HeroPassiveSkillTableView.SelectedHeroId = 3;
        Assert.Equal(8, table.GetNumberOfRowsForTableView(null));

        // Row i shows the hero's i-th skill, locked until the hero owns it.
        GameSave.SetHeroSkills(3, new System.Collections.Generic.List<int> { 4 });
        var page = Table<HeroPassiveSkillTableView>(Cell<PassiveSkillCell>("Skill", 40), 80);
        page.gameObject.SetActive(true);
        EngineHost.Frame();
        var rows = page.TableViewScript.GetAllCell();
        Assert.Equal(("popup_skill_4", "Boss Hunter", "+10% boss gold", false), (Get<Image>(rows[0], "icon").sprite.name, Get<Text>(rows[0], "skillName").text, Get<Text>(rows[0], "description").text, Get<GameObject>(rows[0], "lockObject").activeSelf));
        Assert.Equal(("Treasure Nose", true), (Get<Text>(rows[1], "skillName").text, Get<GameObject>(rows[1], "lockObject").activeSelf));
    }
}

public class GameRuleTests : GameTest
{
    [Fact]
    public void LevelsCostMoreEachAndTheCoinsAndCapLimitHowManyCanBeBought()
    {
        Hero hero = DataCenter.Instance.HeroDic[1];
        Assert.Equal(100, hero.BaseUpgradePrice);
        GameSave.SetHeroLevel(1, 2);
        Assert.Equal(100 * 1.07 * 1.07, hero.BaseUpgradePrice, 9);
        Assert.Equal(hero.BaseUpgradePrice * (1 + 1.07 + 1.07 * 1.07), hero.GetUpgradePrice(3), 9);

        GameSave.MainCurrency = hero.GetUpgradePrice(3) + 1;
        Assert.Equal(3, DataCenter.Instance.CheckHeroUpgradableLevel(1));
        GameSave.SetHeroLevel(1, 99);
        GameSave.MainCurrency = 1e30;
        Assert.Equal(1, DataCenter.Instance.CheckHeroUpgradableLevel(1));
        Assert.True(DataCenter.Instance.CheckEnoughCurrency(Currency.Coin, 5));
        Assert.False(DataCenter.Instance.CheckEnoughCurrency(Currency.Gem, 5));
    }

    [Fact]
    public void ActionsThatArentAllowedOrPaidForChangeNothing()
    {
        var actions = new GameObject("A").AddComponent<ActionController>();
        int raised = 0;
        Action<double> coins = n => raised++;
        ActionController.OnMainCurrencyIncreased += coins;
        GameSave.MainCurrency = 1e30;
        GameSave.SetHeroLevel(1, 100);
        GameSave.SetHeroLevel(2, 5);

        Assert.False(actions.UpgradeHero(1, 1));      // at the level cap
        Assert.False(actions.UpgradeHero(2, 0));
        Assert.False(actions.UpgradeHero(21, 1));     // premium
        Assert.False(actions.EvolveHero(2));          // below the cap
        Assert.False(actions.PurchasePassiveSkill(2, DataCenter.HeroDataDic[2].Skills[0], 0));   // level 10 not reached
        Assert.False(actions.PurchasePassiveSkill(1, DataCenter.HeroDataDic[1].Skills[1], 1));   // the first slot comes first
        Assert.False(actions.ReviveHero(2, 0));       // alive
        Assert.False(actions.KillHero(3));            // not bought
        Assert.False(actions.CollectAchievementReward(0));
        actions.KillHero(2);
        Assert.False(actions.UpgradeHero(2, 1));      // dead
        Assert.False(actions.ReviveHero(2, 0));       // no gems

        GameSave.MainCurrency = 0;
        GameSave.SetHeroLevel(1, 10);
        Assert.False(actions.PurchasePassiveSkill(1, DataCenter.HeroDataDic[1].Skills[0], 0));
        Assert.False(actions.UpgradeHero(3, 1));
        Assert.Equal((0, 10, 5, 0), (raised, GameSave.GetHeroLevel(1), GameSave.GetHeroLevel(2), GameSave.GetHeroSkills(1).Count));
        ActionController.OnMainCurrencyIncreased -= coins;
    }

    [Fact]
    public void NumbersShowInUnitsAndTimesInMinutesOrHours()
    {
        Assert.Equal(new[] { "999", "12.3", "1.23K", "999.99K", "1M", "1aa", "1ab" },
            new[] { 999.9.ToDecimalDisplay(), 12.34.ToDecimalDisplay(1), 1234.0.ToDecimalDisplay(), 999999.0.ToDecimalDisplay(), 1e6.ToDecimalDisplay(), 1e15.ToDecimalDisplay(), 1e18.ToDecimalDisplay() });
        Assert.Equal(("0:59", "1:01:01", "25%"), (59.ToTimeFormat(), 3661.ToTimeFormat(), 0.25f.ToPercentage()));
    }
}
