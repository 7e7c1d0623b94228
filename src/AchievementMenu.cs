/*
 * Popup that lists achievements and shows the premium currency count. It stores itself in the
 * static Instance on Awake. It refreshes the count on enable and whenever ActionController reports
 * a premium currency increase. When shown, it publishes its gem icon's position so achievement
 * cells can aim their gem effect at it.
 */
using UnityEngine;
using UnityEngine.UI;
using Prinovio;
using CalviNor;

/// <summary>
/// Parent: Top.CanvasBorder
/// </summary>
public class AchievementMenu : SimplePopup
{
    [SerializeField]
    private Text gemCount;
    [SerializeField]
    private Transform gemObject;
    [SerializeField]
    private ScrollRect scrollRect;
    public static AchievementMenu Instance;


    public static Vector3 GemPosition { get; set; }

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        UpdateInfo();

        ActionController.OnPremiumCurrencyIncreased += OnPremiumCurrencyIncreased;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        ActionController.OnPremiumCurrencyIncreased -= OnPremiumCurrencyIncreased;
    }

    private void OnPremiumCurrencyIncreased(long n)
    {
        UpdateInfo();
    }

    private void UpdateInfo()
    {
        gemCount.text = DataCenter.Instance.PremiumCurrency.ToDecimalDisplay();
    }

    public override void PopupDidShow()
    {
        base.PopupDidShow();

        // Stored statically so AchievementCell can read it without holding a reference to this
        // popup.
        GemPosition = gemObject.position;
        scrollRect.enabled = true;
        SoundManager.Instance.OnPopupShow();
    }

    public override void Close()
    {
        base.Close();

        scrollRect.enabled = false;
        SoundManager.Instance.OnPopupClose();
        SoundManager.Instance.Play("UIButtonClick");

        // The null check skips the call when no listener is attached. Listeners receive the full
        // type name as a string.
        if (PopupManager.Instance.OnPopupClosed != null)
        {
            PopupManager.Instance.OnPopupClosed(typeof(AchievementMenu).ToString());
        }
    }
}
