using UnityEngine;

/// <summary>
/// The game's menus at the bottom of the screen.
/// </summary>
public enum MenuContent
{
    Hero,
    Skill,
    Artifact,
    Shop
}

/// <summary>
/// Shows one menu at a time, one object per MenuContent in its order; the shop menu shows one of its
/// lists at a time.
/// </summary>
public class MenuController : SceneInstance<MenuController>
{
    [SerializeField] private GameObject[] menus;
    [SerializeField] private GameObject[] shopLists;
    [SerializeField] private GameObject shopEffect;

    public void SwitchMenu(MenuContent content)
    {
        for (int i = 0; i < menus.Length; i++)
        {
            menus[i].SetActive(i == (int)content);
        }
    }

    /// <summary>
    /// Shows the shop's list of effects.
    /// </summary>
    public void SwitchToShopEffect()
    {
        foreach (GameObject list in shopLists)
        {
            list.SetActive(list == shopEffect);
        }
    }
}
