using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One comic panel: its image, the seconds it waits before the next panel, and whether it starts
/// a new page.
/// </summary>
public class ComicComponent : MonoBehaviour
{
    public Image image;
    public float interval = 1f;
    public bool isNextPage;
}
