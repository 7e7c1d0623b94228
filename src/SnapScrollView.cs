/*
 * A ScrollRect that settles on a grid. On release, each scrolling axis gets a velocity predicted
 * to coast onto a multiple of snapValue. Once both speeds drop below 15, the content position is
 * rounded to the nearest multiple and a coroutine eases it there over snapDuration. Starting a new
 * drag stops any snap still running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SnapScrollView : ScrollRect {

    protected bool isCheckSnap = false;
    protected bool isSnapping = false;
    /// <summary>
    /// Each component must be nonzero, because positions are divided by it.
    /// </summary>
    [SerializeField] protected Vector2 snapValue = new Vector2(100, 100);
    protected float snapDuration = 0.6f;
    protected IEnumerator snapThread;

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);

        if(isSnapping)
        {
            // The snap coroutine is stopped so it doesn't fight the drag.
            StopCoroutine(snapThread);
            isSnapping = false;
            isCheckSnap = false;
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        isCheckSnap = true;

        float x = 0, y = 0;

        if(horizontal)
        {
            x = CorrectVelocity(velocity.x, snapValue.x, content.anchoredPosition.x);
        }

        if(vertical)
        {
            y = CorrectVelocity(velocity.y, snapValue.y, content.anchoredPosition.y);
        }

        // An axis that can't scroll gets zero velocity.
        velocity = new Vector2(x, y);
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();

        // Both axes are rounded, so x 230 with snap 100 settles at 200.
        if(isCheckSnap && Mathf.Abs(velocity.x) < 15f && Mathf.Abs(velocity.y) < 15f)
        {
            isCheckSnap = false;
            velocity = Vector2.zero;

            Vector2 endPosition = new Vector2(
                Mathf.Round(content.anchoredPosition.x / snapValue.x) * snapValue.x,
                Mathf.Round(content.anchoredPosition.y / snapValue.y) * snapValue.y);

            snapThread = SnapMove(content.anchoredPosition, endPosition);
            isSnapping = true;
            StartCoroutine(snapThread);
        }


    }

    private IEnumerator SnapMove(Vector2 origin, Vector2 target)
    {
        float progress = 0f;
        while(progress < 1f)
        {
            // Each step runs at the end of a frame. The last step can push progress past 1, which
            // Lerp clamps, and the position is then set exactly to the target.
            yield return new WaitForEndOfFrame();
            progress += Time.deltaTime / snapDuration;
            content.anchoredPosition = Vector2.Lerp(origin, target, progress);
        }

        content.anchoredPosition = target;
        isSnapping = false;
    }

    /// <summary>
    /// Velocity decays by decelerationRate per second. The method predicts where v would stop,
    /// rounds that to the nearest snap, and returns the start speed that covers the distance before
    /// slowing to 1. An axis with no speed keeps none, so it snaps from where it is.
    /// </summary>
    protected float CorrectVelocity(float v, float snap, float offset)
    {
        // Zero speed returns early, which also avoids taking the log of 1/0.
        if (v == 0) return 0;
        float log = Mathf.Log(decelerationRate);
        float n = Mathf.Log(1 / Mathf.Abs(v)) / log;
        // With decelerationRate 0.135 (log about -2.0), v 1000 and offset 30: n is about 3.45 and
        // t is about 529.5. That rounds to 500, so snapT is 470 and the return is about 941.
        float t = v * (Mathf.Pow(decelerationRate, n) - 1) / log + offset;
        float snapT = Mathf.Round(t / snap) * snap - offset;
        return 1 - snapT * log;
    }
}
