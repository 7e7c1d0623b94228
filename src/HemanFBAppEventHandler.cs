/*
 * Forwards game events to the app-event logger in FBAppEventHandler. Subscriptions to static
 * events are added in OnEnable and removed in OnDisable, so only enabled handlers log, and each
 * handler filters its event before logging.
 */
using UnityEngine;
using CalviNor;

public class HemanFBAppEventHandler : MonoBehaviour
{
    protected virtual void OnEnable()
    {
        ActionController.OnStorePaid += HandleOnStorePurchased;
        ActionController.OnPremiumCurrencyIncreased += HandleOnPremiumCurrencyIncreased;
        AchievementHandler.OnAchievementCompleted += HandleOnAchievementCompleted;
        ActionController.OnStageCompleted += HandleOnStageCompleted;
    }

    protected virtual void OnDisable()
    {
        ActionController.OnStorePaid -= HandleOnStorePurchased;
        ActionController.OnPremiumCurrencyIncreased -= HandleOnPremiumCurrencyIncreased;
        AchievementHandler.OnAchievementCompleted -= HandleOnAchievementCompleted;
        ActionController.OnStageCompleted -= HandleOnStageCompleted;
    }

    /// <summary>
    /// Logs only real-money shop items, and only when both a local price and a currency code are
    /// known for the product id; otherwise it returns silently. An id missing from ShopItemDic
    /// throws from the indexer.
    /// </summary>
    public void HandleOnStorePurchased(int id)
    {
        if (DataCenter.ShopItemDic[id].CurrencyType != ShopCurrency.Real)
        {
            return;
        }

        string productId = DataCenter.ShopItemDic[id].ProductId;
        double price = 0;

        if (!DataCenter.ProductLocalPriceValueList.TryGetValue(productId, out price))
        {
            return;
        }

        string currency = string.Empty;
        if (!DataCenter.ProductLocalPriceCurrencyList.TryGetValue(productId, out currency))
        {
            return;
        }
        Singleton<FBAppEventHandler>.Instance.LogPurchaseEvent((float)price, productId, currency);
    }

    public void HandleOnPremiumCurrencyIncreased(long amount)
    {
        // Only negative amounts, i.e. spending, are logged, as the amount spent.
        if (amount < 0)
        {
            Singleton<FBAppEventHandler>.Instance.LogSpentCreditsEvent("Gem", -amount);
        }
    }

    public void HandleOnAchievementCompleted(int id)
    {
        // The event name is "Achievement_" plus the id, so id 7 gives "Achievement_7".
        Singleton<FBAppEventHandler>.Instance.LogUnlockedAchievementEvent("Achievement_" + id);
    }

    /// <summary>
    /// Logs every hundredth stage: 300 % 100 == 0, so stage 300 is logged with interval 100, while
    /// 301 is not.
    /// </summary>
    public void HandleOnStageCompleted(int stage)
    {
        int interval = 100;
        if (stage % interval == 0)
        {
            Singleton<FBAppEventHandler>.Instance.LogAchievedLevelEvent(stage, interval);
        }
    }

    public void HandleOnTutorialCompleted()
    {
    }
}
