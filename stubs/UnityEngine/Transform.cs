// Stand-in for the Unity engine: Transform (hierarchy, local and world position, rotation and
// scale), RectTransform and RectTransformUtility.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 m_LocalPosition;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Vector3 m_LocalScale = Vector3.one;

        /// <summary>
        /// This stub has a getter only. Unity's parent also has a setter, which acts like
        /// SetParent(value) with the world placement kept.
        /// </summary>
        public Transform parent
        {
            get { return m_Parent; }
        }

        public int childCount { get { return children.Count; } }

        public void SetAsLastSibling()
        {
            if (m_Parent == null) return;
            m_Parent.children.Remove(this);
            m_Parent.children.Add(this);
        }

        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }

        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set
            {
                // Like Unity, a rotation of zero length (such as new Quaternion(0, 0, 0, 0)) is taken as none.
                if (value.x == 0 && value.y == 0 && value.z == 0 && value.w == 0) value = Quaternion.identity;
                m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
            }
        }

        /// <summary>
        /// Unity makes lossyScale public, but here it is internal. It multiplies the local scales
        /// up the parent chain component by component and leaves out rotation.
        /// </summary>
        internal Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 local = m_LocalRotation * Vector3.Scale(m_LocalScale, position) + m_LocalPosition;
            return m_Parent == null ? local : m_Parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 inParent = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            return Vector3.Scale(Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition), Inverse(m_LocalScale));
        }

        private static Vector3 Inverse(Vector3 s)
        {
            return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// Moves this object under parent, keeping its world placement or its local one, and sends
        /// the activation messages when that changes whether it is active in the hierarchy.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            SetParentQuiet(parent, worldPositionStays);
            Engine.ActivationChanged(gameObject, was);
        }

        internal void SetParentQuiet(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (m_Parent != null) m_Parent.children.Remove(this);
            m_Parent = parent;
            if (parent != null) parent.children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            m_LocalScale = parent == null ? scale : Vector3.Scale(scale, Inverse(parent.lossyScale));
        }

        internal virtual void CopyTo(Transform target)
        {
            target.m_LocalPosition = m_LocalPosition;
            target.m_LocalRotation = m_LocalRotation;
            target.m_LocalScale = m_LocalScale;
        }

        /// <summary>Puts replacement in this transform's place, as adding a RectTransform does.</summary>
        internal void ReplaceWith(Transform replacement)
        {
            CopyTo(replacement);
            replacement.m_Parent = m_Parent;
            if (m_Parent != null) m_Parent.children[m_Parent.children.IndexOf(this)] = replacement;
            replacement.children.AddRange(children);
            foreach (Transform child in children) child.m_Parent = replacement;
            gameObject.Attach(replacement);
        }
    }

    public sealed class RectTransform : Transform
    {
        private Vector2 m_SizeDelta = new Vector2(100, 100);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        /// <summary>The position of the pivot within the parent; anchors are not modelled.</summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

        public Rect rect
        {
            get { return new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); }
        }

        /// <summary>Bottom left, top left, top right and bottom right, in world space.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0));
            fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0));
            fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
            fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0));
        }

        internal override void CopyTo(Transform target)
        {
            base.CopyTo(target);
            if (target is RectTransform rt)
            {
                rt.m_SizeDelta = m_SizeDelta;
                rt.m_Pivot = m_Pivot;
            }
        }
    }

    public sealed class RectTransformUtility
    {
        /// <summary>Screen space is world space here: one unit a pixel, no camera projection.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return worldPoint;
        }
    }
}
