using CalviNor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A popup about a hero: its title and the id of the hero it shows, -1 for none.
/// </summary>
public class HeroPopup : SimplePopup
{
    [SerializeField] protected Text title;
    [SerializeField] protected Text heroName, level, dps, description;
    [SerializeField] protected Image icon;

    public Text Title
    {
        get { return title; }
    }

    public int Id { get; set; } = -1;

    /// <summary>
    /// Shows the texts, the icon (black while the hero is not unlocked) and the id the caller
    /// hands over; a key it does not give leaves its part as it was.
    /// </summary>
    protected override void InitPopup()
    {
        base.InitPopup();

        SetText(title, "title");
        SetText(heroName, "name");
        SetText(level, "lv");
        SetText(dps, "dps");
        SetText(description, "description");
        if (parameters.ContainsKey("icon"))
        {
            icon.sprite = HeroesTableView.Sprites.GetSpriteByName((string)parameters["icon"]);
            icon.color = (bool)parameters["isUnlocked"] ? Color.white : Color.black;
        }
        if (parameters.ContainsKey("id"))
        {
            Id = (int)parameters["id"];
        }
    }

    private void SetText(Text text, string key)
    {
        if (parameters.ContainsKey(key))
        {
            text.text = (string)parameters[key];
        }
    }
}
