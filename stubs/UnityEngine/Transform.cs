// Stands in for Unity's Transform and RectTransform API (hierarchy, positions, scale, rect size); it is not the engine.
// Every object here carries a RectTransform, as UI objects do in Unity; nothing here rotates.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 m_LocalPosition;
        Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 position
        {
            get { return m_Parent is null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Vector3 lossyScale { get { return m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

        public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = p - position, s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        #region Hierarchy
        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent)) return;
            Vector3 p = position, s = lossyScale;
            bool was = go.activeInHierarchy;
            Link(parent);
            if (worldPositionStays)
            {
                position = p;
                Vector3 ps = parent is null ? Vector3.one : parent.lossyScale;
                m_LocalScale = new Vector3(ps.x == 0 ? s.x : s.x / ps.x, ps.y == 0 ? s.y : s.y / ps.y, ps.z == 0 ? s.z : s.z / ps.z);
            }
            EngineHost.HierarchyChanged(go, was);
        }

        // Re-links without keeping the world position and without lifecycle calls.
        internal void Link(Transform parent)
        {
            if (!(m_Parent is null)) m_Parent.children.Remove(this);
            m_Parent = parent;
            if (!(parent is null)) parent.children.Add(this);
        }

        #endregion
    }

    // Anchors and pivot stay at the centre (neither the game nor the host moves them): the rect is the
    // size about the pivot, and anchoredPosition is the local position.
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        internal Vector2 m_Size = new Vector2(100f, 100f);

        internal RectTransform() { }

        public Rect rect { get { return new Rect(-m_Size.x / 2f, -m_Size.y / 2f, m_Size.x, m_Size.y); } }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size) { m_Size[(int)axis] = size; }
    }
}
