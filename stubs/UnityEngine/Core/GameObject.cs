// Stand-in for UnityEngine.GameObject (Unity engine): a named, tagged object holding components; active state, Find and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Every live GameObject (scene objects and assets), in creation order.
        internal static readonly List<GameObject> s_All = new List<GameObject>();

        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal int m_SceneHandle;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_IsAsset = AssetScope.Active;
            m_SceneHandle = SceneManagement.SceneManager.ActiveHandle;
            Type transformType = typeof(Transform);
            if (components != null)
            {
                foreach (Type t in components)
                    if (t != null && typeof(RectTransform).IsAssignableFrom(t))
                        transformType = typeof(RectTransform);
            }
            Transform tr = (Transform)Activator.CreateInstance(transformType, true);
            tr.m_GameObject = this;
            m_Transform = tr;
            m_Components.Add(tr);
            s_All.Add(this);
            if (components != null)
            {
                foreach (Type t in components)
                {
                    if (t == null || typeof(Transform).IsAssignableFrom(t))
                        continue;
                    AddComponent(t);
                }
            }
        }

        internal GameObject(string name, bool asset, int sceneHandle, Type transformType)
        {
            this.name = name;
            m_IsAsset = asset;
            m_SceneHandle = sceneHandle;
            Transform tr = (Transform)Activator.CreateInstance(transformType, true);
            tr.m_GameObject = this;
            m_Transform = tr;
            m_Components.Add(tr);
            s_All.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return m_Transform; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf)
                    return false;
                Transform p = m_Transform.m_Parent;
                return p == null || p.m_GameObject.activeInHierarchy;
            }
        }

        // True for prefabs and other assets: they get no messages and belong to no scene.
        internal bool IsAsset
        {
            get { return transform.root.m_GameObject.m_IsAsset; }
        }

        // Messages may run: alive, not an asset.
        internal bool IsLive
        {
            get { return !m_Destroyed && !IsAsset; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is kept as the tag here, and null becomes "Untagged"; Unity rejects a tag
            // that is not defined in its tag manager.
            set { m_Tag = value ?? "Untagged"; }
        }

        /// <summary>
        /// Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error for
        /// others.
        /// </summary>
        public int layer { get; set; }

        public SceneManagement.Scene scene
        {
            get
            {
                if (IsAsset)
                    return default(SceneManagement.Scene);
                return SceneManagement.SceneManager.SceneFromHandle(transform.root.m_GameObject.m_SceneHandle);
            }
        }

        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value)
                return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            bool after = activeInHierarchy;
            if (before == after)
                return;
            if (after)
                EngineLoop.ActivateTree(this);
            else
                EngineLoop.DeactivateTree(this);
        }

        internal void SetSceneRecursive(int handle)
        {
            m_SceneHandle = handle;
            foreach (Transform child in m_Transform.m_Children)
                child.m_GameObject.SetSceneRecursive(handle);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (m_Destroyed)
                return null;
            if (typeof(RectTransform).IsAssignableFrom(componentType))
            {
                if (!(m_Transform is RectTransform))
                    m_Transform.ReplaceWith((Transform)Activator.CreateInstance(componentType, true));
                return m_Transform;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
                return m_Transform;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null)
                        AddComponent(t);
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            if (activeInHierarchy && IsLive)
                EngineLoop.ActivateComponent(c);
            return c;
        }

        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            EngineLoop.RegisterComponent(c);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            CollectComponents(typeof(T), result);
            return result.ToArray();
        }

        internal void CollectComponents<T>(Type type, List<T> result)
        {
            foreach (Component c in m_Components.ToArray())
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    result.Add((T)(object)c);
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                Component c = GetComponent(type);
                if (c != null)
                    return c;
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                Component c = child.m_GameObject.GetComponentInChildren(type, includeInactive);
                if (c != null)
                    return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(typeof(T), includeInactive, result);
            return result.ToArray();
        }

        internal void CollectInChildren<T>(Type type, bool includeInactive, List<T> result)
        {
            if (includeInactive || activeInHierarchy)
                CollectComponents(type, result);
            foreach (Transform child in m_Transform.m_Children.ToArray())
                child.m_GameObject.CollectInChildren(type, includeInactive, result);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInParent(typeof(T), includeInactive);
        }

        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy)
                    continue;
                Component c = t.m_GameObject.GetComponent(type);
                if (c != null)
                    return c;
            }
            return null;
        }

        // ---- messages ----

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = Messages.SendToObject(this, methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- find ----

        // Active scene objects only; "a/b/c" is a path from a root, "/a/b" forces a root.
        public static GameObject Find(string name)
        {
            if (name == null)
                return null;
            if (name.Contains("/"))
            {
                bool rooted = name.StartsWith("/");
                string path = rooted ? name.Substring(1) : name;
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? null : path.Substring(slash + 1);
                foreach (GameObject go in s_All.ToArray())
                {
                    if (go.m_Destroyed || go.IsAsset || !go.activeInHierarchy || go.name != first)
                        continue;
                    if (rooted && go.m_Transform.m_Parent != null)
                        continue;
                    Transform found = rest == null ? go.m_Transform : go.m_Transform.Find(rest);
                    if (found != null && found.m_GameObject.activeInHierarchy)
                        return found.m_GameObject;
                }
                return null;
            }
            foreach (GameObject go in s_All.ToArray())
            {
                if (!go.m_Destroyed && go.name == name && !go.IsAsset && go.activeInHierarchy)
                    return go;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined just gives null in this stub, unlike Unity, which throws for
        /// an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in s_All.ToArray())
            {
                if (!go.m_Destroyed && go.m_Tag == tag && !go.IsAsset && go.activeInHierarchy)
                    return go;
            }
            return null;
        }
    }
}
