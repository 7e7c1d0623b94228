/*
 * Shows sprite 0 when read permission is granted and sprite 1 otherwise, on enable or refresh,
 * then resizes the icon and re-localizes the label.
 */
using UnityEngine;
using UnityEngine.UI;
using CalviNor;

public class InviteFriendButton : MonoBehaviour
{
    [SerializeField]
    Image icon;
    [SerializeField]
    Sprite[] iconSprites;
    [SerializeField]
    Localize localizeScript;

    void OnEnable()
    {
        RefreshButton();
    }

    public void RefreshButton()
    {
        if (SocialMenu.Instance.IsReadPermissionGranted())
        {
            icon.sprite = iconSprites[0];
        }
        else
        {
            icon.sprite = iconSprites[1];
        }

        icon.SetNativeSize();
        localizeScript.OnLocalize();
    }
}
