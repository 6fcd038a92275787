// Stand-in for Unity's Transform and RectTransform: the hierarchy (parent, children, Find) and
// positions that are only held, since nothing is rendered. Every object's transform is a RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal readonly HashSet<string> destroyedChildren = new HashSet<string>();
        private Transform _parent;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Adds the parent's position without applying its rotation or scale, unlike Unity,
            // where a parent's scale and rotation also move the child's world position.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (_parent != null) _parent.children.Remove(this);
            _parent = p;
            if (p != null)
            {
                p.children.Add(this);
                if (p.gameObject.inScene != gameObject.inScene) gameObject.MoveInScene(p.gameObject.inScene);
            }
            if (worldPositionStays) position = world;
            gameObject.Activate();
        }

        /// <summary>The direct child of that name, active or not as in Unity; a missing one is made on demand, and a root object
        /// of that name made on demand is adopted (DESIGN.md rule 2).</summary>
        public Transform Find(string n)
        {
            if (n.Contains("/"))
            {
                Transform t = this;
                foreach (string part in n.Split('/')) if ((t = t?.Find(part)) == null) return null;
                return t;
            }
            foreach (Transform child in children) if (child.name == n) return child;
            if (n.EndsWith("(Clone)") || destroyedChildren.Contains(n)) return null;
            GameObject adopted = (gameObject.inScene ? Engine.MadeOnDemand(n) : null) ?? new GameObject(n, gameObject.inScene);
            adopted.transform.SetParent(this, false);
            return adopted.transform;
        }

        public Transform FindChild(string n) { return Find(n); }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        internal void CopyValues(Transform from)
        {
            localPosition = from.localPosition;
            localScale = from.localScale;
            if (this is RectTransform to && from is RectTransform r)
            {
                to.sizeDelta = r.sizeDelta;
                to.anchoredPosition = r.anchoredPosition;
                to.anchorMin = r.anchorMin;
                to.anchorMax = r.anchorMax;
                to.offsetMin = r.offsetMin;
            }
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 offsetMin;

        /// <summary>
        /// Only the width is set, from sizeDelta, with height and position left at 0, unlike Unity,
        /// which works out the rect from the anchors and the parent's size.
        /// </summary>
        public Rect rect { get { return new Rect { width = sizeDelta.x }; } }
    }
}
