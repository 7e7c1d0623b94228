/*
 * On Start, assigns the android sprite to the serialized Image and, when setNativeSize is set,
 * resizes the Image to that sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;
using CalviNor;

[RequireComponent(typeof(Image))]
public class PlatformImage : MonoBehaviour
{
    [SerializeField]
    private Image source;
    [SerializeField]
    private Sprite android;
    [SerializeField]
    private Sprite iOS;
    [SerializeField]
    private bool setNativeSize;
    private void Start()
    {
        source.sprite = android;

        if (setNativeSize)
        {
            source.SetNativeSize();
        }
    }
}
