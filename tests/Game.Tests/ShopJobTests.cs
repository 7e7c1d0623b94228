/*
 * Tests the store: shop tables listing effect items, bundles and real-money rows, buying from a
 * row or a popup, bundle timers and buttons, the trinity stones, and IAPController's purchase and
 * restore steps. The constructor registers the popup prefabs and spawns the controllers that every
 * test uses. It also subscribes to ActionController.OnStorePurchased, so each granted id lands in
 * bought; Dispose undoes both that subscription and the effect list swap. Store() must run before
 * any test that needs priced products, because it fills the IAP agent's products before the
 * IAPController initializes. Shop() builds the table and waits for it to fill, and Rows() then
 * reads its cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalviNor;
using CalviNor.UIAnimation;
using Facebook.Unity;
using Prinovio;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopJobTests : GameTest, IDisposable
{
    /// <summary>
    /// Reference read from DataCenter.EffectItemDic before a test runs; Dispose assigns it back
    /// after the test has started, bought or ended bundles.
    /// </summary>
    readonly Dictionary<int, ShopItemData> effects;
    readonly ActionController actions;
    readonly PopupManager popups;
    /// <summary>
    /// Ids reported by OnStorePurchased, in order; e.g. buying bundle 23 reports 21 and then 23.
    /// </summary>
    readonly List<int> bought = new List<int>();
    /// <summary>
    /// Inner TableView of the last shop built by Shop(); Rows(), scroll checks and cell lookups
    /// read it.
    /// </summary>
    TableView view;

    public ShopJobTests()
    {
        effects = DataCenter.EffectItemDic;
        IAPAgent.Reset();
        View<MessagePopup>("TutorialHints");
        // Tests find these popups by name through Popup, which casts to ProbePopup, so each prefab
        // carries that component.
        foreach (string name in new[] { "BundleNotificationPopup", "CustomizationPopup" })
            EngineHost.Prefab("Prefab/Popup/" + name, () => new GameObject(name, typeof(ScrollRectPopupAnimation), typeof(ProbePopup)));
        View<BundlePopup>("BundlePopup");
        actions = Spawn<ActionController>();
        popups = Spawn<PopupManager>();
        Spawn<MainUIController>();
        Spawn<Dispatcher>();
        // Added as a method group so the matching -= in Dispose removes the same delegate from the
        // static event.
        ActionController.OnStorePurchased += bought.Add;
    }

    public void Dispose()
    {
        ActionController.OnStorePurchased -= bought.Add;
        DataCenter.EffectItemDic = effects;
    }

    /// <summary>
    /// Adding the component while the object is inactive holds back its Awake until the caller
    /// activates it, so fields can be set first; each caller then calls SetActive(true).
    /// </summary>
    static T Off<T>() where T : Component
    {
        var go = new GameObject(typeof(T).Name, typeof(RectTransform));
        go.SetActive(false);
        var t = go.AddComponent<T>();
        Wire(go);
        return t;
    }

    static string Text(Component c, string field) => Get<TMP_Text>(c, field).text;
    static void Buy(Component cell) => Get<Button>(cell, "buyButton").onClick.Invoke();
    /// <summary>
    /// Title text, icon sprite name and price text of a shop cell, compared against literal tuples.
    /// </summary>
    static (string, string, string) Shows(Component cell) => (Get<Text>(cell, "title").text, Get<Image>(cell, "icon").sprite.name, Get<Text>(cell, "price").text);
    /// <summary>
    /// The cast throws InvalidCastException when the active popup lacks ProbePopup.
    /// </summary>
    ProbePopup Popup => (ProbePopup)popups.ActivePopup;

    IAPController Store()
    {
        // Only shop items with a ProductId get a product; prices are stored in cents, so a Price
        // of 199 becomes 1.99 USD.
        IAPAgent.Instance.Products.AddRange(DataCenter.ShopItemDic.Values.Where(i => i.ProductId != null)
            .Select(i => new IAPProduct { m_id = i.ProductId, m_price = i.Price / 100.0, m_currency = "USD" }));
        var iap = Spawn<IAPController>();
        // Runs after the products are added, so initialization sees them.
        iap.Initialize();
        return iap;
    }

    void Pay(int id)
    {
        // Queues a paid answer. Without it PurchaseStoreItem still returns true for a real-money
        // item but grants nothing, as the gem test shows for item 3.
        IAPAgent.Instance.PayNextPurchase();
        Assert.True(actions.PurchaseStoreItem(id));
    }

    /// <summary>
    /// Store notice head built by Shop(); the bundle test checks its NoticeIcon after the effect
    /// shop opens.
    /// </summary>
    NoticeHead head;

    ShopTableView Shop(ShopType type, float height)
    {
        // Clears the static notice table so notices from earlier tests don't carry into the head's
        // status.
        NoticeController.NoticeDic.Clear();
        EngineHost.Prefab("Prefab/Effect/New", () => new GameObject("New", typeof(RectTransform)));
        Spawn<NoticeController>();
        head = Off<NoticeHead>();
        EngineHost.SetField(head, "type", NoticeType.Store);
        head.gameObject.SetActive(true);
        head.SetStatus(true);
        ShopCell row = Cell<ShopCell>("Row", 40), iap = Cell<ShopCell>("Iap", 40);
        var bundle = Cell<BundleCell>("Bundle", 40);
        // The IAP cell's reuse id lets Rows() tell IAP rows from plain ShopCell rows.
        iap.customReuseId = "iap";
        var shop = Table<ShopTableView>(row, height);
        EngineHost.SetField(shop, "type", type);
        EngineHost.SetField(shop, "shopIAPCell", iap);
        EngineHost.SetField(shop, "bundleCellPrefab", bundle);
        view = shop.TableViewScript;
        shop.gameObject.SetActive(true);
        // The table fills its cells on a later frame, so rows are read only after these frames.
        EngineHost.Frame();
        EngineHost.Frame();
        return shop;
    }

    /// <summary>
    /// Each held cell becomes "b"+bundle id, "iap"+item id or "fx"+item id, joined by spaces, e.g.
    /// "b27 fx1 fx9".
    /// </summary>
    string Rows() => string.Join(" ", view.GetAllCell().Select(c => c is BundleCell b ? "b" + b.BundleId : (c.reuseIdentifier == "iap" ? "iap" : "fx") + Get<int>(c, "shopItemId")));

    [Fact]
    public void EffectShopShowsBundleRowsFirstAndFollowsTheirStartAndEnd()
    {
        Store();
        // Bundle 27 has an hour left before the shop opens, so its row is there on the first load.
        GameSave.SetBundleStart(27, DateTime.Now.AddHours(1));
        var shop = Shop(ShopType.Effect, 300);
        // Opening the effect shop cleared the store notice that Shop() had set to true.
        Assert.False(head.GetComponent<NoticeIcon>().CurrentStatus);
        Assert.Equal(new[] { 1, 9, 10, 11, 24, 25, 26 }, DataCenter.EffectItemDic.Values.Select(i => i.Id));
        Assert.Equal("b27 fx1 fx9 fx10 fx11 iap24 iap25 iap26", Rows());
        BundleController.Instance.StartBundle(23, DateTime.Now.AddHours(1));
        // Rows() sees only the cells the table holds. Eight 40-high rows fit in the 300-high view,
        // so the new b23 row pushes iap26 out.
        Assert.Equal("b23 b27 fx1 fx9 fx10 fx11 iap24 iap25", Rows());
        // Cell 1 is bundle 27's row now that b23 sits above it.
        Assert.Equal(("Boost bundle", "icon_store_27", "$1.99"), Shows(view.GetAllCell()[1]));

        // Bought from its row: the row goes, bundle 23's items never come back, and the list is at the top.
        var row = view.GetAllCell()[0];
        // A nonzero scroll lets the next check show that a purchase scrolls back to 0.
        view.scrollY = 60;
        IAPAgent.Instance.PayNextPurchase();
        Buy(row);
        // The effect list is back to its seven entries after the purchase.
        Assert.Equal((0f, "b27 fx1 fx9 fx10 fx11 iap24 iap25 iap26", 7), (view.scrollY, Rows(), DataCenter.EffectItemDic.Count));

        // Ended, once, while the shop was closed: on reopening its row is gone and its effect is back.
        shop.gameObject.SetActive(false);
        // Bundle 27's end is already past, so it should complete on the next timer check.
        GameSave.SetBundleTime(27, DateTime.Now.AddSeconds(-1));
        var ended = new List<int>();
        BundleController.Instance.BundleComplete += ended.Add;
        EngineHost.Advance(2.2f);
        shop.gameObject.SetActive(true);
        // Advancing both while closed and after reopening checks that the completion fires only
        // once.
        EngineHost.Advance(2.2f);
        BundleController.Instance.BundleComplete -= ended.Add;
        Assert.Equal(new[] { 27 }, ended);
        Assert.Equal("fx1 fx2 fx9 fx10 fx11 iap24 iap25 iap26", Rows());
        // Unity's == reports a destroyed object as null, so the bought row's cell has been
        // destroyed.
        Assert.True(row == null);
    }

    [Fact]
    public void ShopRowsShowTheirItemAndBuyIt()
    {
        Store();
        Shop(ShopType.Effect, 300);
        var rows = view.GetAllCell();
        Assert.Equal(("Double gold", "icon_store_1", "50"), Shows(rows[0]));
        // 549 gems covers item 1 (50) but leaves 499.
        GameSave.PremiumCurrency = 549;
        Buy(rows[0]);
        Buy(rows[1]);
        // Only item 1 is granted: 549 − 50 = 499. Item 9 is refused with 499 gems left, and item
        // 24 needs a queued payment.
        Buy(rows[4]);
        Assert.Equal((499L, 1, 0, 0), (GameSave.PremiumCurrency, GameSave.GetPurchaseRecord(1), GameSave.GetPurchaseRecord(9), GameSave.GetPurchaseRecord(24)));
    }

    [Fact]
    public void RealMoneyShopHasARowPerItemAndNoBundles()
    {
        // A started bundle still gets no row in the IAP shop.
        GameSave.SetBundleStart(27, DateTime.Now.AddHours(1));
        Shop(ShopType.IAP, 1000);
        Assert.Equal(new[] { 3, 4, 24, 25, 26 }, DataCenter.IAPDic.Values.Select(i => i.Id));
        Assert.Equal("fx3 fx4 iap24 iap25 iap26", Rows());
    }

    [Fact]
    public void BundleButtonCountsDownToTheEventEndAndShowsItsPopup()
    {
        // The "s" format writes a sortable local date-time, here 1.5 days ahead, which the button
        // counts down to.
        GameSave.EasterEventEndDate = DateTime.Now.AddDays(1.5).ToString("s");
        var button = Off<BundleButton>();
        var timer = Get<CountDownTMPro>(button, "timerText");
        string Label() => timer.GetComponent<TextMeshProUGUI>().text;
        button.gameObject.SetActive(true);
        EngineHost.Frame();
        Assert.Equal("1d", Label());

        // An empty date is ignored and the label keeps its earlier value.
        PluginWrapper.Instance.ReceiveEventDate("");
        Assert.Equal("1d", Label());
        PluginWrapper.Instance.ReceiveEventDate(DateTime.Now.AddDays(1.5).ToString("s"));
        // About 1 day 12 hours remain; the hour may read 11 or 12 depending on elapsed time and
        // rounding.
        Assert.Matches(@"^1d 1[12]:\d\d:\d\d$", Label());
        PluginWrapper.Instance.ReceiveEventDate(DateTime.Now.AddDays(-1).ToString("s"));
        EngineHost.Frame();
        // A past date shows zero but leaves the button active.
        Assert.Equal(("0d 00:00:00", true), (Label(), button.gameObject.activeSelf));

        button.OpenBundlePopup();
        Assert.StartsWith("BundleNotificationPopup", Popup.name);

        // An end date that can't be parsed makes a new button deactivate itself once it is
        // enabled.
        GameSave.EasterEventEndDate = "soon";
        var late = Off<BundleButton>();
        late.gameObject.SetActive(true);
        EngineHost.Frame();
        Assert.False(late.gameObject.activeSelf);
    }

    [Fact]
    public void FloatingButtonShowsItsBundleUntilBoughtOrOverAndOpensItsPopup()
    {
        Store();
        BundleFloatingButton Button(int id)
        {
            var b = Off<BundleFloatingButton>();
            b.gameObject.SetActive(true);
            b.Initiate(id);
            return b;
        }
        // Two hours ahead; the regex allows 01h or 02h to absorb elapsed time.
        GameSave.SetBundleTime(27, DateTime.Now.AddHours(2));
        var button = Button(27);
        Assert.Equal("icon_floating_27", Get<Image>(button, "icon").sprite.name);
        Assert.Matches(@"^0[12]h \d\dm \d\ds$", Get<CountDownTMPro>(button, "timer").GetComponent<TextMeshProUGUI>().text);

        button.OnButtonClicked();
        // Clicking records the floating button as the popup's source.
        Assert.Equal(PluginWrapper.BundlePopupShowType.FloatingButton, PluginWrapper.Instance.bundleOpenedFrom);
        var row = Get<ShopCell>(popups.ActivePopup, "bundleCell");
        Assert.Equal(("Boost bundle", "icon_store_27", "$1.99"), Shows(row));

        IAPAgent.Instance.PayNextPurchase();
        Buy(row);
        // Buying the bundle hides this button, and a new button for the bought bundle hides itself
        // too.
        Assert.False(button.gameObject.activeSelf);
        Assert.False(Button(27).gameObject.activeSelf);

        // Bundle 23's end is past. Its button shows the store icon instead of the floating one and
        // hides itself.
        GameSave.SetBundleTime(23, DateTime.Now.AddSeconds(-1));
        var over = Button(23);
        Assert.Equal("icon_store_23", Get<Image>(over, "icon").sprite.name);
        Assert.False(over.gameObject.activeSelf);
    }

    [Fact]
    public void MultiplierInfoShowsEachStoreMultiplierAndAnimates()
    {
        GameSave.StoreDPSPermanentMultiplier = 3;
        GameSave.StoreGoldPermanentMultiplier = 2;
        GameSave.StoreRelicsPermanentMultiplier = 1.5f;
        var info = Off<StoreMultiplierInfo>();
        info.gameObject.SetActive(true);
        Image icon = Get<Image>(info, "icon"), frame = Get<Image>(info, "frame");
        var value = Get<TextMeshProUGUI>(info, "valueText");
        var bar = Get<RectTransform>(info, "bar");
        var animator = Get<Animator>(info, "animator");
        // Indexed by (int)type, so the enum order DPS, Gold, Relics with values 0, 1, 2 must
        // match. Multipliers show as percents (3 gives 300%, 1.5 gives 150%), and relics are
        // labelled Runes.
        var expect = new[] { ("icon_store_11", "300% DPS"), ("icon_store_10", "200% Gold"), ("icon_store_12", "150% Runes") };
        foreach (StoreMultiplierInfo.StoreMultiplierType type in Enum.GetValues(typeof(StoreMultiplierInfo.StoreMultiplierType)))
        {
            // A nonzero bar size and the open/play calls let each Reset show that it zeroes the
            // bar and disables the text and animator.
            bar.sizeDelta = new Vector2(50, 50);
            info.OnBarOpened();
            info.PlayAnimator();
            info.Reset(type);
            Assert.Equal(expect[(int)type], (icon.sprite.name, value.text));
            Assert.Equal((false, false, Vector2.zero), (value.enabled, animator.enabled, bar.sizeDelta));
        }
        info.OnBarOpened();
        info.PlayAnimator();
        Assert.True(value.enabled && animator.enabled);

        info.SetEffectActive(true);
        // The effect turns the tail on and the icon and frame off; turning it off reverses all
        // three.
        Assert.Equal((true, false, false), (Get<GameObject>(info, "tail").activeSelf, icon.enabled, frame.enabled));
        info.SetEffectActive(false);
        Assert.Equal((false, true, true), (Get<GameObject>(info, "tail").activeSelf, icon.enabled, frame.enabled));

        var fade = Get<UITweenPopupAnimation>(info, "transitionAnimation");
        info.FadeOut();
        // After half a second of fade-out the transition object is inactive; fade-in brings its
        // alpha to 1.
        EngineHost.Advance(0.5f);
        Assert.False(fade.gameObject.activeSelf);
        info.FadeIn();
        EngineHost.Advance(0.5f);
        Assert.Equal(1f, fade.GetComponent<CanvasGroup>().alpha);
    }

    /// <summary>
    /// Builds a controller whose root Image is the frame, with the Animator and glow prefab it uses
    /// and its three icons placed at Vector3.one, then activates it and runs a frame.
    /// </summary>
    TrinityController Trinity()
    {
        var t = Off<TrinityController>();
        t.gameObject.AddComponent<Image>();
        Get<TextMeshProUGUI>(t, "indicatorText").gameObject.AddComponent<Animator>();
        EngineHost.SetField(t, "glowPrefab", EngineHost.Prefab(null, () => new GameObject("Glow")));
        foreach (string icon in new[] { "gold", "dps", "runes" }) Get<Image>(t, icon).transform.position = Vector3.one;
        t.gameObject.SetActive(true);
        EngineHost.Frame();
        return t;
    }

    /// <summary>
    /// Counts glow objects under the controller, inactive ones included.
    /// </summary>
    static int Glows(TrinityController t) => t.GetComponentsInChildren<Transform>(true).Count(x => x.name.StartsWith("Glow"));
    /// <summary>
    /// Counts log lines that name the effect sound.
    /// </summary>
    static int Sounds() => EngineHost.Logs.Count(l => l.Contains("Customization_Effect_01"));

    [Fact]
    public void TrinityStonesLightTheirIconsAndTripleTheIncomeAtThree()
    {
        Store();
        GameSave.PremiumCurrency = 5000;
        var t = Trinity();
        Image frame = t.GetComponent<Image>(), gold = Get<Image>(t, "gold"), dps = Get<Image>(t, "dps"), runes = Get<Image>(t, "runes");
        // Item 1 is not a stone: no frame, no indicator text, no unlock.
        actions.PurchaseStoreItem(1);
        Assert.Equal((false, "", 0), (frame.enabled, Text(t, "indicatorText"), t.UnlockCount));

        actions.PurchaseStoreItem(9);
        // The first stone lights only gold and shows 200% with a hint popup; glow, sound and frame
        // wait.
        Assert.Equal((true, false, "200%"), (gold.enabled, dps.enabled, Text(t, "indicatorText")));
        var hint = popups.ActivePopup;
        Assert.Equal(("Trinity stone", "icon_tutorial_trinitystone"), (Get<Text>(hint, "title").text, Get<Image>(hint, "image").sprite.name));
        Assert.Equal((0, 0, false), (Glows(t), Sounds(), frame.enabled));
        // The frame turns on after half a second, but glow and sound only follow after the hint is
        // confirmed and 0.6 more seconds pass.
        EngineHost.Advance(0.5f);
        Assert.True(frame.enabled);
        Get<Button>(hint, "confirmButton").onClick.Invoke();
        EngineHost.Advance(0.6f);
        Assert.Equal((1, 1), (Glows(t), Sounds()));
        // The gold package is the same stone.
        Pay(25);
        Assert.Equal(1, t.UnlockCount);

        actions.PurchaseStoreItem(10);
        Assert.Equal((true, "200%", 2, 2), (dps.enabled, Text(t, "indicatorText"), Glows(t), Sounds()));
        actions.PurchaseStoreItem(11);
        // With all three stones the indicator reads 300% and every store multiplier is 3.
        Assert.Equal((true, "300%", 3f, 3f, 3f), (runes.enabled, Text(t, "indicatorText"), GameSave.StoreDPSPermanentMultiplier, GameSave.StoreGoldPermanentMultiplier, GameSave.StoreRelicsPermanentMultiplier));
        Assert.True(GameSave.TrinityComplete);
        Assert.Equal(1, GameAnalyticsManager.Instance.DesignEvents.Count(e => e.Key == "Game:TrinityComplete"));

        // Owned stones light on start without replaying anything; the analytics event was sent already.
        int popupsShown = popups.GetComponentsInChildren<ProbePopup>(true).Length;
        Assert.Same(t, t.Instance);
        // A second controller made while one exists is destroyed, so Unity's == reports null.
        Assert.True(Trinity() == null);
        UnityEngine.Object.Destroy(t.gameObject);
        EngineHost.Frame();
        var again = Trinity();
        Assert.Equal((true, true, true, true, "300%"), (again.GetComponent<Image>().enabled, Get<Image>(again, "gold").enabled, Get<Image>(again, "dps").enabled, Get<Image>(again, "runes").enabled, Text(again, "indicatorText")));
        // The rebuilt controller lights everything from saved state. It makes no glows, leaves the
        // sound count at 3 and opens no new popup.
        Assert.Equal((0, 3, popupsShown), (Glows(again), Sounds(), popups.GetComponentsInChildren<ProbePopup>(true).Length));
        Assert.Equal(1, GameAnalyticsManager.Instance.DesignEvents.Count(e => e.Key == "Game:TrinityComplete"));
    }

    [Fact]
    public void InAppPurchasesGoThroughTheStoreAndRecoverEachStage()
    {
        var iap = Spawn<IAPController>();
        var answers = new List<(int, string)>();
        int Inits() => EngineHost.Logs.Count(l => l.StartsWith("IAP Init End"));
        // Without products, CheckInitialized marks the shop initialized but not loaded, with empty
        // product lists.
        EngineHost.Send(iap.gameObject, "CheckInitialized");
        Assert.Equal((true, false, 0, 0), (iap.IsShopInit, iap.IsShopLoaded, iap.IAPProductList.Count, iap.IAPVerifiedProductList.Count));

        IAPAgent.Instance.Products.Add(new IAPProduct { m_id = "gem_3", m_price = 0.99, m_currency = "EUR" });
        EngineHost.Send(iap.gameObject, "CheckInitialized");
        EngineHost.Frame();
        // With one product it initializes once, logs one init end and records the product's local
        // price and currency.
        Assert.Equal((true, 1, 1), (iap.IsInitialized, Inits(), iap.IAPProductList.Count));
        Assert.Equal((0.99, "EUR"), (DataCenter.ProductLocalPriceValueList["gem_3"], DataCenter.ProductLocalPriceCurrencyList["gem_3"]));
        iap.Initialize();
        // A second Initialize after success doesn't run initialization again.
        Assert.Equal(1, Inits());

        // p is null on a failed purchase, so the null-conditional keeps a null product id.
        IAPController.IAPPurchaseCallback = (n, s, p) => answers.Add((n, p?.productId));
        iap.Purchase("gem_3");
        IAPAgent.Instance.PayNextPurchase();
        iap.Purchase("gem_3");
        iap.Purchase("gem_3");
        iap.ConfirmPurchase("gem_3");
        IAPAgent.Instance.PayNextPurchase();
        iap.Purchase("gem_3");
        iap.ConfirmPurchases(new[] { "gem_3" });
        iap.Purchase("gem_3");
        // Five answers: unpaid fails, paid succeeds, an unconfirmed repeat is already purchased,
        // the paid purchase after confirming succeeds, and unpaid after confirming fails again.
        Assert.Equal(new[] { ((int)IAPCode.PURCHASE_FAILED, null), (0, "gem_3"), ((int)IAPCode.ITEM_ALREADY_PURCHASED, "gem_3"), (0, "gem_3"), ((int)IAPCode.PURCHASE_FAILED, null) }, answers);

        iap.SetAccountId("player-1");
        iap.RestorePurchases();
        Assert.Equal(("player-1", "gem_3"), (IAPAgent.Instance.UserId, iap.IAPRestoreProductList.Keys.Single()));
        // Restoring lists gem_3 under the account id but leaves item 3's purchase record at 0.
        Assert.Equal(0, GameSave.GetPurchaseRecord(3));
    }

    [Fact]
    public void CustomizationCellQueuesItsPopup()
    {
        Off<CustomizationCell>().OnClick();
        Assert.StartsWith("CustomizationPopup", Popup.name);
    }

    [Fact]
    public void GemItemsNeedTheGemsAndRealMoneyItemsAPaidAnswer()
    {
        Store();
        GameSave.PremiumCurrency = 549;
        Assert.True(actions.PurchaseStoreItem(1));
        Assert.True(actions.PurchaseStoreItem(1));
        Assert.False(actions.PurchaseStoreItem(10));
        // Item 1 twice costs 100: 549 − 100 = 449. Item 10 is refused at 449 gems.
        Assert.Equal((449L, 2), (GameSave.PremiumCurrency, GameSave.GetPurchaseRecord(1)));
        GameSave.PremiumCurrency = 1000;
        Assert.True(actions.PurchaseStoreItem(10));
        // Item 10 costs 500 (1000 to 500), and a second buy is refused even with 500 left.
        Assert.False(actions.PurchaseStoreItem(10));
        Assert.Equal(500L, GameSave.PremiumCurrency);

        Assert.True(actions.PurchaseStoreItem(3));
        Assert.Equal((500L, 0), (GameSave.PremiumCurrency, GameSave.GetPurchaseRecord(3)));
        Pay(3);
        Pay(3);
        Pay(23);
        // Two paid item-3 purchases add 200 gems (500 to 700) and record 2; bundle 23 changes hero
        // 21's level to -2.
        Assert.Equal((700L, 2, -2), (GameSave.PremiumCurrency, GameSave.GetPurchaseRecord(3), DataCenter.Instance.HeroDic[21].Level));
        Assert.Equal(new[] { 1, 1, 10, 3, 3, 21, 23 }, bought);
    }

    [Fact]
    public void RestoreGrantsOnlyMissingItemsThatAreNotConsumable()
    {
        FB.Reset();
        FB.Init();
        PluginWrapper.Instance.IsValidAge = true;
        Spawn<HemanFBAppEventHandler>();
        var iap = Store();
        Pay(23);
        Pay(3);
        // Record 23 is cleared so the restore finds it missing, while item 3 keeps its record.
        GameSave.SetPurchaseRecord(23, 0);
        GameSave.PremiumCurrency = 0;
        bought.Clear();
        iap.RestorePurchases();
        iap.RestorePurchases();
        // Two restores grant bundle 23 once, reported as 21 then 23. Item 3 is not regranted, and
        // gems stay 0.
        Assert.Equal(new[] { 21, 23 }, bought);
        Assert.Equal((1, 0L), (GameSave.GetPurchaseRecord(23), GameSave.PremiumCurrency));
        // One purchase logged for each payment, at the paid item's price; none for the restore.
        Assert.Equal(new[] { "LogPurchase 9.99 USD", "LogPurchase 0.99 USD" }, FB.Calls.Select(c => c.ToString()));
    }
}
