/*
 * Settable record for one bingo prize entry: unlock condition and amount, display order, frame and
 * localization keys, and lists of prizes, amounts and images. Nothing here checks that the prize
 * lists share one length.
 */
using System.Collections.Generic;
using UnityEngine;

public class BingoPrizeData
{
    public BingoPrizeData()
    {
        
    }

    public int Id { get; set; }

    public string Description { get; set; }

    public string UnlockCondition { get; set; }

    public int UnlockAmount { get; set; }

    public List<string> Prizes { get; set; }

    public List<int> PrizesAmount { get; set; }

    public List<string> PrizeImage { get; set; }

    public string FrameImage { get; set; }

    public bool HiddenCondition { get; set; }

    public int Order { get; set; }

    public string CustomizationMark { get; set; }

    public List<string> PrizeLocalization { get; set; }

    public string UnlockConditionLocalization { get; set; }
}
