// Stand-in for UnityEngine.Collider (Unity engine): a collider is an axis-aligned box in world space
// (its local box scaled by lossyScale, turned by the rotation and placed by the transform); Physics
// queries and trigger enter/exit work on these boxes.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool colliderEnabled = true;
        public bool isTrigger;

        public Collider()
        {
            Physics.Hook();
            Physics.Register(this);
        }

        public bool enabled
        {
            get { return colliderEnabled; }
            set { colliderEnabled = value; }
        }

        /// <summary>The Rigidbody on this object or its nearest parent that has one.</summary>
        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        /// <summary>World-space axis-aligned bounds.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 min, max;
                GetWorldBox(out min, out max);
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        /// <summary>The box in this object's local space; each collider shape overrides it.</summary>
        internal virtual void GetLocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.zero;
        }

        internal void GetWorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 center, size;
            GetLocalBox(out center, out size);
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            Vector3 half = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)) * 0.5f;
            Quaternion rot = t.rotation;
            Vector3 ax = rot * new Vector3(half.x, 0f, 0f);
            Vector3 ay = rot * new Vector3(0f, half.y, 0f);
            Vector3 az = rot * new Vector3(0f, 0f, half.z);
            Vector3 ext = new Vector3(
                Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            Vector3 c = t.TransformPoint(center);
            min = c - ext;
            max = c + ext;
        }

        /// <summary>Enabled, not destroyed and on a scene object (not an asset) active in the hierarchy.</summary>
        internal bool IsLive()
        {
            return this != null && colliderEnabled && gameObject != null && gameObject.IsLive && gameObject.activeInHierarchy;
        }
    }
}
