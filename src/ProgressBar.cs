/*
 * Shows progress as an image fill and a text label; progress goes straight to fillAmount, so it is
 * expected in 0..1, and the text is shown as given.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour {

    [SerializeField] protected Image imageProgress;
    [SerializeField] protected TextMeshProUGUI textProgress;

    public virtual void UpdateProgress(float progress, string display)
    {
        imageProgress.fillAmount = progress;
        textProgress.text = display;
    }
}
