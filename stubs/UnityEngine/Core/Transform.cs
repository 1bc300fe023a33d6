// Stand-in for UnityEngine.Transform (Unity engine): position, rotation and scale in a parent/child hierarchy; children enumerable.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Translate, TransformDirection, Rotate(Vector3), SetSiblingIndex and the matrix
    /// properties have no counterpart in this stub.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        protected Transform()
        {
        }

        public bool hasChanged { get; set; } = true;

        // ---- hierarchy ----

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// Unlike Unity, no OnTransformParentChanged or OnTransformChildrenChanged message is sent
        /// here. EngineLoop is called only when the move changes whether the object is active or
        /// live.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, null) || parent.m_Destroyed)
                parent = null;
            if (parent == m_Parent)
                return;
            if (parent != null && parent.IsChildOf(this))
            {
                Debug.LogError("SetParent: cannot make " + name + " a child of its own child " + parent.name);
                return;
            }
            GameObject go = m_GameObject;
            bool wasActive = go.activeInHierarchy;
            bool wasLive = go.IsLive;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;

            if (m_Parent != null)
            {
                int oldScene = m_Parent.root.m_GameObject.m_SceneHandle;
                m_Parent.m_Children.Remove(this);
                go.m_SceneHandle = oldScene;
                if (m_Parent.root.m_GameObject.m_IsAsset)
                    go.m_IsAsset = true;
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
                go.SetSceneRecursive(parent.root.m_GameObject.m_SceneHandle);
            }
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
            hasChanged = true;

            bool isActive = go.activeInHierarchy;
            bool isLive = go.IsLive;
            if (wasLive && isLive && wasActive != isActive)
            {
                if (isActive)
                    EngineLoop.ActivateTree(go);
                else
                    EngineLoop.DeactivateTree(go);
            }
            else if (!wasLive && isLive && isActive)
            {
                EngineLoop.ActivateTree(go);
            }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null)
                    t = t.m_Parent;
                return t;
            }
        }

        public int childCount { get { return m_Children.Count; } }

        /// <summary>
        /// Unity throws UnityException with this message, while this stub throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count)
                throw new ArgumentOutOfRangeException("index", "Transform child out of bounds");
            return m_Children[index];
        }

        // A child by name, or a path "a/b/c" below this transform; inactive children too.
        public Transform Find(string n)
        {
            if (n == null)
                return null;
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                    continue;
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.m_GameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                    return null;
                current = next;
            }
            return current;
        }

        public bool IsChildOf(Transform parent)
        {
            if (ReferenceEquals(parent, null))
                return false;
            for (Transform t = this; t != null; t = t.m_Parent)
                if (ReferenceEquals(t, parent))
                    return true;
            return false;
        }

        /// <summary>
        /// A transform with no parent gives 0 here, while Unity gives its index among the scene's
        /// root objects.
        /// </summary>
        public int GetSiblingIndex()
        {
            return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this);
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }

        // Turns this object's transform into another Transform type (Transform -> RectTransform).
        internal void ReplaceWith(Transform replacement)
        {
            GameObject go = m_GameObject;
            replacement.m_GameObject = go;
            replacement.name = name;
            replacement.m_LocalPosition = m_LocalPosition;
            replacement.m_LocalRotation = m_LocalRotation;
            replacement.m_LocalScale = m_LocalScale;
            replacement.m_Parent = m_Parent;
            if (m_Parent != null)
            {
                int i = m_Parent.m_Children.IndexOf(this);
                m_Parent.m_Children[i] = replacement;
            }
            replacement.m_Children.AddRange(m_Children);
            foreach (Transform child in m_Children)
                child.m_Parent = replacement;
            m_Children.Clear();
            m_Parent = null;
            int ci = go.m_Components.IndexOf(this);
            go.m_Components[ci] = replacement;
            go.m_Transform = replacement;
            m_Destroyed = true;
        }

        // ---- local values ----

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; hasChanged = true; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; hasChanged = true; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; hasChanged = true; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        // ---- world values ----

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get
            {
                Quaternion r = m_LocalRotation;
                for (Transform t = m_Parent; t != null; t = t.m_Parent)
                    r = t.m_LocalRotation * r;
                return r;
            }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// This multiplies the local scales along the parent chain axis by axis and ignores
        /// rotation. Unity takes lossyScale from the world matrix, so for a rotated child under a
        /// non-uniformly scaled parent the two can differ, and SetParent's worldPositionStays
        /// inherits that difference.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_LocalScale;
                for (Transform t = m_Parent; t != null; t = t.m_Parent)
                    s = Vector3.Scale(t.m_LocalScale, s);
                return s;
            }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        // ---- conversions ----

        static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        Vector3 LocalToParent(Vector3 p)
        {
            return m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
        }

        Vector3 ParentToLocal(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
                position = t.LocalToParent(position);
            return position;
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            if (m_Parent != null)
                position = m_Parent.InverseTransformPoint(position);
            return ParentToLocal(position);
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        // ---- movement ----

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
                localRotation = m_LocalRotation * q;
            else
                rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self)
                localRotation = m_LocalRotation * q;
            else
                rotation = q * rotation;
        }

        public void LookAt(Transform target)
        {
            if (target != null)
                LookAt(target.position, Vector3.up);
        }

        public void LookAt(Transform target, Vector3 worldUp)
        {
            if (target != null)
                LookAt(target.position, worldUp);
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude < 1e-12f)
                return;
            rotation = Quaternion.LookRotation(dir, worldUp);
        }
    }
}
