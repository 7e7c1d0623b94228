/*
 * Settable record for one daily reward: value, short and long text, display format and a reward
 * type parsed from its name.
 */
using System;
using UnityEngine;

public class DailyRewardData
{
    public DailyRewardData()
    {
        
    }

    public int Id { get; set; }                     // 獎勵組 ID

    public float Value { get; set; }                // 獎勵數值

    public string ShortDesc { get; set; }           // 獎勵簡短敘述

    public string Desc { get; set; }                // 獎勵敘述

    public string VariableFormat { get; set; }      // 變數顯示規則 1 => 百分比 2 => + 數字 3 => - 數字 4 => X + 數字 5 => X - 數字

    public string AffectedType
    {
        set
        {
            try
            {
                // Case-insensitive parse; an unknown, empty or null name is logged and stored as
                // None, and until this setter runs DailyRewardEffect holds the enum's default zero
                // value.
                DailyRewardEffect = (DailyRewardEffectType)Enum.Parse(typeof(DailyRewardEffectType), value, true);
            }
            catch (ArgumentException)
            {
                Debug.Log(value + "is not member of DailyRewardEffectType");
                DailyRewardEffect = DailyRewardEffectType.None;
            }
        }
    }

    public DailyRewardEffectType DailyRewardEffect { get; private set; }            // 獎勵類別
}
