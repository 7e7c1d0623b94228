using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Parent: GameObject.Skill :: Choosen Skill : Slot
/// </summary>
public class SkillSetter : MonoBehaviour {

    [SerializeField]
    private Image[] skillBoxes;

    /// <summary>
    /// Set slot for skill chosen
    /// </summary>
    /// <param name="order"></param>
    /// <param name="skillIcon"></param>
    /// <param name="skillColor"></param>
    public void SetSkill(int order, Sprite skillIcon, Color32 skillColor)
    {
        // Orders at or past the slot count are ignored instead of throwing.
        if (order < skillBoxes.Length)
        {
            skillBoxes[order].sprite = skillIcon;
            skillBoxes[order].color = skillColor;
        }
    }

    /// <summary>
    /// Set slot when less than 4 skill chosen
    /// </summary>
    /// <param name="order"></param>
    /// <param name="skillIcon"></param>
    /// <param name="skillColor"></param>
    public void SetRemain(int order, Sprite skillIcon, Color32 skillColor)
    {
        // Fills every slot from order to the end with the same icon, such as an empty look for
        // unused slots.
        for (int i = order; i < skillBoxes.Length; i++)
        {
            SetSkill(i, skillIcon, skillColor);
        }
    }
}
