// Stand-in for UnityEngine.Resources (Unity engine): serves the assets the host registered under Resources paths.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, List<Object>> s_Assets = new Dictionary<string, List<Object>>();
        static readonly List<Object> s_All = new List<Object>();

        static string Normalize(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim('/');
        }

        // Stand-in only: the host registers an asset under a path. A GameObject's whole tree becomes an asset.
        public static void Register(string path, Object asset)
        {
            if (Object.IsNull(asset))
                return;
            string key = Normalize(path);
            if (string.IsNullOrEmpty(asset.name))
            {
                int slash = key.LastIndexOf('/');
                asset.name = slash < 0 ? key : key.Substring(slash + 1);
            }
            GameObject go = asset as GameObject;
            if (go != null)
                MarkAsset(go);
            List<Object> list;
            if (!s_Assets.TryGetValue(key, out list))
            {
                list = new List<Object>();
                s_Assets[key] = list;
            }
            if (!list.Contains(asset))
                list.Add(asset);
            if (!s_All.Contains(asset))
                s_All.Add(asset);
        }

        static void MarkAsset(GameObject go)
        {
            go.m_IsAsset = true;
            go.m_SceneHandle = 0;
            foreach (Transform child in go.m_Transform.m_Children)
                MarkAsset(child.m_GameObject);
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        // The first asset at the path of the type (a component type finds it on a registered GameObject).
        public static Object Load(string path, Type systemTypeInstance)
        {
            List<Object> list;
            if (!s_Assets.TryGetValue(Normalize(path), out list))
                return null;
            foreach (Object o in list)
                if (!Object.IsNull(o) && systemTypeInstance.IsInstanceOfType(o))
                    return o;
            if (typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                foreach (Object o in list)
                {
                    GameObject go = o as GameObject;
                    if (!Object.IsNull(go))
                    {
                        Component c = go.GetComponent(systemTypeInstance);
                        if (c != null)
                            return c;
                    }
                }
            }
            return null;
        }

        // Every object of the type: scene objects (inactive too), prefabs and other registered assets.
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object o in FindObjectsOfTypeAll(typeof(T)))
                result.Add((T)o);
            return result.ToArray();
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            // The scene's objects first, then the assets' (Unity leaves the order open).
            List<Object> result = new List<Object>();
            GameObject[] all = GameObject.s_All.ToArray();
            for (int pass = 0; pass < 2; pass++)
                foreach (GameObject go in all)
                {
                    if (go.m_Destroyed || go.IsAsset != (pass == 1))
                        continue;
                    if (type.IsInstanceOfType(go))
                        result.Add(go);
                    foreach (Component c in go.m_Components)
                        if (!c.m_Destroyed && type.IsInstanceOfType(c))
                            result.Add(c);
                }
            foreach (Object o in s_All)
                if (!Object.IsNull(o) && !(o is GameObject) && type.IsInstanceOfType(o) && !result.Contains(o))
                    result.Add(o);
            return result.ToArray();
        }

        // Assets stay registered, so a later Load finds them again.
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            // The operation finishes here, before it is returned, so a completed handler added
            // later runs at once and isDone is already true; Unity instead unloads in the
            // background and completes the operation on a later frame.
            op.Complete();
            return op;
        }

        internal static void Reset()
        {
            s_Assets.Clear();
            s_All.Clear();
        }
    }
}
