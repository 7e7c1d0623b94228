/*
 * Wraps IAPAgent purchases behind a singleton that persists across scenes. Initialize starts the
 * agent, and a successful init requests the product list. The reply fills the product and
 * verified-product dictionaries keyed by id, then queues a product-details request on Dispatcher.
 * Each purchase result reaches the static IAPPurchaseCallback, and a restore fills
 * IAPRestoreProductList before PluginWrapper is told whether it succeeded.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class IAPController : MonoBehaviour {

    /// <summary>
    /// A single static delegate receives every purchase result; OnPurchase invokes it with no null
    /// check, so it must be assigned before any purchase finishes.
    /// </summary>
    public delegate void IAPCallback(int code, string content, IAPVerifiedProduct product);
    public static IAPCallback IAPPurchaseCallback;
    
    /// <summary>
    /// Keyed by IAPProduct.m_id; replaced, not merged, on each product-list reply, and left empty
    /// after a failed one.
    /// </summary>
    public Dictionary<string, IAPProduct> IAPProductList;
    public Dictionary<string, IAPVerifiedProduct> IAPVerifiedProductList;
    /// <summary>
    /// Set only by OnRestore, so it stays null until the first restore result.
    /// </summary>
    public Dictionary<string, IAPVerifiedProduct> IAPRestoreProductList;

    private static IAPController instance;

    /// <summary>
    /// True only when the agent reports both the init and the product load as done.
    /// </summary>
    public bool IsInitialized
    {
        get
        {
            return IsShopInit && IsShopLoaded;
        }
    }

    public bool IsShopInit
    {
        get
        {
            return IAPAgent.Instance.isShopInit;
        }
    }

    public bool IsShopLoaded
    {
        get
        {
            return IAPAgent.Instance.isShopLoaded;
        }
    }

    public static IAPController Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Keeps the first instance across scene loads and destroys later copies, so Instance always
    /// refers to the first one.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else if (instance != this)
        {
            Destroy (gameObject);
        }
    }
    
    void Start ()
    {
        
    }

    void Update()
    {
        
    }

    public void Initialize()
    {
        if (!IsInitialized)
        { 
            IAPAgent.Instance.init(OnInit);
        }
    }

    public void SetAccountId(string id)
    {
        IAPAgent.Instance.setUserId(id);
    }

    public void Purchase(string iapId)
    {
        IAPAgent.Instance.purchaseItem(iapId, OnPurchase);
    }

    public void ConfirmPurchase(string iapId)
    {
        IAPAgent.Instance.confirmPurchase(iapId);
    }

    public void ConfirmPurchases(string[] iapIds)
    {
        IAPAgent.Instance.confirmPurchases(iapIds);
    }

    public void RestorePurchases()
    {
        IAPAgent.Instance.restorePurchases(OnRestore);
    }

    void OnInit(IAPCode _code, string _content)
    {
        switch (_code)
        {
            case IAPCode.SUCCESS:
                IAPAgent.Instance.requestIAPProduct(OnRequestIAPProductList);
                break;
            // Init was already done earlier, so no product request is made from here.
            case IAPCode.INIT_DONE_PREV:
                break;
            default:
                break;
        }

        Debug.Log("IAP Init End. Status: " + IsInitialized + " || Code: " + (int)_code);
    }

    /// <summary>
    /// ToDictionary throws on a duplicate key, so each successful reply needs unique m_id and
    /// productId values. Product details are requested through PluginWrapper whatever the code.
    /// </summary>
    void OnRequestIAPProductList(IAPCode _code, string _content, List<IAPProduct> iAPProducts, List<IAPVerifiedProduct> verifiedProducts)
    {
        if (_code != IAPCode.SUCCESS)
        {
            IAPProductList = new Dictionary<string, IAPProduct>();
            IAPVerifiedProductList = new Dictionary<string, IAPVerifiedProduct>();
        }
        else
        {
            IAPProductList = new Dictionary<string, IAPProduct>();
            IAPVerifiedProductList = new Dictionary<string, IAPVerifiedProduct>();
            IAPProductList = iAPProducts.ToDictionary(x => x.m_id, x => x);
            IAPVerifiedProductList = verifiedProducts.ToDictionary(x => x.productId, x => x);
        }

        Dispatcher.Instance.Enqueue(() =>
        {
            PluginWrapper.Instance.RequestProductDetails();
        });

        Debug.Log("OnRequestIAPProductList-> " + _content + " || Code: " + (int)_code);
    }

    /// <summary>
    /// Every branch passes the same arguments, so callers tell success, already purchased and
    /// failure apart only by the int code.
    /// </summary>
    void OnPurchase(IAPCode _code, string _content, IAPVerifiedProduct _verifiedProduct)
    {
        Debug.Log("OnPurchase returned " + _code);

        switch (_code)
        {
            case IAPCode.SUCCESS:
                IAPPurchaseCallback((int)_code, _content, _verifiedProduct);
                break;
            case IAPCode.ITEM_ALREADY_PURCHASED:
                IAPPurchaseCallback((int)_code, _content, _verifiedProduct);
                break;
            default:
                IAPPurchaseCallback((int)_code, _content, _verifiedProduct);
                break;
        }
    }

    void OnRestore(IAPCode _code, string _content, List<IAPVerifiedProduct> _verifiedProducts)
    {
        // Reset on every call, so a failed restore leaves an empty list rather than the previous
        // result.
        IAPRestoreProductList = new Dictionary<string, IAPVerifiedProduct>();
        if (_code == IAPCode.SUCCESS)
        {
            IAPRestoreProductList = _verifiedProducts.ToDictionary(x => x.productId, x => x);
        }
        else
        {
            Debug.Log("Unable to retrieve Restore Product Item List.");
        }

        PluginWrapper.Instance.InternalPurchaseRestore(_code == IAPCode.SUCCESS);
    }

    /// <summary>
    /// Inits the shop if needed, then re-requests the product list whenever it is not yet loaded.
    /// </summary>
    void CheckInitialized()
    {
        if (!IsShopInit)
        {
            Initialize();
        }

        if(!IsShopLoaded)
        {
            IAPAgent.Instance.requestIAPProduct(OnRequestIAPProductList);
        }
    }
}
