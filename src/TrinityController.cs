using System.Collections;
using System.Collections.Generic;
using CalviNor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 三位一體
/// </summary>
public class TrinityController : MonoBehaviour
{
    [SerializeField]
    private Image gold;
    [SerializeField]
    private Image dps;
    [SerializeField]
    private Image runes;
    [SerializeField]
    private TextMeshProUGUI indicatorText;
    [SerializeField]
    private GameObject glowPrefab;

    private bool isInit;
    /// <summary>
    /// One entry per stone, under its package's purchase id (24 dps, 25 gold, 26 runes); the unlock
    /// count is the number of true entries, so it ranges 0 to 3.
    /// </summary>
    private Dictionary<int, bool> ActiveDict = new Dictionary<int, bool>
    {
        {24, false},
        {25, false},
        {26, false},
    };

    private static TrinityController instance;

    // 外框
    private Image frame;
    // 粒子父物件
    private Transform parent;
    // 粒子位置
    private Vector3 position = Vector3.zero;


    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (instance != this) Destroy(gameObject);
        }
    }

    private void OnEnable()
    {
        ActionController.OnStorePurchased += OnStorePurchased;
    }

    private void OnDisable()
    {
        ActionController.OnStorePurchased -= OnStorePurchased;
    }

    public TrinityController Instance => instance;
    public int UnlockCount => GetUnlockCount();


    // Start is called before the first frame update
    void Start()
    {
        isInit = true;

        // 初始化小圖示為關閉
        gold.enabled = dps.enabled = runes.enabled = false;

        // 取得外框物件
        frame = GetComponent<Image>();

        // 初始化外框為關閉
        frame.enabled = false;

        // 清空指示器文字
        indicatorText.text = string.Empty;

        // Keys are copied to a list because setting a value while enumerating the dictionary
        // itself would throw.
        List<int> keys = new List<int>(ActiveDict.Keys);
        foreach (int key in keys)
        {
            // 當購買過時
            // Either the stone's package or its single item (10 dps, 9 gold, 11 runes) lights it.
            if (GameSave.GetPurchaseRecord(key) > 0 || GameSave.GetPurchaseRecord(new[] { 10, 9, 11 }[key - 24]) > 0)
            {
                // 標記開啟狀態
                ActiveDict[key] = true;

                // 執行外框打開的方法
                OnStorePurchased(key);
            }
        }

        // Cleared only after the replay, so later purchases play the tutorial, glow and sound.
        isInit = false;
    }

    /// <summary>
    /// 當Store發出購買事件時
    /// </summary>
    /// <param name="id">分類ID</param>
    private void OnStorePurchased(int id)
    {
        position = Vector3.zero;
        parent = transform;
        bool isTutorial = true;
        bool showTrinity = false;

        // 若為對應id，則標記對應小圖示為開啟
        switch (id)
        {
            // A stone bought alone (9, 10, 11) or as its package (24 to 26) counts once, under the
            // package's id.
            case 10:
            case 24:
                dps.enabled = true;    // 打開對應小圖示
                position = dps.gameObject.transform.position;
                parent = dps.transform;
                ActiveDict[24] = true;  // 紀錄為開啟狀態
                showTrinity = true;
                break;
            case 9:
            case 25:
                gold.enabled = true;   // 打開對應小圖示
                position = gold.gameObject.transform.position;
                parent = gold.transform;
                ActiveDict[25] = true;  // 紀錄為開啟狀態
                showTrinity = true;
                break;
            case 11:
            case 26:
                runes.enabled = true;  // 打開對應小圖示
                position = runes.gameObject.transform.position;
                parent = runes.transform;
                ActiveDict[26] = true;  // 紀錄為開啟狀態
                showTrinity = true;
                break;
            // Any other id leaves showTrinity false, so nothing below runs.
            default:
                isTutorial = false;
                break;
        }


        if (showTrinity)
        {
            // 取得當前開啟數量
            int count = GetUnlockCount();

            if (count > 0)
            {
                // Only the first live unlock shows the tutorial; the frame then turns on after the
                // popup delay instead of at once.
                if (!isInit && count == 1 && isTutorial)
                {
                    // 顯示教學提示
                    StartCoroutine(ShowTutorial());
                }
                else
                {
                    // 打開外框
                    frame.enabled = true;
                }
            }


            // The zero position and the parent check confirm that a matching icon was found before
            // the glow is spawned.
            if (!isInit && position != Vector3.zero && parent != transform)
            {
                // The first unlock gets its glow and sound from StoneEffectDelay after the tutorial
                // is confirmed, so the ones here are for the second unlock onward.
                if (count > 1)
                {
                    // 顯示提示光束
                    Instantiate(glowPrefab, parent);

                    // 顯示音效
                    SoundManager.Instance.Play("Customization_Effect_01", false);
                }
            }


            // The save flag makes the analytics event fire once per save, even though this runs
            // again on each start with three unlocks.
            if (count == 3 && !GameSave.TrinityComplete)
            {
                GameSave.TrinityComplete = true;
                GameAnalyticsManager.Instance.LogDesignEvent("Game:TrinityComplete", -1f);
            }


            // 更新指示器文字
            SetIndicatorText();
        }
    }



    /// <summary>
    /// 更新指示器文字
    /// </summary>
    private void SetIndicatorText()
    {
        int count = GetUnlockCount();

        // 當數量為0
        indicatorText.text = count == 0 ? string.Empty : indicatorText.text;


        // 當數量大於0
        if (count > 0)
        {
            // The animation is skipped during the start-up replay.
            if (!isInit)
            {
                indicatorText.GetComponent<Animator>().speed = 0.1f;
                // 跑動畫
                indicatorText.GetComponent<Animator>().SetTrigger("Pressed");
            }


            // Three or more unlocks write a permanent 3x to DPS, gold and relics and refresh the
            // derived values; one or two unlocks only change the label.
            if (count >= 3)
            {
                // 設置指示文字
                indicatorText.text = "300%";
                // 存取遊戲收益
                GameSave.StoreDPSPermanentMultiplier = 3;   // 存DPS
                GameSave.StoreGoldPermanentMultiplier = 3;  // 存金幣
                GameSave.StoreRelicsPermanentMultiplier = 3; // 存符石


                // 更新數值
                DataCenter.Instance.UpdateData(GameProperty.TotalDPS);        // DPS
                // Boss and chest gold are refreshed separately from plain gold so that all three
                // pick up the new multiplier.
                DataCenter.Instance.UpdateData(GameProperty.GoldAmount);      // 金幣
                DataCenter.Instance.UpdateData(GameProperty.BossGoldAmount);  // 金幣(Boss)
                DataCenter.Instance.UpdateData(GameProperty.ChestGoldAmount); // 金幣(寶箱)
            }
            else
            {
                indicatorText.text = "200%";
            }
        }
    }


    /// <summary>
    /// 取得當前開啟數量
    /// </summary>
    /// <returns>開啟數量</returns>
    private int GetUnlockCount()
    {
        int unlockCount = 0;

        List<int> keys = new List<int>(ActiveDict.Keys);
        foreach (int key in keys)
        {
            if (ActiveDict[key])
            {
                unlockCount++;
            }
        }

        return unlockCount;
    }


    /// <summary>
    /// 顯示教學提示
    /// </summary>
    private IEnumerator ShowTutorial()
    {
        // 創建資料表
        Hashtable popUpInfo = new Hashtable();

        // 寫入
        popUpInfo[PopupProperty.Prefab] = SceneInstance<PopupManager>.Instance.GetPopupPrefab(PopupPrefab.TutorialHints);
        popUpInfo[PopupProperty.Image] = TutorialController.Sprites.GetSpriteByName("icon_tutorial_trinitystone");
        popUpInfo[PopupProperty.Title] = "txt_tutorial_text_11_title";
        popUpInfo[PopupProperty.Description] = "txt_tutorial_text_11";
        // Confirming the popup plays the glow and sound for the first unlock through
        // ShowStoneEffect.
        popUpInfo[PopupProperty.ConfirmButton] = new ButtonFormat("txt_ok", ShowStoneEffect, SpriteAlignment.BottomCenter, false, new Vector3(0f, 100f));
        // 顯示彈跳窗
        SceneInstance<PopupManager>.Instance.ShowPopup(popUpInfo);

        // 等待
        yield return new WaitForSeconds(0.5f);

        // 打開外框
        frame.enabled = true;
    }

    /// <summary>
    /// 顯示轉石效果
    /// </summary>
    private void ShowStoneEffect()
    {
        // 執行延遲動畫
        StartCoroutine(StoneEffectDelay());
    }

    /// <summary>
    /// 等待0.5秒後再執行特效
    /// </summary>
    private IEnumerator StoneEffectDelay()
    {
        // 等待
        yield return new WaitForSeconds(0.5f);

        // The position and parent were set by the last OnStorePurchased call, so a later purchase
        // changes where this glow appears.
        if (!isInit && position != Vector3.zero && parent != transform)
        {
            // 顯示提示光束
            Instantiate(glowPrefab, parent);

            // 顯示音效
            SoundManager.Instance.Play("Customization_Effect_01", false);
        }
    }
}
