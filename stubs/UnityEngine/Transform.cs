// Stand-in for the Unity engine's Transform and RectTransform: a real parent/child hierarchy whose
// local and world position, rotation and scale stay consistent through the parent chain.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        Vector3 _localPosition;
        Quaternion _localRotation = Quaternion.identity;
        Vector3 _localScale = Vector3.one;

        internal override void OnCloned()
        {
            base.OnCloned();
            m_Parent = null;
            m_Children = new List<Transform>();
        }

        internal virtual void CopyFrom(Transform other)
        {
            _localPosition = other._localPosition;
            _localRotation = other._localRotation;
            _localScale = other._localScale;
        }

        internal Transform ReplaceWith(Type type)
        {
            var t = (Transform)Activator.CreateInstance(type);
            t.m_GameObject = m_GameObject;
            t.CopyFrom(this);
            t.m_Parent = m_Parent;
            t.m_Children = m_Children;
            foreach (Transform c in m_Children) c.m_Parent = t;
            if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = t;
            m_GameObject.m_Components[m_GameObject.m_Components.IndexOf(this)] = t;
            m_GameObject.m_Transform = t;
            return t;
        }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        public Vector3 localEulerAngles
        {
            get { return _localRotation.eulerAngles; }
            set { _localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? _localPosition : m_Parent.TransformPoint(_localPosition); }
            set { _localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? _localRotation : m_Parent.rotation * _localRotation; }
            set { _localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale
        {
            // Scales multiply axis by axis and rotation is ignored, whereas Unity's lossyScale
            // also accounts for rotations in the parent chain.
            get { return m_Parent == null ? _localScale : Vector3.Scale(m_Parent.lossyScale, _localScale); }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
            return m_Parent == null ? local : m_Parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(_localRotation) * (local - _localPosition);
            return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }

        public int childCount { get { return m_Children.Count; } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            SceneManagement.Scene scene = m_GameObject.scene;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            else m_GameObject.m_Scene = scene;
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                _localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Engine.RefreshLive(m_GameObject);
        }

        internal void DetachFromParent()
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = null;
        }

        public Transform GetChild(int index) { return m_Children[index]; }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.m_Children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }


        public void SetSiblingIndex(int index)
        {
            // A root transform is left where it is here, whereas in Unity SetSiblingIndex on a
            // root reorders it among the scene's root objects.
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(Mathf.Clamp(index, 0, m_Parent.m_Children.Count), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) _localRotation = _localRotation * q;
            else rotation = q * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
    }

    /// <summary>A UI transform; its anchored position is the local x and y of the pivot.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform r)
            {
                anchorMin = r.anchorMin;
                anchorMax = r.anchorMax;
                pivot = r.pivot;
                sizeDelta = r.sizeDelta;
            }
        }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// Size comes from sizeDelta alone and the anchors are ignored, whereas in Unity a rect
        /// whose anchorMin and anchorMax differ also takes a share of the parent's size. Example:
        /// pivot (0.5, 0.5) and sizeDelta (100, 100) give a rect from (-50, -50), 100 by 100.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
    }
}
