// Stand-in for the Unity engine: Transform and RectTransform (hierarchy and local/world TRS maths).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            return Divide(Quaternion.Inverse(rotation) * (p - position), lossyScale);
        }

        // Component by component; a zero scale gives 0.
        internal static Vector3 Divide(Vector3 v, Vector3 s) => new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            Vector3 pos = position, scale = lossyScale; var rot = rotation;
            var wasActive = go.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                localScale = Divide(scale, p == null ? Vector3.one : p.lossyScale);
            }
            if (wasActive != go.activeInHierarchy) { if (wasActive) Engine.Deactivate(go); else Engine.Activate(go); }
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.name == part) { next = c; break; }
                if ((t = next) == null) return null;
            }
            return t;
        }

        internal RectTransform ToRect()
        {
            var r = new RectTransform { go = go, parentT = parentT, children = children, localPosition = localPosition, localRotation = localRotation, localScale = localScale };
            go.components[go.components.IndexOf(this)] = r;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = r;
            foreach (var c in children) c.parentT = r;
            destroyed = true;
            return r;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Stored as plain values that affect nothing else; in Unity both are derived from the
        /// anchors and offsets.
        /// </summary>
        public Vector2 sizeDelta { get; set; }
        public Vector2 offsetMax { get; set; }
        /// <summary>
        /// Maps straight to the x and y of localPosition, ignoring the anchors and pivot that Unity
        /// applies.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
