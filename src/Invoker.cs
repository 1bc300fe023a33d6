/*
 * Schedules callbacks to run after a delay or at the end of the current frame, through one static
 * instance set in Awake. Timed calls go into a pending list and join the active list at the start
 * of the next Update. Update counts each one down by scaled or unscaled frame time and runs it
 * once its time reaches zero. End-of-frame calls use coroutines instead and cannot be removed.
 * Remove searches the pending list first, then the active one, and drops the first entry with an
 * equal delegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Invoker : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance's Awake; every static method goes through it, so that Awake must
    /// have run first.
    /// </summary>
    private static Invoker ins;
    class ActionData
    {
        public Action<object> action;
        public object param;
        public float time;
        public bool timeScaleEffected = false;
    }
    List<ActionData> listActions = new List<ActionData>();
    /// <summary>
    /// Entries scheduled during a frame join listActions at the start of the following Update and
    /// are first counted down there.
    /// </summary>
    List<ActionData> listActionsToAdd = new List<ActionData>();

    private void Awake()
    {
        if (ins == null)
        {
            ins = GetComponent<Invoker>();
        }
    }

    private void Update()
    {
        if (listActionsToAdd.Count > 0)
        {
            listActions.AddRange(listActionsToAdd);
            listActionsToAdd.Clear();
        }
        if (listActions.Count == 0)
        {
            return;
        }
        // Runs over a copy, so a callback may Remove entries; one removed earlier in this frame is
        // skipped.
        foreach (var data in listActions.ToArray())
        {
            if (!listActions.Contains(data))
            {
                continue;
            }
            if (data.timeScaleEffected)
            {
                data.time -= Time.deltaTime;
            }
            else
            {
                data.time -= Time.unscaledDeltaTime;
            }

            // Example: a time of 0.5 with frames of 0.2 drops to 0.3, then 0.1, then -0.1, and
            // fires on the third frame.
            if (data.time <= 0)
            {
                // Removed before its callback runs, so a callback that throws does not stay and fire
                // again every frame.
                listActions.Remove(data);
                data.action(data.param);
            }
        }

    }
    public static void invokeLaterFrame(Action action)
    {
        ins.insInvokeLaterFrame(action);
    }
    public static void invokeLaterFrame(Action<object> action, object param)
    {
        ins.insInvokeLaterFrame(action, param);
    }

    private void insInvokeLaterFrame(Action action)
    {
        StartCoroutine(invokeLater(action));
    }

    private void insInvokeLaterFrame(Action<object> action, object param)
    {
        StartCoroutine(invokeLater(action, param));
    }
    IEnumerator invokeLater(Action action)
    {
        // WaitForEndOfFrame runs the action after this frame's rendering, not in the next Update.
        yield return new WaitForEndOfFrame();
        action();
    }
    IEnumerator invokeLater(Action<object> action, object param)
    {
        yield return new WaitForEndOfFrame();
        action(param);
    }

    public static void invoke(Action<object> action, float time, object param = null, bool timeScaleEffected = false)
    {
        ins.inInvoke(action, param, time, timeScaleEffected);
    }
    /// <summary>
    /// The wrapper is a new Action&lt;object&gt;, so Remove cannot find it by the original
    /// delegate; the param is passed but not used.
    /// </summary>
    public static void invoke(Action action, float time, object param = null, bool timeScaleEffected = false)
    {
        ins.inInvoke(delegate
        {
            action();
        }, param, time, timeScaleEffected);
    }

    private void inInvoke(Action<object> action, object param, float time, bool timeScaleEffected)
    {
        var data = new ActionData();
        data.action = action;
        data.param = param;
        data.time = time;
        data.timeScaleEffected = timeScaleEffected;
        listActionsToAdd.Add(data);
    }

    internal static bool Remove(Action<object> action)
    {
        bool result = false;
        ins.inRemove(action, out result);
        return result;
    }

    private void inRemove(Action<object> action, out bool success)
    {
        success = false;
        for (int i = 0; i < listActionsToAdd.Count; i++)
        {
            if (listActionsToAdd[i].action == action)
            {
                listActionsToAdd.RemoveAt(i);
                success = true;
                return;
            }
        }
        for (int i = 0; i < listActions.Count; i++)
        {
            if (listActions[i].action == action)
            {
                listActions.RemoveAt(i);
                success = true;
                return;
            }
        }
    }

    /// <summary>
    /// Counts only active entries; pending ones are not included.
    /// </summary>
    internal static int CallBackCount()
    {
        return ins.listActions.Count;
    }
}
