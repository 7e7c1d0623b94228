/*
 * An attribute that marks a string field as a bone name on a SkeletonGraphic, plus helpers that
 * find a bone on a live skeleton or in skeleton data. dataField names the field that holds the
 * graphic.
 */
using Spine;
using Spine.Unity;

public class SpineBoneSkeletonGraphics : SpineAttributeBase {
	public SpineBoneSkeletonGraphics (string startsWith = "", string dataField = "") {
		this.startsWith = startsWith;
		this.dataField = dataField;
	}

	public static Bone GetBone (string boneName, SkeletonGraphic renderer) {
		// Returns null instead of searching when the renderer has no skeleton yet.
		return renderer.Skeleton == null ? null : renderer.Skeleton.FindBone(boneName);
	}

	public static BoneData GetBoneData (string boneName, SkeletonDataAsset skeletonDataAsset) {
		SkeletonData data = skeletonDataAsset.GetSkeletonData(true);
		return data.FindBone(boneName);
	}
}
