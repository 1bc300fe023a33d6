using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Requests and notifications by name, global or addressed to one GameObject. A handler gets the
/// arguments as the object[] the caller passed and returns its answer (or null).
/// Global handlers go when their owner is destroyed; handlers on a GameObject go with that object.
/// A request nobody answers gives null (default for Get&lt;T&gt;).
/// </summary>
public class Req
{
    static Req ins;
    public static Req Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new Req();
            }
            return ins;
        }
    }

    class Handler
    {
        public string key;
        public Func<object[], object> func;
        public GameObject owner;
        public bool hasOwner;
    }

    Dictionary<string, List<Handler>> dicGlobal = new Dictionary<string, List<Handler>>();

    // Keyed by reference: a destroyed GameObject must still find (and drop) its own entry.
    Dictionary<GameObject, Dictionary<string, List<Func<object[], object>>>> dicTarget =
        new Dictionary<GameObject, Dictionary<string, List<Func<object[], object>>>>(ReferenceEqualityComparer.Instance);

    /// <summary>
    /// Global handler for a request, removed when the owner is destroyed (kept for good with a null
    /// owner).
    /// </summary>
    public void RegisterHandle(string key, Func<object[], object> func, GameObject owner)
    {
        if (func == null)
        {
            return;
        }
        bool hasOwner = !ReferenceEquals(owner, null);
        if (hasOwner && owner == null)
        {
            return;
        }
        List<Handler> list;
        if (!dicGlobal.TryGetValue(key, out list))
        {
            list = new List<Handler>();
            dicGlobal.Add(key, list);
        }
        foreach (Handler h in list)
        {
            if (h.func == func && ReferenceEquals(h.owner, owner))
            {
                return;
            }
        }
        Handler handler = new Handler();
        handler.key = key;
        handler.func = func;
        handler.owner = owner;
        handler.hasOwner = hasOwner;
        list.Add(handler);
        if (hasOwner)
        {
            OnDestroyOf(owner, () => RemoveGlobal(handler));
        }
    }

    /// <summary>
    /// Handler for a request addressed to the target (Get(target, ...)); it goes with the target.
    /// </summary>
    public void RegisterHandle(GameObject target, string key, Func<object[], object> func)
    {
        AddToTarget(target, key, func);
    }

    /// <summary>
    /// Listener of a notification addressed to the target (Notify(target, ...)); several may listen
    /// to the same name. They go with the target.
    /// </summary>
    public void RegisterNotify(GameObject target, string key, Func<object[], object> func)
    {
        AddToTarget(target, key, func);
    }

    /// <summary>
    /// Calls every handler of the name on the target, in registration order, and returns the first
    /// answer that is not null (null when none answers or the target has none).
    /// </summary>
    public object Notify(GameObject target, string key, params object[] data)
    {
        object answer = null;
        foreach (Func<object[], object> func in GetTargetHandlers(target, key))
        {
            object result = func(data);
            if (answer == null)
            {
                answer = result;
            }
        }
        return answer;
    }

    /// <summary>
    /// Asks the global handlers in registration order; the first answer that is not null is
    /// returned, null when nobody answers.
    /// </summary>
    public object Get(string key, params object[] data)
    {
        List<Handler> list;
        if (!dicGlobal.TryGetValue(key, out list))
        {
            return null;
        }
        foreach (Handler handler in new List<Handler>(list))
        {
            if ((handler.hasOwner && handler.owner == null) || IsTargetDestroyed(handler.func))
            {
                RemoveGlobal(handler);
                continue;
            }
            object result = handler.func(data);
            if (result != null)
            {
                return result;
            }
        }
        return null;
    }

    /// <summary>
    /// Asks the handlers on the target; the first answer that is not null, or null.
    /// </summary>
    public object Get(GameObject target, string key, params object[] data)
    {
        foreach (Func<object[], object> func in GetTargetHandlers(target, key))
        {
            object result = func(data);
            if (result != null)
            {
                return result;
            }
        }
        return null;
    }

    /// <summary>
    /// Get on the target, typed; default(T) when nobody answers or the answer is not a T.
    /// </summary>
    public T Get<T>(GameObject target, string key, params object[] data)
    {
        object result = Get(target, key, data);
        if (result is T)
        {
            return (T)result;
        }
        return default(T);
    }

    /// <summary>
    /// Global request with a single argument (the handler reads it as data[0]); gives defaultValue
    /// when nobody answers.
    /// </summary>
    public object GetDefaut(string key, object data, object defaultValue = null)
    {
        object result = Get(key, new object[] { data });
        if (result == null)
        {
            return defaultValue;
        }
        return result;
    }

    void AddToTarget(GameObject target, string key, Func<object[], object> func)
    {
        if (target == null || func == null)
        {
            return;
        }
        Dictionary<string, List<Func<object[], object>>> dicKey;
        if (!dicTarget.TryGetValue(target, out dicKey))
        {
            dicKey = new Dictionary<string, List<Func<object[], object>>>();
            dicTarget.Add(target, dicKey);
            OnDestroyOf(target, () => dicTarget.Remove(target));
        }
        List<Func<object[], object>> list;
        if (!dicKey.TryGetValue(key, out list))
        {
            list = new List<Func<object[], object>>();
            dicKey.Add(key, list);
        }
        if (!list.Contains(func))
        {
            list.Add(func);
        }
    }

    /// <summary>
    /// A copy of the live handlers of the name on the target. Entries of a destroyed target, and
    /// handlers of a destroyed component, are dropped here.
    /// </summary>
    List<Func<object[], object>> GetTargetHandlers(GameObject target, string key)
    {
        List<Func<object[], object>> result = new List<Func<object[], object>>();
        if (ReferenceEquals(target, null))
        {
            return result;
        }
        Dictionary<string, List<Func<object[], object>>> dicKey;
        if (!dicTarget.TryGetValue(target, out dicKey))
        {
            return result;
        }
        if (target == null)
        {
            dicTarget.Remove(target);
            return result;
        }
        List<Func<object[], object>> list;
        if (!dicKey.TryGetValue(key, out list))
        {
            return result;
        }
        list.RemoveAll(IsTargetDestroyed);
        result.AddRange(list);
        return result;
    }

    void RemoveGlobal(Handler handler)
    {
        List<Handler> list;
        if (dicGlobal.TryGetValue(handler.key, out list))
        {
            list.Remove(handler);
        }
    }

    static bool IsTargetDestroyed(Func<object[], object> func)
    {
        UnityEngine.Object obj = func.Target as UnityEngine.Object;
        return !ReferenceEquals(obj, null) && obj == null;
    }

    static void OnDestroyOf(GameObject go, Action action)
    {
        DestroyCB destroyCB = go.GetComponent<DestroyCB>();
        if (destroyCB == null)
        {
            destroyCB = go.AddComponent<DestroyCB>();
        }
        destroyCB.AddOnDestroyCB(action);
    }
}
