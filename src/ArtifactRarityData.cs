/*
 * Settable record for one artifact rarity tier: its name, the frame and effect names used by the
 * spin and game UI, and a color built from a byte list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArtifactRarityData
{
    public ArtifactRarityData()
    {
        
    }

    public int Rarity { get; set; }         // 稀有度（int）

    public string Name { get; set; }        // 稀有度名稱

    public string SpinFrame { get; set; }   // 轉盤 UI 框框

    public string UIFrame { get; set; }     // 遊戲 UI 框框

    public string BgEffect { get; set; }    // 轉盤背景光

    public string ItemEffect { get; set; }  // 轉盤圖示光效

    public string ItemBgEffect { get; set; }// 轉盤背景圖示光效

    public string LightingEffect { get; set; } // 轉盤文字框框光效
    
    public string OrkoEffect { get; set; }  // 圖示大光效

    public string Text { get; set; }        // 顯示在聖物頁面的資料圖（ TextAsset ）

    /// <summary>
    /// Write-only: three bytes give an opaque color, four add alpha, and any other count falls back
    /// to white; for example [255, 128, 0] becomes (255, 128, 0, 255).
    /// </summary>
    public List<byte> ColorArray
    {
        set
        {
            try
            {
                if (value.Count == 3)
                {
                    RarityColor = new Color32(value[0], value[1], value[2], 255);
                }
                else if (value.Count == 4)
                {
                    RarityColor = new Color32(value[0], value[1], value[2], value[3]);
                }
                else
                {
                    RarityColor = Color.white;
                }
            }
            catch
            {
                // A null list throws on Count and also ends in white.
                RarityColor = Color.white;
            }
        }
    }

    public Color32 RarityColor { get; set; }  // 稀有度顏色
}
