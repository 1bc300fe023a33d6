// Stand-in machinery (no Unity counterpart): finds and calls message methods (Awake, Update, SendMessage targets...) by reflection, cached per type.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        // The method named so on the type or a base type (most derived first), public or private; null if none.
        internal static MethodInfo Find(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!s_Cache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                s_Cache[type] = byName;
            }
            MethodInfo found;
            if (byName.TryGetValue(name, out found))
                return found;
            found = null;
            for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
            {
                MethodInfo best = null;
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1)
                        continue;
                    if (best == null || m.GetParameters().Length < best.GetParameters().Length)
                        best = m;
                }
                found = best;
            }
            byName[name] = found;
            return found;
        }

        internal static bool Has(object target, string name)
        {
            return Find(target.GetType(), name) != null;
        }

        // Calls the method if the target has it; exceptions are logged, like the engine does.
        internal static object Call(object target, string name, object arg, out bool found)
        {
            MethodInfo m = Find(target.GetType(), name);
            found = m != null;
            if (m == null)
                return null;
            return Invoke(target, m, arg);
        }

        internal static object Call(object target, string name)
        {
            bool found;
            return Call(target, name, null, out found);
        }

        internal static object Invoke(object target, MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                object a = arg;
                if (a == null && ps[0].ParameterType.IsValueType)
                    a = Activator.CreateInstance(ps[0].ParameterType);
                args = new object[] { a };
            }
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target as Object);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target as Object);
            }
            return null;
        }

        // SendMessage on one GameObject: every component that has the method (inactive objects get nothing).
        internal static bool SendToObject(GameObject go, string name, object arg)
        {
            if (go == null || !go.activeInHierarchy)
                return false;
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed)
                    continue;
                bool found;
                Call(c, name, arg, out found);
                any |= found;
            }
            return any;
        }
    }
}
