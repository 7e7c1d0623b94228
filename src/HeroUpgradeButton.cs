using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hero row's level-up buttons: the main button and, when several levels may be bought at once,
/// the x10 and x100 buttons, shown while the coins buy at least one level.
/// </summary>
public class HeroUpgradeButton : MonoBehaviour
{
    [SerializeField] private Button mainButton;
    [SerializeField] private GameObject[] multipleButtons;

    public int id;
    private int maxUpgradeLevel;
    private bool allowMultipleButton;

    public int MaxUpgradeLevel
    {
        set { maxUpgradeLevel = value; }
    }

    public bool AllowMultipleButton
    {
        set { allowMultipleButton = value; }
    }

    public Button MainButton
    {
        get { return mainButton; }
    }

    /// <summary>
    /// Hides the x10 and x100 buttons.
    /// </summary>
    public void Refresh()
    {
        multipleButtons.SetActive(false);
    }

    /// <summary>
    /// How many of the x1, x10 and x100 buttons the coins fully pay for, within the levels left;
    /// 0 when several levels may not be bought at once. Turns the main button on, as a premium row
    /// may have left it off.
    /// </summary>
    public int UpdateActiveButton()
    {
        mainButton.interactable = true;
        int levels = allowMultipleButton ? Mathf.Min(DataCenter.Instance.CheckHeroUpgradableLevel(id), maxUpgradeLevel) : 0;
        int active = levels >= 100 ? 3 : levels >= 10 ? 2 : levels >= 1 ? 1 : 0;
        multipleButtons.SetActive(active > 0);
        return active;
    }
}
