/*
 * Shows or hides a badge icon under this transform. On the first show it instantiates, from
 * Resources, the prefab named after spriteType; after that it only toggles the instance. The icon
 * is re-centred each time it appears, and a request matching the current status changes nothing.
 */
using UnityEngine;
using CalviNor;

public class NoticeIcon : MonoBehaviour
{
    public enum IconSprite { New, Alert}

    [SerializeField]
    protected IconSprite spriteType = IconSprite.New;

    protected GameObject iconObject;
    protected bool currentStatus;

    public bool CurrentStatus
    {
        get
        {
            return currentStatus;
        }
    }

    public void SetStatus(bool isShow)
    {
        if(currentStatus != isShow)
        {
            if (isShow)
            {
                if(iconObject == null)
                {
                    iconObject = (Resources.Load("Prefab/Effect/" + spriteType.ToString()) as GameObject).ToInstantiate(transform);
                }
                else
                {
                    iconObject.SetActive(true);
                }

                iconObject.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                iconObject.GetComponent<RectTransform>().localPosition = Vector3.zero;
            }
            else if(iconObject != null)
            {
                iconObject.SetActive(false);
            }
        }

        // The status starts false, so hide calls made before any show never load the prefab.
        currentStatus = isShow;
    }
}
