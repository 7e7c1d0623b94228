/*
 * Moves one weak point between random targets until its timer runs out or it is tapped, then
 * returns the object to the generator's pool. Enabling starts a run with the generator's duration,
 * each finished leg picks a new target, and the spine skin follows the current language.
 */
using Evmevan;
using Spine.Unity;
using System.Collections.Generic;
using System.Linq;
using CalviNor;
using UnityEngine;

public class WeakPointHandler : MonoBehaviour
{
    private bool isMoving;

    [SerializeField]
    private List<SkinSetting> skinSettings;

    private float modifier = 1f;

    private Vector3 fromPosition;				// 移動出發的位置
    private Vector3 targetPosition;				// 移動目的位置

    // 弱點時間計時器
    private Timer weakpointTimer = null;

    private float count;

    private void OnEnable()
    {
        StartWeakPoint();
    }

    private void OnDisable()
    {
    }

    private void OnDestroy()
    {
        Localization.LocalizeUpdate -= Localize;
        SceneInstance<WeakPointGenerator>.Instance.RemoveWeakPoint(this);
    }

    /// <summary>
    /// 啟用
    /// </summary>
    void Start()
    {
        Localize();
        Localization.LocalizeUpdate += Localize;
    }

    // 開始物件移動
    public void StartWeakPoint()
    {
        // The guard stops a re-enable mid-run from restarting the timer; EndWeakPoint clears it so
        // the next enable starts fresh.
        if (!isMoving)
        {
            isMoving = true;
            WeakpointTimer.Reset(SceneInstance<WeakPointGenerator>.Instance.GetDuration());
            WeakpointTimer.StartTimer();
            Refresh();
        }
    }

    // 結束物件移動
    public void EndWeakPoint()
    {
        EndWeakPoint(0);
    }

    // 結束物件移動
    private void EndWeakPoint(int timerId)
    {
        // Shared end path for the timer, a tap and StopAllWeakPoints; the int parameter lets it
        // subscribe to OnTimeIsUp.
        isMoving = false;
        WeakpointTimer.StopTimer();
        SceneInstance<WeakPointGenerator>.Instance.AddUsableWeakPointObject(gameObject);
    }

    /// <summary>
    /// 觸發弱點
    /// </summary>
    public void OnMouseDown()
    {
        // 停止弱點
        EndWeakPoint(0);

        // 點擊弱點
        SceneInstance<ActionController>.Instance.TapAttack(AttackType.WeakPoint, true);
    }

    private void Update()
    {
        if (isMoving)
        {
            count += Time.deltaTime * modifier;

            // Lerp clamps count at 1, so an overshooting frame lands exactly on the target before
            // Refresh picks the next one.
            transform.position = Vector3.Lerp(fromPosition, targetPosition, count);

            if (count >= 1)
            {
                Refresh();
            }
        }
    }



    private void Refresh()
    {
        fromPosition = transform.position;
        targetPosition = Random.insideUnitCircle * SceneInstance<WeakPointGenerator>.Instance.GetRadius() + WeakPointGenerator.weakPointCenterPosition;

        // Dividing speed by distance makes every leg move at the same rate: distance 2 at speed
        // 0.16 gives 0.08 per second, so the leg takes 12.5 seconds.
        modifier = (1 / Vector3.Distance(fromPosition, targetPosition)) * SceneInstance<WeakPointGenerator>.Instance.GetSpeed();
        count = 0;
    }

    private void Localize()
    {
        LanguageCode currentLanguageCode = Language.CurrentLanguage();
        var spine = GetComponentInChildren<SkeletonGraphic>();

        // ToDictionary throws on a repeated language code, so each code may appear once in
        // skinSettings; with no match the skin is left unchanged.
        IDictionary<string, string> skinDictionary = skinSettings.ToDictionary(o => o.code.ToString(), x => x.skinName);

        if (skinDictionary.ContainsKey(currentLanguageCode.ToString()))
        {
            spine.Skeleton.SetSkin(skinDictionary[currentLanguageCode.ToString()]);
        }
    }


    public bool IsMoving => isMoving;


    public Timer WeakpointTimer
    {
        get
        {
            // Created once, so EndWeakPoint is subscribed once; StartWeakPoint resets it with
            // GetDuration before each run.
            if (weakpointTimer == null)
            {
                weakpointTimer = new Timer(7.5f);
                weakpointTimer.OnTimeIsUp += EndWeakPoint;
            }

            return weakpointTimer;
        }
    }
}
