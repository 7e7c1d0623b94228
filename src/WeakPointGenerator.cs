/*
 * Spawns and pools the tappable weak points shown while a normal monster is alive, and supplies
 * the round-based size, speed, duration and chance their handlers read. Each timer tick rolls
 * against GetProbability and spawns only when no point is active; ended points return through
 * AddUsableWeakPointObject and are reused before a new prefab is loaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeakPointGenerator : SceneInstance<WeakPointGenerator>
{
    private bool isGenerate;

    public static readonly Vector2 weakPointCenterPosition = new Vector2(0f, 1.5f);

    /// <summary>
    /// Pool of deactivated points; they stay in weakPointList, so WeakPointCount subtracts them to
    /// count the active ones.
    /// </summary>
    private Stack<GameObject> usableWeakPointObject = new Stack<GameObject>();

    private List<WeakPointHandler> weakPointList = new List<WeakPointHandler>();

    // 焦點位置
    private Vector2[] pointList =
    {
        new Vector2(0f, 2.46f),
        new Vector2(0f, 0.88f)
    };

    // 焦點半徑
    private float[] radiusList =
    {
        0.95f,
        1.04f
    };

    //MonoBehavior method 
    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        ActionController.OnMonsterBeKilled += OnMonsterBeKilled;
        // Leaving a boss battle runs the kill handler too, which acts only when the type passed is
        // Normal.
        ActionController.OnLeaveBossBattle += OnMonsterBeKilled;
        ActionController.OnMonsterGenerated += OnMonsterGenerated;
        InGameTimer.TimeUpdateEvent += TimeUpdateEvent;
    }

    private void OnDisable()
    {
        ActionController.OnMonsterBeKilled -= OnMonsterBeKilled;
        ActionController.OnLeaveBossBattle -= OnMonsterBeKilled;
        ActionController.OnMonsterGenerated -= OnMonsterGenerated;

        InGameTimer.TimeUpdateEvent -= TimeUpdateEvent;
    }

    //public properties
    public int WeakPointCount => weakPointList.Count - usableWeakPointObject.Count;



    //public mathods

    /// <summary>
    /// 怪物誕生時
    /// </summary>
    /// <param name="type">怪物類型</param>
    private void OnMonsterGenerated(EnemyType type)
    {
        if (type == EnemyType.Normal) isGenerate = true;
    }

    /// <summary>
    /// 怪物死亡時
    /// </summary>
    /// <param name="type">怪物類型</param>
    private void OnMonsterBeKilled(EnemyType type)
    {
        if (type == EnemyType.Normal)
        {
            isGenerate = false;
            StopAllWeakPoints();
        }
    }

    /// <summary>
    /// 當計時器更新時執行
    /// </summary>
    private void TimeUpdateEvent()
    {
        // Random.Range(0f, 1f) never exceeds 1, so a forced chance of 2 always passes; spawning
        // also needs no point to be active.
        if (isGenerate && Random.Range(0f, 1f) <= GetProbability() && WeakPointCount < 1)
        {
            GenerateWeakPoint();
        }
    }

    /// <summary>
    /// 召喚弱點
    /// </summary>
    public void GenerateWeakPoint()
    {
        Vector3 pos = GetFocusPoint();

        GameObject weakPointObject;
        // Reuse a pooled object first; a popped reference that Unity reports as destroyed is
        // dropped and a new one is created below.
        if (usableWeakPointObject.Count > 0)
        {
            weakPointObject = usableWeakPointObject.Pop();
            if (weakPointObject != null)
            {
                // Scale and position are set before SetActive, because activation runs the
                // handler's OnEnable, which starts moving from the current position.
                weakPointObject.transform.localScale = Vector3.one * GetSize();
                weakPointObject.transform.position = pos;
                weakPointObject.SetActive(true);
                return;
            }
        }

        var prefab = Resources.Load("Prefab/Effect/WeakPointFocus") as GameObject;

        weakPointObject = Instantiate(prefab, pos, transform.rotation);
        weakPointObject.transform.SetParent(transform);
        // New instances are tracked so they can be stopped; they start through OnEnable when
        // instantiated, at their spawn spot.
        weakPointList.Add(weakPointObject.GetComponent<WeakPointHandler>());
        weakPointObject.transform.localScale = Vector3.one * GetSize();
        weakPointObject.transform.position = pos;
    }

    /// <summary>
    /// 取得機率
    /// </summary>
    public float GetProbability()
    {
        // 檢查是否啟用強制弱點效果
        if (DataCenter.Instance.ActiveForceWeakPoint)
        {
            // 設置機率為200%
            return 2;
        }

        // 取得當前難度
        int currentRound = DataCenter.Instance.CurrentStage.CurrentRound;

        // 公式
        var equation = new System.Func<int, float>(x => 0.25f * (1 - (x / 10) * 0.04f));

        // 機率上限(機率越越少越難)
        float upper = equation.Invoke(200);

        // 機率下限
        float lower = 0.8f;

        // Integer division: round 55 gives 0.25 × (1 − 5 × 0.04) = 0.2; round 200 gives the 0.05
        // passed as upper; an artifact modifier of 0.2 adds 0.05 before clamping.
        return Calculation.Clamp(equation.Invoke(currentRound) + DataCenter.Instance.ArtifactEffect.WeakPointFrequencyModifier * 0.25f, upper, lower);
    }

    /// <summary>
    /// 取得速度
    /// </summary>
    public float GetSpeed()
    {
        // 取得當前關卡
        int currentRound = DataCenter.Instance.CurrentStage.CurrentRound;

        // 公式
        var equation = new System.Func<int, float>(x => 1f * (x / 5 * 0.08f));

        // 速度上限
        float upper = 0;

        // 速度下限(速度越高越難)
        float lower = equation.Invoke(200);

        // Integer division: round 12 gives 2 × 0.08 = 0.16; rounds 0 to 4 give 0, so points do not
        // move; a speed modifier of 1 halves the result.
        return Calculation.Clamp(equation.Invoke(currentRound) / (1 + DataCenter.Instance.ArtifactEffect.WeakPointSpeedModifier), upper, lower);
    }

    /// <summary>
    /// 取得持續時間
    /// </summary>
    public float GetDuration()
    {
        // 取得當前關卡
        int currentRound = DataCenter.Instance.CurrentStage.CurrentRound;

        // 公式
        var equation = new System.Func<int, float>(x => 7.5f * (1 - (x / 10) * 0.03f));

        // 持續時間上限
        float upper = equation.Invoke(200);

        // 持續時間下限
        float lower = 10;

        // Read by each handler's timer: round 100 gives 7.5 × (1 − 10 × 0.03) = 5.25; round 200
        // gives the 3 passed as upper.
        return Calculation.Clamp(equation.Invoke(currentRound), upper, lower);
    }

    /// <summary>
    /// 取得大小
    /// </summary>
    public float GetSize()
    {
        // 取得當前關卡
        int currentRound = DataCenter.Instance.CurrentStage.CurrentRound;

        // 公式
        var equation = new System.Func<int, float>(x => 1f * (1 - (x / 10) * 0.04f));

        // 大小上限(越小越難)
        float upper = equation.Invoke(150);

        // 大小下限
        float lower = 1;

        // Round 30 gives 1 − 3 × 0.04 = 0.88; round 150 gives the 0.4 passed as upper; the area
        // modifier is added unscaled.
        return Calculation.Clamp(equation.Invoke(currentRound) + DataCenter.Instance.ArtifactEffect.WeakPointAreaModifier * 1f, upper, lower);
    }

    /// <summary>
    /// 取得半徑
    /// </summary>
    public float GetRadius()
    {
        // Fixed radius of the circle around weakPointCenterPosition in which each handler picks
        // its next target.
        return 1.5f;
    }

    /// <summary>
    /// 增加可使用物件
    /// </summary>
    /// <param name="go">可使用的弱點物件</param>
    public void AddUsableWeakPointObject(GameObject go)
    {
        // Called from a handler's EndWeakPoint; the handler stays in weakPointList, so pushing it
        // lowers WeakPointCount by one.
        go.SetActive(false);
        usableWeakPointObject.Push(go);
    }

    /// <summary>
    /// 移除弱點
    /// </summary>
    /// <param name="handler">弱點處理器</param>
    public void RemoveWeakPoint(WeakPointHandler handler)
    {
        if (weakPointList.Contains(handler))
        {
            weakPointList.Remove(handler);
        }
    }

    /// <summary>
    /// 停止所有弱點
    /// </summary>
    public void StopAllWeakPoints()
    {
        for (int i = 0; i < weakPointList.Count; ++i)
        {
            // Only moving points are ended, so a point already pooled is not pushed onto the stack
            // a second time.
            if (weakPointList[i].IsMoving)
            {
                weakPointList[i].EndWeakPoint();
            }
        }
    }

    /// <summary>
    /// 取得焦點位置
    /// </summary>
    public Vector3 GetFocusPoint()
    {
        int pointIndex = Random.Range(0, pointList.Length);
        // pointList and radiusList share the index, so they must stay the same length; index 0
        // gives a point within 0.95 of (0, 2.46).
        return Random.insideUnitCircle * radiusList[pointIndex] + pointList[pointIndex];
    }
}
