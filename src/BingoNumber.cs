/*
 * Draws one cell of a bingo board. SetNumber chooses between a numeral and a star, and
 * SetNumberBoardStatus swaps the hit and non-hit backgrounds, their ImageSetter states and the
 * text colours. currentStatus caches the last status applied, so calling again with the same value
 * does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BingoNumber : MonoBehaviour
{
    [SerializeField]
    protected Image nonHitImage;
    [SerializeField]
    protected Image hitImage;
    [SerializeField]
    protected ImageSetter hitImageSetter;
    [SerializeField]
    protected ImageSetter nonHitImageSetter;
    [SerializeField]
    protected Text number;
    [SerializeField]
    protected Image star;
    [SerializeField]
    protected Animator animator;
    public enum NumberBoardStatus
    {
        Normal,
        Hit,
        HitLine,
        White,
        None
    }

    public readonly Color32 HitLineNumberColour = new Color32(251, 228, 65, 255);
    public readonly Color32 HitNumberColour = new Color32(220, 245, 255, 255);
    public readonly Color32 NormalNumberColour = new Color32(182, 216, 242, 255);

    /// <summary>
    /// Starting at None makes the first call with any drawable status apply; None itself has no
    /// case and only updates this field.
    /// </summary>
    protected NumberBoardStatus currentStatus = NumberBoardStatus.None;
    public void SetNumber(int n)
    {
        // -1 marks the star cell; every other value, negatives included, is printed as text.
        if(n == -1)
        {
            star.enabled = true;
            number.enabled = false;
        }
        else
        {
            star.enabled = false;
            number.enabled = true;
            number.text = n.ToString();
        }
    }
    public void PlayZoomAnimation()
    {
        // A zero transition time switches to the Zoom state at once instead of blending into it.
        animator.CrossFade("Zoom",0);
    }

    public void SetNumberBoardStatus(NumberBoardStatus status)
    {
        if(currentStatus != status)
        {
            currentStatus = status;
            switch(status)
            {
                // HitLine and Hit both show the hit background but differ in the ImageSetter state
                // (Active versus Normal) and in the text colour.
                case NumberBoardStatus.HitLine:
                {
                    hitImage.enabled = true;
                    hitImageSetter.SetStatus(ButtonStatus.Active);
                    nonHitImage.enabled = false;
                    star.color = HitLineNumberColour;
                    number.color = HitLineNumberColour;
                }break;
                case NumberBoardStatus.Hit:
                {
                    hitImage.enabled = true;
                    hitImageSetter.SetStatus(ButtonStatus.Normal);
                    nonHitImage.enabled = false;
                    star.color = HitNumberColour;
                    number.color = HitNumberColour;
                }break;
                case NumberBoardStatus.Normal:
                {
                    hitImage.enabled = false;
                    nonHitImage.enabled = true;
                    nonHitImageSetter.SetStatus(ButtonStatus.Normal);
                    star.color = NormalNumberColour;
                    number.color = NormalNumberColour;
                }break;
                // White differs from Normal only in setting the non-hit ImageSetter to Active; the
                // colours stay the normal ones.
                case NumberBoardStatus.White:
                {
                    hitImage.enabled = false;
                    nonHitImage.enabled = true;
                    nonHitImageSetter.SetStatus(ButtonStatus.Active);
                    star.color = NormalNumberColour;
                    number.color = NormalNumberColour;
                }break;
            }
        }
    }
}
