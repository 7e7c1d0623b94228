using System;
using UnityEngine;

public class ArtifactData : ProbabilitySet
{
    public ArtifactData()
    {
        
    }

    public int Id { get; set; }                      // 聖物 ID

    public string Name { get; set; }                 // 聖物名稱

    public string Description { get; set; }          // 聖物敘述

    /// <summary>
    /// Format codes 1 to 5 for percent, plus, minus, X plus and X minus.
    /// </summary>
    public string VariableFormat { get; set; }       // 變數顯示規則 1 => 百分比 2 => + 數字 3 => - 數字 4 => X + 數字 5 => X - 數字

    public float InitValue { get; set; }             // 聖物初始值

    public string AffectedType
    {
        set
        {
            try
            {
                // Case-insensitive parse; an unknown name falls back to RealTime.
                AffectedProperty = (GameProperty)Enum.Parse(typeof(GameProperty), value, true);
            }
            catch (ArgumentException)
            {
                Debug.Log(value + "is not member of GameProperty");
                AffectedProperty = GameProperty.RealTime;
            }
        }
    }

    public GameProperty AffectedProperty { get; private set; }     // 類別  0 => Gameplay , 1 => Hero , 2 => Skill

    public int AffectedId { get; set; }              // 效果對象 ID

    public int MaxLv { get; set; }                   // 聖物最大等級

    public float Probability { get; set; }           // 聖物機率 (提高或降低)

    public float SideEffectValue { get; set; }       // 聖物副作用

    public float SideEffectModifier { get; set; }    // 聖物副作用修正值

    /// <summary>
    /// X and Y coefficients of the upgrade cost.
    /// </summary>
    public float CostCoX { get; set; }               // 聖物升級費用係數 X

    public float CostCoY { get; set; }               // 聖物升級費用係數 Y

    public string IconName { get; set; }             // 聖物圖像

    public string SpinIconName { get; set; }         // 轉般圖像

    public string Story { get; set; }                // 聖物故事

    public int Rarity { get; set; }                  // 聖物稀有等級

    public int PurchaseOrder { get; set; }           // 聖物購買順序
}
