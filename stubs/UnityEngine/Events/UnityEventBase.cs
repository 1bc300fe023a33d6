// Stand-in for UnityEngine.Events.UnityEventBase (Unity engine): a list of runtime listeners called in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        // Runtime listeners (AddListener): as in Unity, Instantiate does not copy them, only inspector-set ones.
        [NonSerialized]
        List<Delegate> m_Listeners = new List<Delegate>();

        internal void AddDelegate(Delegate call)
        {
            if (call != null)
                m_Listeners.Add(call);
        }

        internal void RemoveDelegate(Delegate call)
        {
            // Removes every registration of the same method on the same target, as Unity does.
            m_Listeners.RemoveAll(d => d.Equals(call));
        }

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }

        // A snapshot, so listeners added or removed while the event runs take effect next time.
        internal Delegate[] Snapshot()
        {
            return m_Listeners.ToArray();
        }
    }
}
