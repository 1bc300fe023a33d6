// Stand-in machinery (no Unity counterpart): runs coroutines and Invoke/InvokeRepeating timers for the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scheduler
    {
        const int WaitFrame = 0;
        const int WaitTime = 1;
        const int WaitEndOfFrame = 2;
        const int WaitCoroutine = 4;
        const int WaitAsync = 5;
        const int WaitCustom = 6;

        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string name;
            public MethodInfo method;
            public float due;
            public float rate;
            public int frame;
            public bool cancelled;
        }

        internal static void Reset()
        {
            foreach (Coroutine c in s_Coroutines)
            {
                c.m_Stopped = true;
                c.m_Done = true;
            }
            s_Coroutines.Clear();
            s_Invokes.Clear();
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            GameObject go = owner.m_GameObject;
            if (owner.m_Destroyed || go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (go == null ? "" : go.name) + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Routine = routine;
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static int NextFrameTarget()
        {
            return EngineLoop.s_InFrame && !EngineLoop.s_InEndOfFrame ? Time.s_FrameCount : Time.s_FrameCount + 1;
        }

        // Runs the coroutine until its next wait (or its end).
        static void Step(Coroutine co)
        {
            if (co.m_Running)
                return;
            co.m_Running = true;
            try
            {
                while (!co.m_Stopped)
                {
                    IEnumerator top = co.m_Stack.Peek();
                    bool moved;
                    try
                    {
                        moved = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e, co.m_Owner);
                        Finish(co);
                        return;
                    }
                    if (co.m_Stopped)
                        return;
                    if (!moved)
                    {
                        co.m_Stack.Pop();
                        if (co.m_Stack.Count == 0)
                        {
                            Finish(co);
                            return;
                        }
                        continue;
                    }
                    object y = top.Current;
                    co.m_WaitObject = y;
                    co.m_WaitFrame = Time.s_FrameCount;
                    if (y == null)
                    {
                        co.m_WaitKind = WaitFrame;
                        return;
                    }
                    if (y is WaitForSeconds)
                    {
                        co.m_WaitKind = WaitTime;
                        // The wait counts unscaled simulated seconds. Unity scales WaitForSeconds
                        // by Time.timeScale, which this Time has no equivalent of.
                        co.m_WaitUntil = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
                        return;
                    }
                    if (y is WaitForEndOfFrame)
                    {
                        co.m_WaitKind = WaitEndOfFrame;
                        co.m_WaitFrame = NextFrameTarget();
                        return;
                    }

                    if (y is Coroutine)
                    {
                        co.m_WaitKind = WaitCoroutine;
                        return;
                    }
                    if (y is AsyncOperation)
                    {
                        co.m_WaitKind = WaitAsync;
                        return;
                    }
                    if (y is CustomYieldInstruction)
                    {
                        co.m_WaitKind = WaitCustom;
                        return;
                    }
                    if (y is IEnumerator)
                    {
                        co.m_Stack.Push((IEnumerator)y);
                        continue;
                    }
                    co.m_WaitKind = WaitFrame;
                    return;
                }
            }
            finally
            {
                co.m_Running = false;
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stopped = true;
            co.m_Stack.Clear();
        }

        static bool Ready(Coroutine co)
        {
            switch (co.m_WaitKind)
            {
                case WaitFrame:
                    return Time.s_FrameCount > co.m_WaitFrame;
                case WaitTime:
                    return Time.s_FrameCount > co.m_WaitFrame && Time.s_Time >= co.m_WaitUntil;
                case WaitCoroutine:
                    return ((Coroutine)co.m_WaitObject).m_Done;
                case WaitAsync:
                    return ((AsyncOperation)co.m_WaitObject).isDone;
                case WaitCustom:
                    try
                    {
                        return !((CustomYieldInstruction)co.m_WaitObject).keepWaiting;
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e, co.m_Owner);
                        Finish(co);
                        return false;
                    }
                default:
                    return false;
            }
        }

        // After Update: resume coroutines whose wait is over.
        internal static void ResumeCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Stopped || co.m_Running)
                    continue;
                if (co.m_WaitKind == WaitEndOfFrame)
                    continue;
                if (Ready(co) && !co.m_Stopped)
                    Step(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Stopped);
        }

        internal static void ResumeEndOfFrame()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (!co.m_Stopped && !co.m_Running && co.m_WaitKind == WaitEndOfFrame && co.m_WaitFrame <= Time.s_FrameCount)
                    Step(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Stopped);
        }


        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.m_Owner, owner))
                Finish(routine);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                return;
            foreach (Coroutine co in s_Coroutines)
                if (ReferenceEquals(co.m_Owner, owner) && ReferenceEquals(co.m_Routine, routine))
                    Finish(co);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines)
                if (ReferenceEquals(co.m_Owner, owner))
                    Finish(co);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            MethodInfo m = methodName == null ? null : Messages.Find(owner.GetType(), methodName);
            if (m == null || m.GetParameters().Length != 0)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            InvokeEntry e = new InvokeEntry();
            e.owner = owner;
            e.name = methodName;
            e.method = m;
            // The delay uses the same unscaled clock, whereas Unity's Invoke delays follow
            // Time.timeScale.
            e.due = Time.s_Time + Math.Max(0f, time);
            e.rate = repeatRate;
            e.frame = Time.s_FrameCount;
            s_Invokes.Add(e);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (ReferenceEquals(e.owner, owner) && (methodName == null || e.name == methodName))
                    e.cancelled = true;
            s_Invokes.RemoveAll(e => e.cancelled);
        }

        // Cancels everything a destroyed behaviour had running.
        internal static void ForgetOwner(MonoBehaviour owner)
        {
            StopAllCoroutines(owner);
            CancelInvoke(owner, null);
        }

        internal static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                int guard = 0;
                while (!e.cancelled && Time.s_FrameCount > e.frame && Time.s_Time >= e.due && guard++ < 1000)
                {
                    if (e.owner.m_Destroyed)
                    {
                        e.cancelled = true;
                        break;
                    }
                    if (e.rate > 0f)
                        e.due += e.rate;
                    else
                        e.cancelled = true;
                    Messages.Invoke(e.owner, e.method, null);
                }
            }
            s_Invokes.RemoveAll(e => e.cancelled);
        }
    }
}
