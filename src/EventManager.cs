/*
 * Static string-keyed publish and subscribe, plus a request table with one responder per name.
 * fire calls every listener of a name in registration order. With storeInPool, the payload is kept
 * for the next listener registered through registerIfNotRegister. Request calls the single Func
 * stored by RegisterResponse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EventManager {
    static Dictionary<string, List<Action<object>>> listEventListener = new Dictionary<string, List<Action<object>>>();

    static Dictionary<string, object> eventPool = new Dictionary<string, object>();
    static public void fire(string eventName, object data = null, bool storeInPool = false)
    {
        List<Action<object>> list = null;
        if (!listEventListener.ContainsKey(eventName))
        {
            list = new List<Action<object>>();
            listEventListener.Add(eventName, list);
        }else
        {
            list = listEventListener[eventName];
        } 

        // Iterates the live list, so listeners of this event must not add or remove listeners of
        // the same event during the call; changing a List inside foreach throws.
        foreach (var a in list)
        {
            a(data);
        } 

        if (storeInPool)
        {
            // Dictionary.Add throws on a duplicate key, so a name can be pooled again only after
            // its earlier payload has been delivered.
            eventPool.Add(eventName, data);
        }
    } 

    static public void registerIfNotRegister(string eventType, Action<object> listener)
    {
        List<Action<object>> list = null;
        if (!listEventListener.ContainsKey(eventType)) {
            list = new List<Action<object>>();
            listEventListener.Add(eventType, list);
        } else {
            list = listEventListener[eventType];
        }

        //check
        if (list.Contains(listener)) {
            return;
        }

        list.Add(listener);
        // A pooled payload is delivered one frame later to the first listener that registers after
        // it, then discarded; a later listener scheduled in the same frame finds it gone.
        if (eventPool.ContainsKey(eventType))
        {
            Invoker.invokeLaterFrame(()=> { 
                if (!eventPool.ContainsKey(eventType)) return;
                listener(eventPool[eventType]);
                eventPool.Remove(eventType);
            });
            
        }
    }

    static public void removeListener(string eventType, Action<object> actionToRemove)
    {
        if (!listEventListener.ContainsKey(eventType))
        {
            // An unknown name is logged; a known name without this listener is ignored silently.
            Debug.LogError("can not remove event " + eventType);
            return;
        }
        var list = listEventListener[eventType];
        list.Remove(actionToRemove);
    }

    internal static int GetEventCount()
    {
        // Also counts names that were only fired and never listened to.
        return listEventListener.Count;
    }

    /// <summary>
    /// A copy of the event's listeners (empty when none). Evt keeps its listeners in this registry
    /// and calls them from the copy.
    /// </summary>
    internal static List<Action<object>> CopyListeners(string eventName)
    {
        List<Action<object>> list;
        if (!listEventListener.TryGetValue(eventName, out list))
        {
            return new List<Action<object>>();
        }
        return new List<Action<object>>(list);
    }
    
    

    static Dictionary<string, Func<object, object>> eventListener = new Dictionary<string, Func<object, object>>();
    static public T Request<T>(string eventName, object data = null)
    {
        if (!eventListener.ContainsKey(eventName))
        {
            // With no responder, the request is logged and returns default(T), such as 0 or null.
            Debug.LogError("Request " + eventName + " does not have responder");
            return default(T);

        }
        var listener = eventListener[eventName];
        // The responder's result must be a T, or the cast throws.
        return (T)listener(data);
    }


    static public void RegisterResponse(string eventName, Func<object, object> responsFunc)
    {
        // The first responder wins; later registrations are logged and ignored until
        // RemoveResponse.
        if (eventListener.ContainsKey(eventName))
        {
            Debug.LogError("Request " + eventName + " already have responders");
            return;
        }
        eventListener.Add(eventName, responsFunc);
    }

    static public void RemoveResponse(string eventName)
    {
        eventListener.Remove(eventName);
    }
}
