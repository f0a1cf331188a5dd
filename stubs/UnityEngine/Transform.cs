// Stand-in of the Unity engine: Transform and RectTransform, positions kept as plain values.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        internal Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 position
        {
            // Parent rotation and scale are ignored here, unlike Unity: a world position is just
            // the sum of the local positions up the parent chain.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public Transform root { get { var t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
        public int childCount { get { return children.Count; } }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }
        /// <summary>
        /// worldPositionStays is ignored in this stub: localPosition is kept either way, so a true
        /// value does not keep the world position as it does in Unity.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (parentTransform == newParent) return;
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else GameObject.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!gameObject.destroyed) GameObject.roots.Add(gameObject);
            if (!gameObject.destroyed && was != gameObject.activeInHierarchy) gameObject.NotifyActive(!was);
        }

        /// <summary>The world is open: a child past the end is created blank.</summary>
        public Transform GetChild(int index)
        {
            while (children.Count <= index) new GameObject("Child" + children.Count).transform.SetParent(this, false);
            // Unity throws for an index past the end; this stub never does.
            return children[index];
        }

        /// <summary>The world is open: missing objects along the path are created blank.</summary>
        public Transform Find(string path)
        {
            // Unity's Find returns null for a missing path; this stub never does.
            var t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                var next = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (next == null)
                {
                    next = new GameObject(part).transform;
                    next.SetParent(t, false);
                }
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }

        public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            var list = parentTransform.children;
            list.Remove(this);
            list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public bool IsChildOf(Transform other) { for (var t = this; t != null; t = t.parentTransform) if (t == other) return true; return false; }
        public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null); }
        public void Translate(Vector3 v) { localPosition += v; }
        public void Rotate(Vector3 euler) { localEulerAngles += euler; }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        /// <summary>
        /// Only the world position is added, unlike Unity, which also applies rotation and scale;
        /// InverseTransformPoint below likewise only subtracts it.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) { return position + p; }
        public Vector3 InverseTransformPoint(Vector3 p) { return p - position; }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        internal override Component CloneComponent(GameObject owner)
        {
            var t = (Transform)base.CloneComponent(owner);
            t.children = new List<Transform>();
            t.parentTransform = null;
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            var p = position; var r = rect;
            corners[0] = p + new Vector3(r.x, r.y, 0); corners[1] = p + new Vector3(r.x, r.y + r.height, 0);
            corners[2] = p + new Vector3(r.x + r.width, r.y + r.height, 0); corners[3] = p + new Vector3(r.x + r.width, r.y, 0);
        }
    }
}
