// Stand-in for the publisher agent SDK's billing part (IAPAgent, global namespace): it sets up the
// store, lists the products the host put on sale, sells them and restores what was bought. Every
// answer comes through the caller's callback. A purchase answers unpaid (PURCHASE_FAILED) unless
// the host's own call, PayNextPurchase, lets the next one be paid. Nothing is sold until the host
// lists products.
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>The answer codes of the billing calls.</summary>
public enum IAPCode
{
    SUCCESS,
    INIT_DONE_PREV,
    NOT_INITIALIZED,
    ITEM_UNAVAILABLE,
    ITEM_ALREADY_PURCHASED,
    PURCHASE_FAILED
}

/// <summary>A product on sale, with its local price and currency code.</summary>
public class IAPProduct
{
    public string m_id;
    public double m_price;
    public string m_currency;
}

/// <summary>A purchase the store has verified.</summary>
public class IAPVerifiedProduct
{
    public string productId;
}

/// <summary>The billing agent: one store per app, reached through Instance.</summary>
public class IAPAgent
{
    private static IAPAgent instance;

    private readonly List<IAPVerifiedProduct> bought = new List<IAPVerifiedProduct>();
    private readonly List<IAPVerifiedProduct> unconfirmed = new List<IAPVerifiedProduct>();
    private bool payNext;

    public static IAPAgent Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new IAPAgent();
            }
            return instance;
        }
    }

    public bool isShopInit { get; private set; }

    public bool isShopLoaded { get; private set; }

    /// <summary>Host side: the products on sale in the store.</summary>
    public List<IAPProduct> Products { get; } = new List<IAPProduct>();

    /// <summary>Host side: the account the game named last.</summary>
    public string UserId { get; private set; }

    /// <summary>Host side: a new store, not set up, with nothing on sale or bought.</summary>
    public static void Reset()
    {
        instance = new IAPAgent();
    }

    /// <summary>Host side: the player pays for the next purchase.</summary>
    public void PayNextPurchase()
    {
        payNext = true;
    }

    public void init(Action<IAPCode, string> callback)
    {
        IAPCode code = isShopInit ? IAPCode.INIT_DONE_PREV : IAPCode.SUCCESS;
        isShopInit = true;
        callback(code, code.ToString());
    }

    public void setUserId(string id)
    {
        UserId = id;
    }

    /// <summary>
    /// The products on sale and the purchases paid but not yet confirmed. A store with nothing on
    /// sale answers ITEM_UNAVAILABLE.
    /// </summary>
    public void requestIAPProduct(Action<IAPCode, string, List<IAPProduct>, List<IAPVerifiedProduct>> callback)
    {
        IAPCode code = !isShopInit ? IAPCode.NOT_INITIALIZED : Products.Count == 0 ? IAPCode.ITEM_UNAVAILABLE : IAPCode.SUCCESS;
        isShopLoaded = code == IAPCode.SUCCESS;
        callback(code, code.ToString(), isShopLoaded ? new List<IAPProduct>(Products) : null, isShopLoaded ? new List<IAPVerifiedProduct>(unconfirmed) : null);
    }

    /// <summary>
    /// A product with a purchase not yet confirmed can't be bought again until it is confirmed.
    /// </summary>
    public void purchaseItem(string iapId, Action<IAPCode, string, IAPVerifiedProduct> callback)
    {
        IAPVerifiedProduct pending = unconfirmed.Find(p => p.productId == iapId);
        IAPCode code = !isShopLoaded ? IAPCode.NOT_INITIALIZED
            : !Products.Exists(p => p.m_id == iapId) ? IAPCode.ITEM_UNAVAILABLE
            : pending != null ? IAPCode.ITEM_ALREADY_PURCHASED
            : !payNext ? IAPCode.PURCHASE_FAILED
            : IAPCode.SUCCESS;
        if (code == IAPCode.SUCCESS)
        {
            payNext = false;
            pending = new IAPVerifiedProduct { productId = iapId };
            bought.Add(pending);
            unconfirmed.Add(pending);
        }
        callback(code, code.ToString(), pending);
    }

    public void confirmPurchase(string iapId)
    {
        unconfirmed.RemoveAll(p => p.productId == iapId);
    }

    public void confirmPurchases(string[] iapIds)
    {
        unconfirmed.RemoveAll(p => iapIds.Contains(p.productId));
    }

    /// <summary>Each product bought on this store, once.</summary>
    public void restorePurchases(Action<IAPCode, string, List<IAPVerifiedProduct>> callback)
    {
        IAPCode code = isShopInit ? IAPCode.SUCCESS : IAPCode.NOT_INITIALIZED;
        callback(code, code.ToString(), isShopInit ? bought.GroupBy(p => p.productId).Select(g => g.First()).ToList() : null);
    }
}
