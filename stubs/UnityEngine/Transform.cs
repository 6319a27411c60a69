// Stand-in for UnityEngine (transform hierarchy): Transform and RectTransform with local/world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform m_Parent;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get => m_Parent;
            set => SetParent(value);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            lock (children) return children[index];
        }

        internal Transform[] Kids()
        {
            lock (children) return children.ToArray();
        }

        internal void Unlink(Transform child)
        {
            lock (children) children.Remove(child);
        }

        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition);
            set => localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 lossyScale => m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);

        public Vector3 eulerAngles => rotation.eulerAngles;
        /// <summary>
        /// Only right is given here; Unity's Transform also has forward and up.
        /// </summary>
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
            var v = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            AttachTo(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                var ps = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            go.Refresh();
        }

        // Re-links the hierarchy only; world values are not kept.
        internal void AttachTo(Transform p)
        {
            if (m_Parent != null) m_Parent.Unlink(this);
            else PlayerLoop.RemoveRoot(go);
            m_Parent = p;
            if (p != null)
                lock (p.children) p.children.Add(this);
            else if (!go.isAsset) PlayerLoop.AddRoot(go);
        }

        public void SetPositionAndRotation(Vector3 pos, Quaternion rot)
        {
            position = pos;
            rotation = rot;
        }

        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                Transform hit = null;
                foreach (var c in t.Kids())
                    if (c.go.name == part)
                    {
                        hit = c;
                        break;
                    }
                if (hit == null) return null;
                t = hit;
            }
            return t;
        }
    }

    /// <summary>
    /// Empty here, unlike Unity's RectTransform, which adds rect, anchors, pivot and sizeDelta.
    /// </summary>
    public sealed class RectTransform : Transform
    {
    }
}
