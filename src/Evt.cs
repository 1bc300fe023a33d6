using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Game event bus. Listeners are kept in EventManager's registry, so an event fired here reaches
/// the EventManager listeners too, and EventManager.fire reaches the listeners added here.
/// Payload given to the listeners: no argument or a null array gives null, one argument arrives as
/// itself, two or more arrive as the object[].
/// </summary>
public class Evt
{
    static Evt ins;
    public static Evt Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new Evt();
            }
            return ins;
        }
    }

    class Listener
    {
        public string evt;
        public Action<object> action;
        public GameObject owner;
    }

    /// <summary>
    /// Listeners added with an owner, per event, so they can be dropped when the owner goes.
    /// </summary>
    Dictionary<string, List<Listener>> dicOwnedListener = new Dictionary<string, List<Listener>>();

    /// <summary>
    /// Listeners run in registration order, from a copy of the list, so a listener may add or
    /// remove listeners of the same event while it runs. A listener whose owner has been destroyed
    /// is removed instead of called.
    /// </summary>
    public void Fire(string evt, params object[] data)
    {
        object payload = null;
        if (data != null && data.Length == 1)
        {
            payload = data[0];
        }
        else if (data != null && data.Length > 1)
        {
            payload = data;
        }

        foreach (Action<object> action in EventManager.CopyListeners(evt))
        {
            Listener owned = FindOwned(evt, action);
            if (owned != null && owned.owner == null)
            {
                RemoveOwned(owned);
                continue;
            }
            action(payload);
        }
    }

    /// <summary>
    /// Adds the listener; it is removed when the owner is destroyed. With no owner (null) it stays.
    /// An owner that is already destroyed adds nothing.
    /// </summary>
    public void AutoRegister(string evt, Action<object> action, GameObject owner)
    {
        if (action == null)
        {
            return;
        }
        bool hasOwner = !ReferenceEquals(owner, null);
        if (hasOwner && owner == null)
        {
            return;
        }
        if (FindOwned(evt, action) != null)
        {
            return;
        }

        EventManager.registerIfNotRegister(evt, action);
        if (!hasOwner)
        {
            return;
        }

        Listener listener = new Listener();
        listener.evt = evt;
        listener.action = action;
        listener.owner = owner;
        List<Listener> list;
        if (!dicOwnedListener.TryGetValue(evt, out list))
        {
            list = new List<Listener>();
            dicOwnedListener.Add(evt, list);
        }
        list.Add(listener);

        DestroyCB destroyCB = owner.GetComponent<DestroyCB>();
        if (destroyCB == null)
        {
            destroyCB = owner.AddComponent<DestroyCB>();
        }
        destroyCB.AddOnDestroyCB(() => RemoveOwned(listener));
    }

    /// <summary>
    /// The listener runs on the next firing of the event only, then is removed.
    /// </summary>
    public void RegisterOnce(string evt, Action<object> action)
    {
        if (action == null)
        {
            return;
        }
        Action<object> once = null;
        once = (object data) =>
        {
            EventManager.removeListener(evt, once);
            action(data);
        };
        EventManager.registerIfNotRegister(evt, once);
    }

    Listener FindOwned(string evt, Action<object> action)
    {
        List<Listener> list;
        if (!dicOwnedListener.TryGetValue(evt, out list))
        {
            return null;
        }
        foreach (Listener listener in list)
        {
            if (listener.action == action)
            {
                return listener;
            }
        }
        return null;
    }

    void RemoveOwned(Listener listener)
    {
        List<Listener> list;
        if (!dicOwnedListener.TryGetValue(listener.evt, out list) || !list.Remove(listener))
        {
            return;
        }
        EventManager.removeListener(listener.evt, listener.action);
    }
}
