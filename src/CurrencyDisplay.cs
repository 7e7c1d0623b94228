/*
 * Writes the current amount of a currency into a TextMeshPro label whenever the base class reports
 * a change. DataCenter formats the amount, with or without a unit icon.
 */
using UnityEngine;
using CalviNor;
using TMPro;

public class CurrencyDisplay : CurrencyUpdater
{
    [SerializeField]
    protected TextMeshProUGUI currencyTap;
    [SerializeField]
    protected bool containUnitIcon = false;

    protected override void OnCurrencyChange(Currency currency)
    {
        currencyTap.text = DataCenter.Instance.GetCurrency(currency, containUnitIcon);
    }
}
