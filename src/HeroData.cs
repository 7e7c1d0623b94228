/*
 * Settable record for one hero: cost, icons, prefab names, exclusive skills, per-animation attack
 * timings and effect names, emit points and skins. Two write-only properties turn raw lists into a
 * Color32 and a Vector3.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroData
{
    public HeroData()
    {
        
    }

    public int Id { get; set; }

    public double InitCost { get; set; }

    public string Name { get; set; }              // 英雄名稱

    public string Icon { get; set; }              // 用於選擇英雄 介面的英雄解鎖狀態與升級介面的英雄圖示！

    public string LockedIcon { get; set; }        // 加鎖過的 Icon

    public string PrefabName { get; set; }        // 預製物名稱

    public string DetailIcon { get; set; }        // 詳細Icon

    public string Description { get; set; }       // 技能敘述

    /// <summary>
    /// Skills, SkillValues and SkillName are separate lists; nothing here keeps their lengths
    /// equal.
    /// </summary>
    public List<int> Skills { get; set; }         // 專屬技能 ID

    public List<float> SkillValues { get; set; }  // 專屬技能敘述值

    public List<string> SkillName { get; set; }   // 專屬技能名稱

    /// <summary>
    /// Three bytes give an opaque color, four add alpha, and any other count or a null list gives
    /// white; [0, 200, 255] becomes (0, 200, 255, 255).
    /// </summary>
    public List<byte> SkillColorArray             // 將技能名稱文字顏色存成數組
    {
        set
        {
            try
            {
                if (value.Count == 3)
                {
                    SkillColor = new Color32(value[0], value[1], value[2], 255);
                }
                else if (value.Count == 4)
                {
                    SkillColor = new Color32(value[0], value[1], value[2], value[3]);
                }
                else
                {
                    SkillColor = Color.white;
                }
            }
            catch
            {
                SkillColor = Color.white;
            }
        }
    }

    public Color32 SkillColor { get; set; }          // 把名稱轉成文字顏色

    public int AnimationCount { get; set; }          // 英雄動畫數量

    public float AttackPeroidOffset { get; set; }    // 特效播放偏差時間

    /// <summary>
    /// The arrays from here to EmitPoint are filled independently, and no length check ties them to
    /// each other or to AnimationCount.
    /// </summary>
    public float[] AttackFrequency { get; set; }     // 攻速

    public float[] AttackDuration { get; set; }      // 攻擊動畫時間

    public float[] AttackHitTime { get; set; }       // 攻擊命中時間

    public bool[] IsLongDistanceAttack { get; set; } // 是否是遠程攻擊

    public float[] LongDistanceEffectDuration { get; set; } // 遠程攻擊效果時間

    public string[] EffectName { get; set; }         // Attack 動畫相關聯的特效

    public string[] ExplosionName { get; set; }      // ExplosionName 動畫相關聯的特效

    public string[] EmitPoint { get; set; }          // 特效發射點(Spine)

    public float DieTime { get; set; }               // 死亡動畫時間

    public string UniqueSkillPrefab { get; set; }    // 必殺 Prefab 名稱

    public string ReservePrefab { get; set; }        // 蓄力 Prefab 名稱

    public string HitPrefab { get; set; }            // 子彈 Prefab 名稱

    public string EmitFrom { get; set; }             // Hit 動畫相關聯得特效

    public string EmitPointName { get; set; }        // Hit 特效發射點(Spine)

    /// <summary>
    /// Write-only: exactly three floats give that point and any other count gives Vector3.zero;
    /// there is no try block, so a null list throws NullReferenceException out of the setter.
    /// </summary>
    public List<float> GlobalPointVector             // 固定位置
    {
        set
        {
            if (value.Count == 3)
                GlobalEmitPoint = new Vector3(value[0], value[1], value[2]);
            else
                GlobalEmitPoint = Vector3.zero;
        }
    }

    /// <summary>
    /// Set through GlobalPointVector or by subclasses; if never set it stays Vector3.zero.
    /// </summary>
    public Vector3 GlobalEmitPoint { get; protected set; }  // 技能效果發射的位置

    public float HitDuration { get; set; }                  // 命中時間

    public float HitTime { get; set; }                      // 技能效果與英雄命中時間

    public bool ChaseMonster { get; set; }           // 子彈是否追蹤怪物

    public List<int> SkinData { get; set; }
}
