/*
 * An abstract base that reacts to currency changes by asking DataCenter whether the stored price
 * is affordable, and passes the yes or no answer to the subclass. SetTarget stores the price
 * before the base call picks the currency.
 */
using CalviNor;
using UnityEngine;
using UnityEngine.UI;

public abstract class PriceChecker : CurrencyUpdater {
    [SerializeField]
    protected long price;

    protected abstract void EnoughCurrencyCheck(bool enough);

    public void SetTarget(Currency currency, long price)
    {
        this.price = price;
        SetTarget(currency);
    }

    protected override void OnCurrencyChange(Currency currency)
    {
        // Changes to any other currency are ignored.
        if (targetCurrency == currency)
        {
            EnoughCurrencyCheck(DataCenter.Instance.CheckEnoughCurrency(currency, price));
        }
    }
}
