/*
 * Scene-wide controller for currency effects, with its animator, target and transition arrays
 * indexed by the Currency value. FadeIn shows a currency's icon, and further calls refresh a
 * holding timer instead of fading in again. A coroutine counts the timer down in checkingTime
 * steps and fades the icon out when it reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CalviNor.UIAnimation;
using UnityEngine.UI;
using CalviNor;
using Spine.Unity;
using Spine;
using Event = Spine.Event;

public class CurrencyAnimation : SceneInstance<CurrencyAnimation>
{
    [SerializeField]
    protected ScalingAnimator[] currencyAnimators;

    [SerializeField]
    protected Transform[] targets;

    [SerializeField]
    protected UITweenFadeCrossAnimation[] transitions;

    [SerializeField]
    protected float holdingTime = 2f;

    /// <summary>
    /// Seconds each icon still stays visible; a value above 0 means a countdown coroutine is
    /// already running for that currency.
    /// </summary>
    protected Dictionary<Currency,float> iconHoldingTime = new Dictionary<Currency,float>();
    private float checkingTime = 0.2f;

    private void Awake()
    {
        instance = this;
    }

    public Vector3 GetTarget(Currency type)
    {
        return targets[(int)type].position;
    }

    public void Play(Currency type)
    {
        currencyAnimators[(int)type].Play();
    }

    public void FadeIn(Currency type)
    {
        // Coin and BlueCoin never get a fade icon.
        if(type != Currency.Coin && type != Currency.BlueCoin)
        {
            int index = (int)type;
            // A refresh only resets the timer, so at most one coroutine runs per currency.
            if(iconHoldingTime.ContainsKey(type) && iconHoldingTime[type] > 0)
            {
                iconHoldingTime[type] = holdingTime;
            }
            else
            {
                if(!transitions[index].gameObject.activeSelf)
                {
                    transitions[index].gameObject.SetActive(true);
                }
                transitions[index].FadeIn();
                iconHoldingTime[type] = holdingTime;
                StartCoroutine(WaitingForCollect(type));
            }
        }
    }

    private IEnumerator WaitingForCollect(Currency type)
    {
        while(iconHoldingTime[type] > 0)
        {
            yield return new WaitForSeconds(checkingTime);
            // With holdingTime 2 and a step of 0.2, the icon fades out after about ten waits,
            // roughly two seconds after the last FadeIn.
            iconHoldingTime[type] -= checkingTime;
        }
        FadeOut(type);
    }

    public void FadeOut(Currency type)
    {
        transitions[(int)type].FadeOut();
    }
}
