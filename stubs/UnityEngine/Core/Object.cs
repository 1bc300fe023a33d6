// Stand-in for UnityEngine.Object (Unity engine): base of every engine object; names, ids, Instantiate/Destroy and "destroyed equals null".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextInstanceId = 1;

        internal int m_InstanceId;
        internal bool m_Destroyed;
        string m_Name;

        public Object()
        {
            m_InstanceId = s_nextInstanceId++;
        }

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public override string ToString()
        {
            // Gives only the name, unlike Unity, whose ToString adds the object's type in
            // parentheses after the name.
            return name;
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object))
                return false;
            return this == o;
        }

        public override int GetHashCode()
        {
            return m_InstanceId;
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return ObjectCloner.Clone(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return ObjectCloner.Clone(original, null, false, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
                return;
            EngineLoop.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj))
                return;
            EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
                go = ((Component)target).gameObject;
            if (go == null)
                return;
            // Moves the whole hierarchy from its root even when the target is a child, unlike
            // Unity, which acts only on root objects (and components on them) and logs a warning
            // for any other.
            go.transform.root.gameObject.SetSceneRecursive(SceneManagement.SceneManager.DontDestroyOnLoadHandle);
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object o in FindAll(typeof(T), false))
                result.Add((T)o);
            return result.ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in FindAll(type, false))
                return o;
            return null;
        }

        // Scene objects (not assets) of the given type; only active ones unless includeInactive.
        internal static List<Object> FindAll(Type type, bool includeInactive)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (go.m_Destroyed || go.IsAsset)
                    continue;
                if (!includeInactive && !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    result.Add(go);
                foreach (Component c in go.m_Components)
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c))
                        result.Add(c);
                }
            }
            return result;
        }
    }
}
