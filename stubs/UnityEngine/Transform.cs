// Stands in for UnityEngine.Transform: the parent/child tree and local/world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp = Vector3.zero, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        internal Transform() { }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }

        public Quaternion localRotation { get { return lr; } set { lr = value; } }

        public Vector3 localScale { get { return ls; } set { ls = value; } }

        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value.x, value.y, value.z); } }

        public Vector3 position
        {
            get { return (object)parentT == null ? lp : parentT.TransformPoint(lp); }
            set { lp = (object)parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)parentT == null ? lr : parentT.rotation * lr; }
            set { lr = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }

        internal Vector3 lossyScale { get { return (object)parentT == null ? ls : Mul(parentT.lossyScale, ls); } }

        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }

        public Transform root { get { Transform t = this; while ((object)t.parentT != null) t = t.parentT; return t; } }

        public int childCount { get { return children.Count; } }

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
        /// throws a UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        internal void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == parentT) return;
            for (Transform t = p; t != null; t = t.parentT) if ((object)t == this) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if ((object)parentT != null) parentT.children.Remove(this);
            parentT = p;
            if ((object)p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                ls = (object)p == null ? ws : Div(ws, p.lossyScale);
            }
            Engine.Refresh(go);
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = lp + lr * Mul(ls, p);
            return (object)parentT == null ? q : parentT.TransformPoint(q);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if ((object)parentT != null) p = parentT.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lr) * (p - lp), ls);
        }

        public void Translate(Vector3 translation) { position = position + rotation * translation; }

        // a child by name or by path "a/b"; inside a placeholder a miss makes the blank children
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = t.children.Find(c => c.go.name == part);
                if (next == null)
                {
                    // Unity's Find returns null on any miss. This one returns null only when the
                    // transform Find was called on is not a placeholder; otherwise it creates a
                    // blank child at the missing level and goes on down the path.
                    if (!go.placeholder) return null;
                    next = Placeholder.Blank(t, part, null, null).transform;
                }
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        internal Component FindInChildren(Type type, bool includeInactive)
        {
            Component c = go.GetComponent(type);
            foreach (Transform t in children)
                if (c == null && (includeInactive || t.go.activeFlag)) c = t.FindInChildren(type, includeInactive);
            return c;
        }

        internal void Collect<T>(List<T> list, bool includeInactive) where T : Component
        {
            list.AddRange(go.GetComponents<T>());
            foreach (Transform t in children) if (includeInactive || t.go.activeFlag) t.Collect(list, includeInactive);
        }

        internal void Subtree(List<GameObject> list, bool includeInactive)
        {
            list.Add(go);
            foreach (Transform t in children.ToArray()) if (includeInactive || t.go.activeFlag) t.Subtree(list, includeInactive);
        }

        internal static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        internal static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }
}
