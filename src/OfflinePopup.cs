/*
 * Popup offering two ways to collect a reward: a plain collect button and a video ad button.
 * InitPopup fills the icon, name and text from the parameters dictionary. It wires each button to
 * close the popup and then run the action of its ButtonFormat: confirm for the video button,
 * dismiss for the collect button. Listeners are cleared first, so reopening the popup does not
 * stack handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using CalviNor;

public class OfflinePopup : SimplePopup
{
    [SerializeField]
    protected Image icon;
    [SerializeField]
    protected TMPro.TextMeshProUGUI effectName;
    [SerializeField]
    protected Text description;

    [SerializeField]
    protected TMPro.TextMeshProUGUI collectButtonDescrption;
    [SerializeField]
    protected Button collectButton;

    [SerializeField]
    protected Button closeButton;

    [SerializeField]
    protected TMPro.TextMeshProUGUI freeButtonDescrption;
    [SerializeField]
    protected Button freeVideoButton;
    protected override void InitPopup()
    {
        base.InitPopup();

        icon.sprite = (Sprite)parameters[PopupProperty.Image];
        effectName.text = parameters["Name"].ToString();
        description.text = parameters[PopupProperty.Description].ToString();
        ButtonFormat confirm = (ButtonFormat)parameters[PopupProperty.ConfirmButton];
        ButtonFormat dismiss = (ButtonFormat)parameters[PopupProperty.DismissButton];
        freeButtonDescrption.text = "<sprite=3> " + Evmevan.Language.Get(confirm.ButtonText, "Game");
        collectButtonDescrption.text = Evmevan.Language.Get(dismiss.ButtonText, "Game");
        // Collect Button
        collectButton.onClick.RemoveAllListeners();
        // Close is added before the action, so the popup closes first and the action runs after.
        collectButton.onClick.AddListener(Close);
        collectButton.onClick.AddListener(dismiss.ButtonAction.Invoke);

        // Reward Button
        freeVideoButton.onClick.RemoveAllListeners();
        // Without an available video ad, the button gets no listeners and is made non-interactive,
        // and its image setter is switched to the inactive look.
        var isAvailable = SSAgent.Instance.isVideoAdsAvailable();
        if (isAvailable)
        {
            freeVideoButton.onClick.AddListener(Close);
            freeVideoButton.onClick.AddListener(confirm.ButtonAction.Invoke);
        }

        freeVideoButton.GetComponent<Button>().interactable = isAvailable;
        freeVideoButton.GetComponent<ImageSetter>().SetUIActive(isAvailable);

        closeButton.onClick.RemoveAllListeners();
        closeButton.onClick.AddListener(Close);
    }
    public override void Close()
    {
        base.Close();
    }

    public override void BackAction()
    {
        Close();
    }
}
