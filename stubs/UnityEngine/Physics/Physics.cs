// Stand-in for UnityEngine.Physics (Unity engine): queries over the colliders' world boxes (ray-vs-box
// slab test, sphere-vs-box overlap) and, after every fixed step, the Rigidbody step and the trigger
// enter/exit messages worked out from overlapping boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // Trigger pairs that overlapped after the previous step.
        static HashSet<ColliderPair> touching = new HashSet<ColliderPair>();

        /// <summary>Makes sure the fixed-step handler is subscribed exactly once (colliders and bodies call this).</summary>
        internal static void Hook()
        {
            EngineLoop.FixedStepDone -= OnFixedStep;
            EngineLoop.FixedStepDone += OnFixedStep;
        }

        // ---------------------------------------------------------------- Raycast

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        /// <summary>The nearest collider box the ray enters within maxDistance; boxes holding the origin are not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero)
                return false;
            bool found = false;
            float best = maxDistance;
            foreach (Collider col in Query(layerMask, queryTriggerInteraction))
            {
                Vector3 min, max;
                col.GetWorldBox(out min, out max);
                float dist;
                Vector3 normal;
                if (!RayBox(origin, dir, min, max, out dist, out normal))
                    continue;
                if (dist > best || (found && dist == best))
                    continue;
                best = dist;
                hitInfo = new RaycastHit(col, origin + dir * dist, normal, dist);
                found = true;
            }
            return found;
        }

        // ---------------------------------------------------------------- OverlapSphere

        /// <summary>Colliders whose box touches the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<Collider> result = new List<Collider>();
            float r2 = radius * radius;
            foreach (Collider col in Query(layerMask, queryTriggerInteraction))
            {
                Vector3 min, max;
                col.GetWorldBox(out min, out max);
                Vector3 closest = Vector3.Min(Vector3.Max(position, min), max);
                if ((closest - position).sqrMagnitude <= r2)
                    result.Add(col);
            }
            return result.ToArray();
        }

        // ---------------------------------------------------------------- internals

        // Live colliders (enabled, on active scene objects) whose layer is in the mask.
        static List<Collider> Query(int layerMask, QueryTriggerInteraction qti)
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider col in LiveColliders())
            {
                // QueryTriggerInteraction.UseGlobal is treated here as Collide, so trigger
                // colliders are hit. Unity's UseGlobal follows Physics.queriesHitTriggers, which
                // also hits triggers by default, but this stub has no such setting to change.
                if (col.isTrigger && qti == QueryTriggerInteraction.Ignore)
                    continue;
                if ((layerMask & (1 << col.gameObject.layer)) == 0)
                    continue;
                list.Add(col);
            }
            return list;
        }

        // Every collider and body ever made (destroyed ones are dropped as they are met).
        static List<Collider> allColliders = new List<Collider>();
        static List<Rigidbody> allBodies = new List<Rigidbody>();

        internal static void Register(Collider c) { allColliders.Add(c); }
        internal static void Register(Rigidbody b) { allBodies.Add(b); }

        // Enabled colliders on active scene objects (not assets), in creation order.
        static Collider[] LiveColliders()
        {
            return Live(allColliders, c => c.enabled);
        }

        static Rigidbody[] LiveBodies()
        {
            return Live(allBodies, b => true);
        }

        static T[] Live<T>(List<T> all, Predicate<T> usable) where T : Component
        {
            List<T> list = new List<T>();
            int keep = 0;
            for (int i = 0; i < all.Count; i++)
            {
                T c = all[i];
                if (c == null || c.gameObject == null)
                    continue;
                all[keep++] = c;
                GameObject go = c.gameObject;
                if (usable(c) && go.IsLive && go.activeInHierarchy)
                    list.Add(c);
            }
            all.RemoveRange(keep, all.Count - keep);
            return list.ToArray();
        }

        // Slab test: distance along the unit direction to where the ray enters the box, and the face normal there.
        static bool RayBox(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, out float dist, out Vector3 normal)
        {
            dist = 0f;
            normal = Vector3.zero;
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            int nearAxis = -1;
            float nearSign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float o = origin[i], d = dir[i], lo = min[i], hi = max[i];
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi)
                        return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                float sign = -1f;
                if (t1 > t2)
                {
                    float tmp = t1; t1 = t2; t2 = tmp;
                    sign = 1f;
                }
                if (t1 > tNear)
                {
                    tNear = t1;
                    nearAxis = i;
                    nearSign = sign;
                }
                if (t2 < tFar)
                    tFar = t2;
                if (tNear > tFar)
                    return false;
            }
            // No hit when the origin is inside the box or the box is behind the ray.
            if (nearAxis < 0 || tNear < 0f)
                return false;
            dist = tNear;
            Vector3 n = Vector3.zero;
            // The normal is always a face of the world axis-aligned box, so for a rotated collider
            // it can differ from the surface normal Unity reports for the real shape.
            n[nearAxis] = nearSign;
            normal = n;
            return true;
        }

        static void OnFixedStep(float dt)
        {
            Collider[] live = LiveColliders();
            Rigidbody[] bodies = LiveBodies();
            foreach (Rigidbody body in bodies)
                body.Step(dt, live);
            UpdateTriggers(live, bodies);
        }

        // Finds the trigger pairs overlapping now and sends OnTriggerEnter for the new ones and
        // OnTriggerExit for the ones that stopped (moved apart, disabled or deactivated; not destroyed).
        // As in Unity, a pair counts only when at least one side has a Rigidbody, and colliders of the
        // same body or the same object never pair.
        static void UpdateTriggers(Collider[] live, Rigidbody[] bodies)
        {
            int n = live.Length;
            List<int> triggers = new List<int>();
            for (int i = 0; i < n; i++)
            {
                if (live[i].isTrigger)
                    triggers.Add(i);
            }
            HashSet<ColliderPair> now = new HashSet<ColliderPair>();
            if (triggers.Count > 0)
            {
                // The Rigidbody each collider belongs to: the first one on its object or up its parents.
                Dictionary<GameObject, Rigidbody> bodyOnObject = new Dictionary<GameObject, Rigidbody>();
                foreach (Rigidbody b in bodies)
                {
                    if (!bodyOnObject.ContainsKey(b.gameObject))
                        bodyOnObject.Add(b.gameObject, b);
                }
                Rigidbody[] bodyOf = new Rigidbody[n];
                List<int> withBody = new List<int>();
                List<int> all = new List<int>();
                for (int i = 0; i < n; i++)
                {
                    all.Add(i);
                    for (Transform t = live[i].transform; t != null; t = t.parent)
                    {
                        Rigidbody rb;
                        if (bodyOnObject.TryGetValue(t.gameObject, out rb))
                        {
                            bodyOf[i] = rb;
                            withBody.Add(i);
                            break;
                        }
                    }
                }

                Vector3[] mins = new Vector3[n], maxs = new Vector3[n];
                bool[] boxed = new bool[n];
                foreach (int i in triggers)
                {
                    Box(live, i, mins, maxs, boxed);
                    foreach (int j in (object)bodyOf[i] != null ? all : withBody)
                    {
                        if (j == i || (live[j].isTrigger && j < i))
                            continue;
                        if ((object)bodyOf[i] != null && ReferenceEquals(bodyOf[i], bodyOf[j]))
                            continue;
                        if (ReferenceEquals(live[i].gameObject, live[j].gameObject))
                            continue;
                        Box(live, j, mins, maxs, boxed);
                        if (mins[i].x > maxs[j].x || maxs[i].x < mins[j].x || mins[i].y > maxs[j].y || maxs[i].y < mins[j].y
                            || mins[i].z > maxs[j].z || maxs[i].z < mins[j].z)
                            continue;
                        now.Add(new ColliderPair(live[i], live[j]));
                    }
                }
            }
            if (now.Count == 0 && touching.Count == 0)
                return;

            List<ColliderPair> ended = new List<ColliderPair>();
            foreach (ColliderPair p in touching)
            {
                if (!now.Contains(p))
                    ended.Add(p);
            }
            List<ColliderPair> started = new List<ColliderPair>();
            foreach (ColliderPair p in now)
            {
                if (!touching.Contains(p))
                    started.Add(p);
            }
            touching = now;

            // Unity sends no exit when a collider inside a trigger is disabled or its object is
            // deactivated, but this stub does send OnTriggerExit for such pairs. Send then skips
            // only a side whose object is no longer active in the hierarchy.
            foreach (ColliderPair p in ended)
            {
                // As in Unity, a destroyed collider sends and gets no exit.
                if (p.a == null || p.b == null)
                    continue;
                Send(p.a, "OnTriggerExit", p.b);
                Send(p.b, "OnTriggerExit", p.a);
            }
            // Only enter and exit messages are sent here, while Unity also sends OnTriggerStay on
            // each step for pairs that stay overlapping.
            foreach (ColliderPair p in started)
            {
                Send(p.a, "OnTriggerEnter", p.b);
                Send(p.b, "OnTriggerEnter", p.a);
            }
        }

        static void Box(Collider[] live, int i, Vector3[] mins, Vector3[] maxs, bool[] boxed)
        {
            if (boxed[i])
                return;
            live[i].GetWorldBox(out mins[i], out maxs[i]);
            boxed[i] = true;
        }

        // Sends the message to the collider's object and, if different, its Rigidbody's object.
        static void Send(Collider self, string message, Collider other)
        {
            if (self == null || self.gameObject == null || !self.gameObject.activeInHierarchy)
                return;
            GameObject go = self.gameObject;
            SendTo(go, message, other);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != go)
                SendTo(body.gameObject, message, other);
        }

        static void SendTo(GameObject go, string message, Collider other)
        {
            try
            {
                go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        struct ColliderPair : IEquatable<ColliderPair>
        {
            public readonly Collider a;
            public readonly Collider b;

            public ColliderPair(Collider x, Collider y)
            {
                if (System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(x) <= System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(y))
                {
                    a = x; b = y;
                }
                else
                {
                    a = y; b = x;
                }
            }

            public bool Equals(ColliderPair o)
            {
                return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            }

            public override bool Equals(object obj) { return obj is ColliderPair && Equals((ColliderPair)obj); }

            public override int GetHashCode()
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
            }
        }
    }
}
