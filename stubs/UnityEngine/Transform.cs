// Part of the stand-in for Unity's engine: Transform and RectTransform (hierarchy, sibling order, local/world pose).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p) { return Div(Quaternion.Inverse(rotation) * (p - position), lossyScale); }
        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this) return;
            EngineHost.hierarchyVersion++;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = go.activeInHierarchy;
            int scene = root.go.sceneHandle;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            else go.sceneHandle = scene;
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = p == null ? scale : Div(scale, p.lossyScale);
            }
            bool now = go.activeInHierarchy;
            if (was && !now) EngineHost.Deactivate(go);
            else if (!was && now) EngineHost.Activate(go);
        }

        public int GetSiblingIndex() { return parentT == null ? EngineHost.RootIndex(this) : parentT.children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place in this stub, while Unity's SetSiblingIndex also
            // reorders root objects within their scene.
            if (parentT == null) return;
            var list = parentT.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.go.objName == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// This stub keeps a plain field that is not tied to localPosition, while in Unity setting
        /// it moves the rectangle.
        /// </summary>
        public Vector2 anchoredPosition;
    }
}
