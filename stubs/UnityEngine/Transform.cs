// Headless Unity engine stand-in: Transform (hierarchy, local/world position, rotation, scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
                p = t.m_LocalRotation * Vector3.Scale(t.m_LocalScale, p) + t.m_LocalPosition;
            return p;
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            List<Transform> chain = Chain();
            for (int i = chain.Count - 1; i >= 0; i--)
            {
                Transform t = chain[i];
                p = DivScale(Quaternion.Inverse(t.m_LocalRotation) * (p - t.m_LocalPosition), t.m_LocalScale);
            }
            return p;
        }

        public Vector3 InverseTransformVector(Vector3 v)
        {
            List<Transform> chain = Chain();
            for (int i = chain.Count - 1; i >= 0; i--)
                v = DivScale(Quaternion.Inverse(chain[i].m_LocalRotation) * v, chain[i].m_LocalScale);
            return v;
        }

        List<Transform> Chain()
        {
            var chain = new List<Transform>();
            for (Transform t = this; t != null; t = t.m_Parent) chain.Add(t);
            return chain;
        }

        static Vector3 DivScale(Vector3 v, Vector3 s)
            => new Vector3(s.x != 0f ? v.x / s.x : 0f, s.y != 0f ? v.y / s.y : 0f, s.z != 0f ? v.z / s.z : 0f);

        public void Rotate(Vector3 eulers) => localRotation = m_LocalRotation * Quaternion.Euler(eulers);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        // Hierarchy

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public int childCount => m_Children.Count;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent || (p != null && p.IsChildOf(this))) return;
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            int handle = root.m_GameObject.m_SceneHandle;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            else m_GameObject.m_SceneHandle = handle;
            if (worldPositionStays)
            {
                m_LocalPosition = p == null ? wp : p.InverseTransformPoint(wp);
                m_LocalRotation = p == null ? wr : Quaternion.Inverse(p.rotation) * wr;
                m_LocalScale = p == null ? ws : DivScale(ws, p.lossyScale);
            }
            Engine.RefreshTree(m_GameObject);
        }

        public Transform GetChild(int index) => m_Children[index];
        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
                if (t == p) return true;
            return false;
        }

        // name or "a/b/c" path, direct children first level, inactive ones included
        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in cur.m_Children)
                    if (!c.m_Destroyed && c.m_GameObject.name == part) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        internal List<Transform> SubtreeSnapshot()
        {
            var list = new List<Transform>();
            AddSubtree(this, list);
            return list;
        }

        static void AddSubtree(Transform t, List<Transform> list)
        {
            list.Add(t);
            for (int i = 0; i < t.m_Children.Count; i++) AddSubtree(t.m_Children[i], list);
        }

        // Like Unity: walks the live child list by index.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < m_Children.Count; i++) yield return m_Children[i];
        }
    }
}
