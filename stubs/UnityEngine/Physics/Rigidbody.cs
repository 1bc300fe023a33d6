// Stand-in for UnityEngine.Rigidbody (Unity engine): a point mass stepped by Physics on each fixed step.
// A non-kinematic body falls with gravity and rests on top of the solid colliders under it; forces change
// only its linear velocity (no spin). MovePosition moves the transform at once.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool useGravity = true;
        Vector3 linearVelocity;
        bool kinematic;
        bool sleeping;
        bool movedThisStep;
        float restTime;

        public Rigidbody()
        {
            Physics.Hook();
            Physics.Register(this);
        }

        public bool isKinematic
        {
            get { return kinematic; }
            set
            {
                if (kinematic != value)
                    WakeUp();
                kinematic = value;
            }
        }

        public Vector3 velocity
        {
            get { return linearVelocity; }
            set
            {
                linearVelocity = value;
                WakeUp();
            }
        }

        public bool IsSleeping() { return sleeping; }

        public void Sleep()
        {
            sleeping = true;
            linearVelocity = Vector3.zero;
        }

        public void WakeUp()
        {
            sleeping = false;
            restTime = 0f;
        }

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
            movedThisStep = true;
            WakeUp();
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (kinematic)
                return;
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force: linearVelocity += force * (Time.fixedDeltaTime / m); break;
                case ForceMode.Acceleration: linearVelocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: linearVelocity += force / m; break;
                case ForceMode.VelocityChange: linearVelocity += force; break;
            }
            WakeUp();
        }

        /// <summary>Like AddForce; the turning part of an off-centre push is not simulated.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
        }

        // One physics step, called by Physics for each body on an active object.
        internal void Step(float dt, Collider[] live)
        {
            if (kinematic)
            {
                sleeping = !movedThisStep;
                movedThisStep = false;
                return;
            }
            movedThisStep = false;
            if (sleeping)
                return;

            if (useGravity)
                linearVelocity += Physics.gravity * dt;
            Transform t = transform;
            t.position = t.position + linearVelocity * dt;

            bool grounded = RestOnSupport(live);
            if (grounded)
            {
                // Friction with the support slows the sliding.
                float keep = Math.Max(0f, 1f - 5f * dt);
                linearVelocity = new Vector3(linearVelocity.x * keep, linearVelocity.y, linearVelocity.z * keep);
            }

            bool slow = linearVelocity.sqrMagnitude < 0.01f;
            if (slow && (grounded || !useGravity))
            {
                restTime += dt;
                if (restTime >= 0.5f)
                    Sleep();
            }
            else
                restTime = 0f;
        }

        // Lifts the body onto the top of any solid collider it sinks into from above; true if it rests on one.
        bool RestOnSupport(Collider[] live)
        {
            Vector3 min = Vector3.zero, max = Vector3.zero;
            bool any = false;
            foreach (Collider own in GetComponentsInChildren<Collider>())
            {
                if (own.isTrigger || !own.IsLive() || own.attachedRigidbody != this)
                    continue;
                Vector3 a, b;
                own.GetWorldBox(out a, out b);
                if (!any) { min = a; max = b; any = true; }
                else { min = Vector3.Min(min, a); max = Vector3.Max(max, b); }
            }
            if (!any)
                return false;

            float centerY = (min.y + max.y) * 0.5f;
            float lift = 0f;
            bool grounded = false;
            foreach (Collider other in live)
            {
                if (other.isTrigger || other.attachedRigidbody == this)
                    continue;
                Vector3 a, b;
                other.GetWorldBox(out a, out b);
                if (min.x > b.x || max.x < a.x || min.z > b.z || max.z < a.z)
                    continue;
                if (centerY < b.y || min.y > b.y + 0.01f)
                    continue;
                grounded = true;
                lift = Math.Max(lift, b.y - min.y);
            }
            if (grounded)
            {
                transform.position = transform.position + new Vector3(0f, lift, 0f);
                if (linearVelocity.y < 0f)
                    linearVelocity = new Vector3(linearVelocity.x, 0f, linearVelocity.z);
            }
            return grounded;
        }
    }
}
