/// <summary>
/// Carries out the effects that rewards give, through the game's actions.
/// </summary>
public class ActiveEffectController
{
    private static readonly ActiveEffectController instance = new ActiveEffectController();

    public static ActiveEffectController Instance
    {
        get { return instance; }
    }

    public void ExecuteCurrencyEffect(Currency currency, long amount)
    {
        SceneInstance<ActionController>.Instance.GainCurrency(currency, amount);
    }
}
