/*
 * Base class for components that follow one currency. While enabled, it subscribes to the
 * ActionController increase event for targetCurrency and passes each event on to OnCurrencyChange.
 * The listening flag pairs each subscribe with one unsubscribe. SetTarget moves the subscription
 * when the currency changes while active.
 */
using UnityEngine;

public abstract class CurrencyUpdater : MonoBehaviour
{
    [SerializeField]
    protected Currency targetCurrency;
    protected bool listening;

    protected void OnEnable()
    {
        if(!listening)
        {
            listening = true;
            // A currency outside these four cases gets no subscription but still receives one
            // initial OnCurrencyChange.
            switch(targetCurrency)
            {
                case Currency.Coin:
                {
                    ActionController.OnMainCurrencyIncreased += OnMainCurrencyIncreased;
                }break;
                case Currency.Gem:
                {
                    ActionController.OnPremiumCurrencyIncreased += OnPremiumCurrencyIncreased;
                }break;
                case Currency.Key:
                {
                    ActionController.OnRelicsIncreased += OnRelicsIncreased;
                }break;
                case Currency.TournamentPoint:
                {
                    ActionController.OnTournamentPointsIncreased += OnTournamentPointsIncreased;
                }break;
            }
            // Refreshes at once so the display is right before any event arrives.
            OnCurrencyChange(targetCurrency);
        }
    }

    protected void OnDisable()
    {
        if(listening)
        {
            listening = false;
            switch(targetCurrency)
            {
                case Currency.Coin:
                {
                    ActionController.OnMainCurrencyIncreased -= OnMainCurrencyIncreased;
                }break;
                case Currency.Gem:
                {
                    ActionController.OnPremiumCurrencyIncreased -= OnPremiumCurrencyIncreased;
                }break;
                case Currency.Key:
                {
                    ActionController.OnRelicsIncreased -= OnRelicsIncreased;
                }break;
                case Currency.TournamentPoint:
                {
                    ActionController.OnTournamentPointsIncreased -= OnTournamentPointsIncreased;
                }break;
            }
        }
    }

    public void SetTarget(Currency currency)
    {
        // When not listening only the field changes, and the next OnEnable subscribes.
        if(targetCurrency != currency && listening)
        {
            OnDisable();
            targetCurrency = currency;
            OnEnable();
        }
        // In the swap case OnEnable has already refreshed, so the display is refreshed twice.
        targetCurrency = currency;
        OnCurrencyChange(targetCurrency);
    }
    /// <summary>
    /// The increase amount is dropped; only the currency is passed on.
    /// </summary>
    protected void OnMainCurrencyIncreased(double n)
    {
        OnCurrencyChange(Currency.Coin);
    }

    protected void OnTournamentPointsIncreased(long n)
    {
        OnCurrencyChange(Currency.TournamentPoint);
    }

    protected void OnPremiumCurrencyIncreased(long n)
    {
        OnCurrencyChange(Currency.Gem);
    }

    protected void OnRelicsIncreased(long n)
    {
        OnCurrencyChange(Currency.Key);
    }

    protected abstract void OnCurrencyChange(Currency currency);
}
