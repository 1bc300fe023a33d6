// Stand-in only (no Unity counterpart): the frame loop the host drives; sends the MonoBehaviour messages in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // Components that may get messages, sorted by [DefaultExecutionOrder] then creation.
        static readonly List<Component> s_Components = new List<Component>();
        static readonly List<Component> s_PendingStart = new List<Component>();
        static readonly List<DestroyEntry> s_DestroyQueue = new List<DestroyEntry>();
        static readonly Dictionary<Type, int> s_OrderCache = new Dictionary<Type, int>();
        static float s_FixedAccumulator;
        static bool s_QuitSent;
        static int s_DeferDepth;
        internal static bool s_InFrame;
        internal static bool s_InEndOfFrame;

        struct DestroyEntry
        {
            public Object obj;
            public float due;
        }

        // Length of one frame in seconds (unscaled).
        public static float frameTime { get; set; } = 1f / 30f;

        // Set by Application.Quit.
        public static bool QuitRequested { get; set; }

        // Raised after each fixed step (after FixedUpdate) with the step length.
        public static event Action<float> FixedStepDone;

        // ---- driving ----

        public static void Frame()
        {
            s_InFrame = true;
            try
            {
                // Each frame lasts exactly frameTime, a length the host sets, whereas Unity
                // measures the real time since the previous frame.
                float dt = frameTime;
                Time.s_FrameCount++;
                Time.s_DeltaTime = dt;
                Time.s_Time += dt;

                RunPendingStarts();

                s_FixedAccumulator += dt;
                float step = Time.fixedDeltaTime;
                // Unlike Unity, no maximum-delta cap limits this loop, so a long frameTime runs
                // every fixed step that fits into it.
                while (step > 0f && s_FixedAccumulator >= step - 1e-6f)
                {
                    s_FixedAccumulator -= step;
                    Time.s_FixedTime += step;
                    Time.s_InFixedStep = true;
                    try
                    {
                        SendAll("FixedUpdate", null, false);
                        Action<float> handler = FixedStepDone;
                        if (handler != null)
                        {
                            foreach (Action<float> h in handler.GetInvocationList())
                            {
                                try { h(step); }
                                catch (Exception e) { Debug.LogException(e); }
                            }
                        }
                    }
                    finally
                    {
                        Time.s_InFixedStep = false;
                    }
                }

                RunPendingStarts();
                SendAll("Update", null, false);
                Scheduler.ResumeCoroutines();
                Scheduler.RunInvokes();
                SendAll("LateUpdate", null, false);

                s_InEndOfFrame = true;
                Scheduler.ResumeEndOfFrame();
                s_InEndOfFrame = false;

                ProcessDestroyQueue();
                SceneManagement.SceneManager.ProcessPendingLoads();
                if (QuitRequested && !s_QuitSent)
                    SendQuit();
            }
            finally
            {
                s_InEndOfFrame = false;
                s_InFrame = false;
            }
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !QuitRequested; i++)
                Frame();
        }

        // Runs frames back to back covering the given (unscaled) seconds.
        public static void Run(float seconds)
        {
            if (seconds <= 0f || frameTime <= 0f)
                return;
            int n = (int)Math.Ceiling(seconds / frameTime - 1e-4);
            RunFrames(Math.Max(1, n));
        }

        // Destroys everything (scene objects and assets), forgets registrations and resets the clock: for tests.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
                    DestroyNow(go);
            }
            foreach (GameObject go in GameObject.s_All.ToArray())
                go.m_Destroyed = true;
            GameObject.s_All.Clear();
            s_Components.Clear();
            s_PendingStart.Clear();
            s_DestroyQueue.Clear();
            Scheduler.Reset();
            Resources.Reset();
            SceneManagement.SceneManager.Reset();
            Time.Reset();
            s_FixedAccumulator = 0f;
            s_DeferDepth = 0;
            QuitRequested = false;
            s_QuitSent = false;
            frameTime = 1f / 30f;
        }

        // ---- quit ----

        internal static void RequestQuit()
        {
            QuitRequested = true;
            if (!s_InFrame && !s_QuitSent)
                SendQuit();
        }

        static void SendQuit()
        {
            s_QuitSent = true;
            SendAll("OnApplicationQuit", null, true);
        }

        // The phone sends the app to the background (true) or brings it back (false): OnApplicationPause.
        public static void SendPause(bool paused)
        {
            SendAll("OnApplicationPause", paused, true);
        }

        // ---- registry ----

        internal static void RegisterComponent(Component c)
        {
            if (c is Transform)
                return;
            Type t = c.GetType();
            int order;
            if (!s_OrderCache.TryGetValue(t, out order))
            {
                object[] attrs = t.GetCustomAttributes(typeof(DefaultExecutionOrder), true);
                order = attrs.Length > 0 ? ((DefaultExecutionOrder)attrs[0]).order : 0;
                s_OrderCache[t] = order;
            }
            c.m_Order = order;
            int i = s_Components.Count;
            while (i > 0 && s_Components[i - 1].m_Order > order)
                i--;
            s_Components.Insert(i, c);
        }

        // ---- activation ----

        // While > 0 (a scene builder is running) Awake/OnEnable wait until the build is done.
        internal static void BeginDefer()
        {
            s_DeferDepth++;
        }

        internal static void EndDefer()
        {
            if (--s_DeferDepth > 0)
                return;
            s_DeferDepth = 0;
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && go.IsLive)
                    ActivateTree(go);
            }
        }

        static bool CanRun(Component c)
        {
            GameObject go = c.m_GameObject;
            return !c.m_Destroyed && go != null && go.IsLive && go.activeInHierarchy;
        }

        // Awake (once) then OnEnable for a component whose object is active in the hierarchy.
        internal static void ActivateComponent(Component c)
        {
            if (s_DeferDepth > 0 || c is Transform || !CanRun(c))
                return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Messages.Call(c, "Awake");
                if (!CanRun(c))
                    return;
            }
            if (c.MessagesEnabled && !c.m_Running)
            {
                c.m_Running = true;
                Messages.Call(c, "OnEnable");
                if (!c.m_Started && !s_PendingStart.Contains(c))
                    s_PendingStart.Add(c);
            }
        }

        internal static void DisableComponent(Component c)
        {
            if (!c.m_Running)
                return;
            c.m_Running = false;
            Messages.Call(c, "OnDisable");
        }

        internal static void ActivateTree(GameObject go)
        {
            if (s_DeferDepth > 0 || go.m_Destroyed || !go.IsLive || !go.activeInHierarchy)
                return;
            foreach (Component c in go.m_Components.ToArray())
                ActivateComponent(c);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                    ActivateTree(child.m_GameObject);
            }
        }

        // OnDisable for everything running in the tree; coroutines of the tree stop.
        internal static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                DisableComponent(c);
                if (c is MonoBehaviour)
                    Scheduler.StopAllCoroutines((MonoBehaviour)c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                DeactivateTree(child.m_GameObject);
        }

        static void RunPendingStarts()
        {
            while (s_PendingStart.Count > 0)
            {
                Component[] batch = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                foreach (Component c in batch)
                    EnsureStarted(c);
            }
        }

        static void EnsureStarted(Component c)
        {
            if (c.m_Started || !c.m_Running || !CanRun(c))
                return;
            c.m_Started = true;
            object r = Messages.Call(c, "Start");
            IEnumerator routine = r as IEnumerator;
            if (routine != null && c is MonoBehaviour)
                Scheduler.StartCoroutine((MonoBehaviour)c, routine);
        }

        // Sends a message to every running component that has it (Start first where still due).
        static void SendAll(string message, object arg, bool includeUnstarted)
        {
            foreach (Component c in s_Components.ToArray())
            {
                if (!c.m_Running || !CanRun(c) || !c.MessagesEnabled)
                    continue;
                if (!Messages.Has(c, message))
                    continue;
                if (!c.m_Started && !includeUnstarted)
                {
                    EnsureStarted(c);
                    if (!c.m_Running || !CanRun(c) || !c.MessagesEnabled)
                        continue;
                }
                bool found;
                Messages.Call(c, message, arg, out found);
            }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            DestroyEntry e;
            e.obj = obj;
            e.due = Time.s_Time + Math.Max(0f, delay);
            s_DestroyQueue.Add(e);
        }

        static void ProcessDestroyQueue()
        {
            if (s_DestroyQueue.Count == 0)
                return;
            List<DestroyEntry> due = new List<DestroyEntry>();
            for (int i = 0; i < s_DestroyQueue.Count; i++)
            {
                if (s_DestroyQueue[i].due <= Time.s_Time + 1e-5f)
                {
                    due.Add(s_DestroyQueue[i]);
                    s_DestroyQueue.RemoveAt(i);
                    i--;
                }
            }
            foreach (DestroyEntry e in due)
            {
                if (!e.obj.m_Destroyed)
                    DestroyNow(e.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
                    return;
                }
                bool live = c.m_GameObject != null && c.m_GameObject.IsLive;
                if (live)
                {
                    DisableComponent(c);
                    if (c.m_Awoken)
                        Messages.Call(c, "OnDestroy");
                }
                ForgetComponent(c);
                if (c.m_GameObject != null)
                    c.m_GameObject.m_Components.Remove(c);
                return;
            }
            if (obj is ScriptableObject)
            {
                Messages.Call(obj, "OnDisable");
                Messages.Call(obj, "OnDestroy");
            }
            obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            bool live = go.IsLive;
            if (live)
            {
                DisableTree(go);
                DestroyMessages(go);
            }
            Transform p = go.m_Transform.m_Parent;
            if (p != null)
                p.m_Children.Remove(go.m_Transform);
            go.m_Transform.m_Parent = null;
            MarkDestroyed(go);
        }

        static void DisableTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                DisableComponent(c);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                DisableTree(child.m_GameObject);
        }

        static void DestroyMessages(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Awoken && !c.m_Destroyed)
                    Messages.Call(c, "OnDestroy");
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                DestroyMessages(child.m_GameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                MarkDestroyed(child.m_GameObject);
            foreach (Component c in go.m_Components)
                ForgetComponent(c);
            go.m_Destroyed = true;
            GameObject.s_All.Remove(go);
        }

        static void ForgetComponent(Component c)
        {
            c.m_Destroyed = true;
            c.m_Running = false;
            if (c is MonoBehaviour)
                Scheduler.ForgetOwner((MonoBehaviour)c);
            s_Components.Remove(c);
            s_PendingStart.Remove(c);
        }
    }
}
