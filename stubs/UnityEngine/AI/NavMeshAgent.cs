// Stand-in for UnityEngine.AI.NavMeshAgent (Unity engine): there is no navigation mesh; the agent walks
// in a straight line to its destination at its speed each frame, stops within stoppingDistance, and
// turns to face where it walks. The world is all walkable and there are no
// off-mesh links.
using System;

namespace UnityEngine.AI
{
    /// <summary>
    /// Moves the agent itself in Update, measuring from its foot (position minus baseOffset). It
    /// reaches full speed on the first frame and turns at once, unlike Unity, which accelerates and
    /// turns at a set angular speed. The velocity setter only stores a value that the next Update
    /// overwrites, whereas Unity's moves the agent. The off-mesh link members do nothing.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public float baseOffset;
        public bool autoTraverseOffMeshLink = true;

        Vector3 target;
        bool moving;
        bool stopped;
        float remaining;
        Vector3 currentVelocity;
        Vector3 wantedVelocity;

        public Vector3 destination
        {
            get { return target; }
            set { SetDestination(value); }
        }

        public bool isStopped
        {
            get { return stopped; }
            set { stopped = value; }
        }

        /// <summary>The velocity of the last move; setting it overrides the value until the next move.</summary>
        public Vector3 velocity
        {
            get { return currentVelocity; }
            set { currentVelocity = value; }
        }

        public Vector3 desiredVelocity { get { return wantedVelocity; } }

        public bool isOnOffMeshLink { get { return false; } }
        public OffMeshLinkData currentOffMeshLinkData { get { return new OffMeshLinkData(); } }
        public void CompleteOffMeshLink() { }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            this.target = target;
            moving = true;
            remaining = Vector3.Distance(FootPosition(), target);
            return true;
        }

        public void ResetPath()
        {
            moving = false;
            remaining = 0f;
            currentVelocity = Vector3.zero;
            wantedVelocity = Vector3.zero;
        }

        /// <summary>Puts the agent at the position at once and drops its path.</summary>
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition + Vector3.up * baseOffset;
            ResetPath();
            return true;
        }

        Vector3 FootPosition()
        {
            return transform.position - Vector3.up * baseOffset;
        }

        void Update()
        {
            if (!moving || stopped)
            {
                currentVelocity = Vector3.zero;
                wantedVelocity = Vector3.zero;
                return;
            }
            Vector3 foot = FootPosition();
            Vector3 to = target - foot;
            float dist = to.magnitude;
            float stopAt = Math.Max(stoppingDistance, 0.0001f);
            if (dist <= stopAt)
            {
                remaining = dist;
                moving = false;
                currentVelocity = Vector3.zero;
                wantedVelocity = Vector3.zero;
                return;
            }
            Vector3 dir = to / dist;
            float dt = Time.deltaTime;
            float step = Math.Min(speed * dt, dist - stoppingDistance);
            if (step < 0f)
                step = 0f;
            transform.position = foot + dir * step + Vector3.up * baseOffset;
            wantedVelocity = dir * speed;
            currentVelocity = dt > 0f ? dir * (step / dt) : Vector3.zero;
            remaining = dist - step;
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (flat.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.LookRotation(flat);
            if (remaining <= stopAt)
            {
                moving = false;
                currentVelocity = Vector3.zero;
                wantedVelocity = Vector3.zero;
            }
        }

        void OnDisable()
        {
            ResetPath();
        }
    }
}
