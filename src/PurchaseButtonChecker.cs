/*
 * A purchase button that shows whether it is affordable. Each price-check result toggles the image
 * setter and, when the flag is on, the Button's interactable state on the same object.
 */
using CalviNor;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PurchaseButtonChecker : PriceChecker {
    [SerializeField] protected ImageSetter imageSetter;
    [SerializeField] protected bool setButtonInteractable;

    public bool SetButtonInteractable
    {
        get { return setButtonInteractable; }
        set { setButtonInteractable = value; }
    }

    protected override void EnoughCurrencyCheck(bool enough)
    {
        imageSetter.SetUIActive(enough);
        // With the flag off, interactable is never changed here, so the button stays clickable
        // even when the price can't be paid.
        if (setButtonInteractable)
        {
            gameObject.GetComponent<Button>().interactable = enough;
        }
    }
}
