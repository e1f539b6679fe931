// Stand-in of Unity's engine: Transform (world position adds up the parents'; their rotation and scale are left out).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent => parentTransform;

        public int childCount => children.Count;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        /// <summary>
        /// Local and world angles are the same value here, since a single rotation is kept, unlike
        /// Unity, where localEulerAngles is relative to the parent.
        /// </summary>
        public Vector3 localEulerAngles
        {
            get => eulerAngles;
            set => eulerAngles = value;
        }

        // The list this transform is ordered in: its parent's children, or the scene's roots.
        internal List<Transform> Siblings => parentTransform == null ? EngineHost.roots : parentTransform.children;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent)
        {
            if (ReferenceEquals(parent, parentTransform))
            {
                return;
            }
            Vector3 world = position;
            Siblings.Remove(this);
            parentTransform = parent;
            Siblings.Add(this);
            position = world;
            gameObject.RefreshTree();
        }

        public int GetSiblingIndex() => Siblings.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = Siblings;
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
    }

    public class RectTransform : Transform
    {
    }
}
