// Stand-in for the Spine runtime's Unity layer (spine-unity 3.6): the skeleton components build
// their skeleton from the data asset the host gives them; nothing is rendered.
using Spine;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public SkeletonData skeletonData;

        public SkeletonData GetSkeletonData(bool quiet) { return skeletonData; }
    }

    /// <summary>A skeleton on a UI canvas; built in Awake from its data asset.</summary>
    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;

        public Skeleton Skeleton { get; private set; }

        public bool IsValid { get { return Skeleton != null; } }

        protected virtual void Awake() { Initialize(false); }

        public void Initialize(bool overwrite)
        {
            if ((Skeleton == null || overwrite) && skeletonDataAsset != null && skeletonDataAsset.GetSkeletonData(false) != null)
            {
                Skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false));
            }
        }
    }

    /// <summary>Raises OnRebuild each time it is initialized.</summary>
    public class SkeletonRenderer : MonoBehaviour
    {
        public delegate void SkeletonRendererDelegate(SkeletonRenderer skeletonRenderer);

        public event SkeletonRendererDelegate OnRebuild;

        public void Initialize(bool overwrite)
        {
            if (OnRebuild != null) OnRebuild(this);
        }
    }

    public abstract class SpineAttributeBase : PropertyAttribute
    {
        public string dataField = "";
        public string startsWith = "";
    }
}
