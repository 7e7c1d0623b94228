/*
 * Fills one reward entry with an icon sprite and an amount label, both given by the caller.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrizeReward : MonoBehaviour {

    [SerializeField] protected Image iconImage;
    [SerializeField] protected Text amoutText;

    public void Set(Sprite image, string text)
    {
        iconImage.sprite = image;
        amoutText.text = text;
    }
}
