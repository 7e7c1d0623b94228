/*
 * Copies a Spine slot's alpha onto this object's CanvasGroup, in edit mode as well as play mode.
 * Reset checks that the SkeletonGraphic is usable and hooks the renderer's rebuild so the cached
 * slot is cleared each time it rebuilds. Each LateUpdate finds the slot by name if none is cached,
 * then writes its alpha.
 */
using UnityEngine;
using System;
using Spine;
using Spine.Unity;

[ExecuteInEditMode]
[RequireComponent(typeof(CanvasGroup))]
[AddComponentMenu("Spine/SlotFollowSkeletonGraphic")]
public class SlotFollowerSkeletonGraphic : MonoBehaviour {
    public SkeletonGraphic skeletonGraphic;

    /// <summary>If a slot isn't set in code, slotName is used to find the slot at the beginning.</summary>
    [SpineSlotSkeletonGraphics(dataField = "skeletonGraphic")]
    public string slotName = string.Empty;

    /// <summary>If true, resets the follower when Awake is called.</summary>
    public bool resetOnAwake = true;

    [NonSerialized]
    public bool valid;

    [NonSerialized]
    public Slot slot;

    Transform skeletonTransform;

    public SkeletonGraphic SkeletonGraphic
    {
        get { return skeletonGraphic; }
        set
        {
            skeletonGraphic = value;
            Reset();
        }
    }

    public void HandleResetRenderer(SkeletonRenderer skeletonRenderer)
    {
        Reset();
    }

    public void Reset()
    {
        slot = null;
        // While this is false, DoUpdate calls Reset again every frame.
        valid = skeletonGraphic != null && skeletonGraphic.IsValid;
        if (!valid)
            return;

        skeletonTransform = skeletonGraphic.transform;
        // Removing before adding keeps a single subscription however often Reset runs.
        skeletonGraphic.GetComponent<SkeletonRenderer>().OnRebuild -= HandleResetRenderer;
        skeletonGraphic.GetComponent<SkeletonRenderer>().OnRebuild += HandleResetRenderer;
    }

    void OnDestroy()
    {
        // Unhooks the rebuild handler so the renderer holds no reference to this destroyed
        // follower.
        if (skeletonGraphic != null)
            skeletonGraphic.GetComponent<SkeletonRenderer>().OnRebuild -= HandleResetRenderer;
    }

    public void Awake()
    {
        if (resetOnAwake) Reset();
    }

    void LateUpdate()
    {
        DoUpdate();
    }

    public void DoUpdate()
    {
        if (!valid)
        {
            Reset();
            return;
        }

        if (slot == null)
        {
            // An empty name does nothing and logs nothing.
            if (slotName == null || slotName.Length == 0)
                return;
            // While the slot is missing, the lookup and its error log repeat every frame.
            slot = skeletonGraphic.Skeleton.FindSlot(slotName);
            if (slot == null)
            {
                Debug.LogError("Slot not found: " + slotName, this);
                return;
            }
        }

        // The slot alpha, in 0..1, fades this object and all of its children together.
        GetComponent<CanvasGroup>().alpha = slot.A;
    }
}
