/*
 * Keeps this transform on a named bone of a Spine SkeletonGraphic every LateUpdate, using the
 * canvas's reference pixels per unit to convert bone units. Reset checks the graphic and hooks the
 * renderer's rebuild event, so a rebuild clears the cached bone. DoUpdate keeps calling Reset
 * until the graphic is valid, then looks the bone up by name once and reuses it.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using System;

#pragma warning disable 618
[ExecuteInEditMode]
[AddComponentMenu("Spine/BoneFollowerSkeletonGraphics")]
public class BoneFollowerSkeletonGraphic : MonoBehaviour {
	public SkeletonGraphic skeletonGraphic;
	/// <summary>
	/// Setting the graphic through this property, unlike the public field, checks it again and
	/// re-hooks the rebuild event at once.
	/// </summary>
	public SkeletonGraphic SkeletonGraphic {
		get {
			return skeletonGraphic;
		}
		set {
			skeletonGraphic = value;
			Reset();
		}
	}

	[SpineBoneSkeletonGraphics("", "skeletonGraphic")]
	public String boneName = string.Empty;
	public bool followZPosition = true;
	public bool followBoneRotation = true;
	public bool resetOnAwake = true;

	[NonSerialized] public bool valid;
	[NonSerialized] public Bone bone;
	Transform skeletonTransform;

	public void HandleResetRenderer (SkeletonRenderer skeletonRenderer) {
		Reset();
	}

	public void Reset () {
		bone = null;
		valid = skeletonGraphic != null && skeletonGraphic.IsValid;
		if (!valid) return;
		skeletonTransform = skeletonGraphic.transform;
		// Removing the handler before adding it keeps exactly one subscription however often Reset
		// runs.
		skeletonGraphic.GetComponent<SkeletonRenderer>().OnRebuild -= new SkeletonRenderer.SkeletonRendererDelegate(HandleResetRenderer);
		skeletonGraphic.GetComponent<SkeletonRenderer>().OnRebuild += new SkeletonRenderer.SkeletonRendererDelegate(HandleResetRenderer);
	}

	void OnDestroy () {
		if(skeletonGraphic != null)
        skeletonGraphic.GetComponent<SkeletonRenderer>().OnRebuild -= new SkeletonRenderer.SkeletonRendererDelegate(HandleResetRenderer);
	}

	public void Awake () {
		if (resetOnAwake)
			Reset();
	}

	void LateUpdate () {
		DoUpdate();
	}
	public void DoUpdate(){
		if (!valid) {
			Reset();
			return;
		}

		if (bone == null) {
			// An empty bone name makes DoUpdate return quietly every frame instead of logging an
			// error.
			if (boneName == null || boneName.Length == 0) return;
			bone = skeletonGraphic.Skeleton.FindBone(boneName);
			if (bone == null) {
				Debug.LogError("Bone not found: " + boneName, this);
				return;
			}
		}

		Skeleton skeleton = skeletonGraphic.Skeleton;
		// Flipping on exactly one axis mirrors the skeleton and inverts the rotation sign;
		// flipping on both axes cancels out.
		float flip = skeleton.flipX ^ skeleton.flipY ? -1f : 1f;
		Transform thisTransform = this.transform;
		float pixelsPerUnit = skeletonGraphic.canvas.referencePixelsPerUnit;
		// A direct child of the skeleton uses local coordinates: a bone at (0.5, 1) with 100
		// pixels per unit gives a local position of (50, 100).
		if (thisTransform.parent == skeletonTransform) {
			thisTransform.localPosition = new Vector3(bone.worldX * pixelsPerUnit, bone.worldY * pixelsPerUnit, followZPosition ? 0f : thisTransform.localPosition.z);
			if (followBoneRotation) {
				Vector3 euler = thisTransform.localRotation.eulerAngles;
				thisTransform.localRotation = Quaternion.Euler(euler.x, euler.y, bone.WorldRotationX * flip);
			}
		} else {
			// For any other parent, the same point is turned into world space, and the rotation
			// adds the skeleton's own z rotation to the bone's.
			Vector3 targetWorldPosition = skeletonTransform.TransformPoint(new Vector3(bone.worldX * pixelsPerUnit, bone.worldY * pixelsPerUnit, 0f));
			if (!followZPosition) targetWorldPosition.z = thisTransform.position.z;
			thisTransform.position = targetWorldPosition;

			if (followBoneRotation) {
				Vector3 euler = skeletonTransform.rotation.eulerAngles;
				thisTransform.rotation = Quaternion.Euler(euler.x, euler.y, skeletonTransform.rotation.eulerAngles.z + bone.WorldRotationX * flip);
			}
		}
	}
}
