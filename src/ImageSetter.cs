using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a button image's look for its status: each status has its own sprite, and a status
/// without one shows the normal sprite.
/// </summary>
public class ImageSetter : MonoBehaviour
{
    [SerializeField] protected Image image;
    [SerializeField] protected Sprite[] statusSprites = new Sprite[4];

    protected ButtonStatus status = ButtonStatus.Normal;

    public Sprite NormalSprite
    {
        set
        {
            statusSprites[(int)ButtonStatus.Normal] = value;
            SetStatus(status);
        }
    }

    public void SetStatus(ButtonStatus status)
    {
        this.status = status;
        Sprite sprite = statusSprites[(int)status];
        image.sprite = sprite != null ? sprite : statusSprites[(int)ButtonStatus.Normal];
    }

    /// <summary>
    /// Active shows the normal look, inactive the deactivated one.
    /// </summary>
    public void SetUIActive(bool active)
    {
        SetStatus(active ? ButtonStatus.Normal : ButtonStatus.Deactive);
    }
}
