using Evmevan;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One bingo prize: its frame, what unlocks it and its prizes, each with an icon and its amount.
/// </summary>
public class BingoPrizeCell : MonoBehaviour
{
    [SerializeField] protected Image frame;
    [SerializeField] protected Text description;
    [SerializeField] protected Text condition;
    [SerializeField] protected PrizeReward[] prizes;

    private static SpriteReference sprites;
    private BingoPrizeData data;

    public static SpriteReference Sprites
    {
        get
        {
            if (sprites == null)
            {
                sprites = Resources.Load<SpriteReference>("ImageDic/BingoImages");
            }
            return sprites;
        }
    }

    /// <summary>
    /// Prize slots beyond the prize's list are hidden.
    /// </summary>
    public void SetData(BingoPrizeData data)
    {
        this.data = data;
        frame.sprite = Sprites.GetSpriteByName(data.FrameImage);
        for (int i = 0; i < prizes.Length; i++)
        {
            prizes[i].gameObject.SetActive(i < data.Prizes.Count);
            if (i < data.Prizes.Count)
            {
                prizes[i].Set(Sprites.GetSpriteByName(data.PrizeImage[i]), data.PrizesAmount[i].ToString());
            }
        }
        OnLocalize();
    }

    /// <summary>
    /// Redraws the texts in the current language.
    /// </summary>
    public void OnLocalize()
    {
        description.text = Language.Get(data.Description, "Game");
        condition.text = string.Format(Language.Get(data.UnlockConditionLocalization, "Game"), data.UnlockAmount);
    }
}
