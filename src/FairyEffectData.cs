/*
 * Settable record for one fairy effect: a draw probability, price text, display text and icon, an
 * effect value and the game property it affects, parsed from a name.
 */
using System;
using UnityEngine;

public class FairyEffectData : ProbabilitySet
{
    public FairyEffectData()
    {
        
    }

    public int Id { get; set; }

    public float Probability { get; set; }           // 隨機抽獎機率

    public string Price { get; set; }                // 購買價格

    public string Description { get; set; }          // 敍述

    public string IconName { get; set; }             // 圖片名稱

    public string Name { get; set; }                 // 名稱

    public string VariableFormat { get; set; }       // 數值顯示格式

    public float Value { get; set; }                 // 效果數值

    public string AffectedType
    {
        set
        {
            try
            {
                // Case-insensitive parse; an unknown, empty or null name is logged and stored as
                // RealTime, read back through AffectedProperty.
                AffectedProperty = (GameProperty) Enum.Parse(typeof(GameProperty), value, true);
            }
            catch (ArgumentException)
            {
                Debug.Log(value + "is not member of GameProperty");
                AffectedProperty = GameProperty.RealTime;
            }
        }
    }

    public GameProperty AffectedProperty { get; private set; }     // 影響類別

    public int ExecuteEffectId { get; set; }         // 執行效果 ID
}
