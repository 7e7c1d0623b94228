/*
 * Settable record describing one active skill: cooldown, power and cost numbers, display text,
 * effect and animation names, and icons. Its one piece of logic turns the affected-type name into
 * a GameProperty.
 */
using System;
using UnityEngine;

public class ActiveSkillData
{
    public ActiveSkillData()
    {
    }

    public float CoolDownDuration { get; set; }           // 技能冷卻時間

    public float Power { get; set; }                      // 技能倍率

    public int Id { get; set; }                           // 技能 ID

    public int DescriptionVariable { get; set; }         // 技能敘述變數 1 => 百分比 2 => 秒 3 => DPS

    public string Name { get; set; }                     // 技能名稱

    public string Description { get; set; }              // 技能敘述

    public string Info { get; set; }                     // 巫師提醒

    public string UpgradeDescription { get; set; }       // 升級敘述

    public float InitValue { get; set; }                 // 技能初始值

    public int VariableDisplayMultiplier { get; set; }   // 數值顯示倍率 1 => 100% 2 => X1 , X2 ...

    public double InitCost { get; set; }                 // 初始費用

    public float CostModifier { get; set; }              // 升級費用修正值

    public float EffectPeroid { get; set; }              // 在遊戲介面生效時間（jsonData / 1000）

    public int UnLockLevel { get; set; }                 // 技能解鎖前置關卡

    /// <summary>
    /// Write-only: there is no getter, so the parsed result is read back through AffectedProperty.
    /// </summary>
    public string AffectedType
    {
        set
        {
            try
            {
                // Parsing ignores case, so "realtime" and "RealTime" give the same member; a
                // numeric string such as "3" parses to that underlying value without throwing.
                AffectedProperty = (GameProperty) Enum.Parse(typeof(GameProperty), value, true);
            }
            catch (ArgumentException)
            {
                // An unknown or empty name lands here and falls back to RealTime; a null value is
                // caught too, since ArgumentNullException derives from ArgumentException.
                Debug.Log(value + "is not member of GameProperty");
                AffectedProperty = GameProperty.RealTime;
            }
        }
    }

    /// <summary>
    /// Only the AffectedType setter assigns this; until that runs it holds the enum's default zero
    /// value.
    /// </summary>
    public GameProperty AffectedProperty { get; private set; }  // 技能影響類別

    public bool IsHeroEffect { get; set; }                      // 技能特效是否跟隨英雄

    public bool IsFollowRotation { get; set; }                  // 是否跟隨旋轉

    public string EffectName { get; set; }                      // 特效名稱

    public string ExtraEffect { get; set; }                     // 額外的特效，用來插入不能讀序列化的物件

    public string EffectContainer { get; set; }                 // 通常是為了有些特效需要吃到 Canvas 順序，所以會在 Canvas 底下

    public string HeroSkillName { get; set; }                   // 技能相關英雄動畫名稱

    public float HitTime { get; set; }                          // 英雄動畫觸發時間

    public string IconName { get; set; }                        // 技能圖像 (長方制)

    public string MenuIcon { get; set; }                        // 特效 Icon

    public string MiniIcon { get; set; }                        // 特效簡略 Icon

    public string SpeechCommand { get; set; }                   // 巫師該技能觸發字幕

    public string SpeechAudioRef { get; set; }                  // 巫師該技能增強之前出現與幣語

    public string PowerUpIntro { get; set; }                    // 巫師技能增強之前出現的對話

    public bool TriggerEffectAfterPowerUpIntro { get; set; }    // 技能效果是否出現在巫師增強對話之後
}
