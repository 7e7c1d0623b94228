/*
 * Settable record for one passive skill type: id, description, two icon names and the affected
 * game property parsed from its name.
 */
using System;
using UnityEngine;

public class PassiveSkillTypeData
{
    public PassiveSkillTypeData()
    {
        
    }
    public int TypeId { get; set; }                     // 類別 ID

    public string Description { get; set; }              // 類別敘述

    public string Icon { get; set; }                     // Icon

    public string PopupIcon { get; set; }                // Popup 用的 Icon

    public string AffectedType
    {
        set
        {
            try
            {
                // Case-insensitive parse; an unknown, empty or null name is logged and stored as
                // RealTime, read back via AffectedProperty.
                AffectedProperty = (GameProperty)Enum.Parse(typeof(GameProperty), value, true);
            }
            catch (ArgumentException)
            {
                Debug.Log(value + "is not member of GameProperty");
                AffectedProperty = GameProperty.RealTime;
            }
        }
    }

    public GameProperty AffectedProperty { get; private set; }  // 技能影響類別
}
