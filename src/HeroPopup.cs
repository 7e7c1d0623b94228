using CalviNor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A popup about a hero: its title and the id of the hero it shows, -1 for none.
/// </summary>
public class HeroPopup : SimplePopup
{
    [SerializeField] protected Text title;

    public Text Title
    {
        get { return title; }
    }

    public int Id { get; set; } = -1;
}
