using UnityEngine;
using UnityEngine.UI;

public class ZoomFadeTransition : MonoBehaviour {

    [SerializeField] private Image targeImage;
    [SerializeField] private Animator transitionAnimator;

    private Sprite replaceImage;

    /// <summary>
    /// The sprite is stored here and only swapped in when ImageChange runs. The animator that End
    /// turned off is turned on again.
    /// </summary>
    public void PlayTransition(Sprite sprite)
    {
        replaceImage = sprite;
        transitionAnimator.enabled = true;
        transitionAnimator.Play("ZoomFade");
    }

    public void ImageChange()
    {
        // A null sprite leaves the current image in place.
        if (replaceImage != null)
        {
            targeImage.sprite = replaceImage;
        }
    }

    public void End()
    {
        transitionAnimator.enabled = false;
    }
}
