// Stand-in machinery (no Unity counterpart): Instantiate's deep copy of an object tree, re-pointing references into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Assembly s_StubAssembly = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> s_FieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<string> s_Skip = new HashSet<string>
        {
            "m_InstanceId", "m_Destroyed", "m_GameObject", "m_Order", "m_Awoken", "m_Started", "m_Running",
            "m_Parent", "m_Children"
        };

        sealed class RefComparer : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, bool setPose, Vector3 pos, Quaternion rot)
        {
            if (Object.IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (!ReferenceEquals(parent, null) && parent.m_Destroyed)
                parent = null;

            Dictionary<object, object> map = new Dictionary<object, object>(new RefComparer());
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component)
                srcGo = ((Component)original).m_GameObject;

            if (srcGo == null)
            {
                Object copy = (Object)CreateInstance(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            bool asset = AssetScope.Active;
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject dst = CreateTree(srcGo, asset, map, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs)
                CopyFields(p.Key, p.Value, map);
            dst.name = srcGo.name + "(Clone)";

            Transform st = srcGo.m_Transform;
            Transform dt = dst.m_Transform;
            if (parent == null)
            {
                dt.m_LocalPosition = st.position;
                dt.m_LocalRotation = st.rotation;
                dst.m_SceneHandle = SceneManagement.SceneManager.ActiveHandle;
            }
            else
            {
                dt.m_Parent = parent;
                parent.m_Children.Add(dt);
                dst.SetSceneRecursive(parent.root.m_GameObject.m_SceneHandle);
                if (worldPositionStays)
                {
                    dt.position = st.position;
                    dt.rotation = st.rotation;
                }
            }
            if (setPose)
            {
                dt.position = pos;
                dt.rotation = rot;
            }
            if (dst.IsLive && dst.activeInHierarchy)
                EngineLoop.ActivateTree(dst);
            if (original is GameObject)
                return dst;
            object mapped;
            return map.TryGetValue(original, out mapped) ? (Object)mapped : null;
        }

        static GameObject CreateTree(GameObject src, bool asset, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name, asset, SceneManagement.SceneManager.ActiveHandle, src.m_Transform.GetType());
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = dst;
            map[src.m_Transform] = dst.m_Transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.m_Transform, dst.m_Transform));
            foreach (Component c in src.m_Components.ToArray())
            {
                if (c is Transform || c.m_Destroyed)
                    continue;
                Component copy = (Component)CreateInstance(c.GetType());
                dst.AttachComponent(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.m_Transform.m_Children.ToArray())
            {
                GameObject childCopy = CreateTree(child.m_GameObject, asset, map, pairs);
                childCopy.m_Transform.m_Parent = dst.m_Transform;
                dst.m_Transform.m_Children.Add(childCopy.m_Transform);
            }
            return dst;
        }

        static object CreateInstance(Type t)
        {
            if (t.IsValueType)
                return Activator.CreateInstance(t);
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        static FieldInfo[] FieldsOf(Type type)
        {
            FieldInfo[] result;
            if (s_FieldCache.TryGetValue(type, out result))
                return result;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsLiteral)
                        continue;
                    bool stub = f.DeclaringType.Assembly == s_StubAssembly;
                    if (stub)
                    {
                        if (f.IsDefined(typeof(NonSerializedAttribute), false))
                            continue;
                        if (IsCoreType(f.DeclaringType) && s_Skip.Contains(f.Name))
                            continue;
                    }
                    else if (!IsSerializedField(f))
                    {
                        continue;
                    }
                    list.Add(f);
                }
            }
            result = list.ToArray();
            s_FieldCache[type] = result;
            return result;
        }

        static bool IsCoreType(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject);
        }

        // Unity's rule for game fields: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type.
        static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                return false;
            if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0)
                return false;
            return IsSerializableType(f.FieldType, true);
        }

        static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
                return true;
            if (typeof(Object).IsAssignableFrom(t))
                return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer)
                return false;
            if (t.IsArray)
                return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
            if (t.Assembly == s_StubAssembly)
                return true;
            if (t.Namespace != null && t.Namespace.StartsWith("System"))
                return false;
            if (t.IsGenericTypeDefinition || t.IsAbstract)
                return false;
            return t.GetCustomAttributes(typeof(SerializableAttribute), false).Length > 0;
        }

        // Copies the fields the rules allow from src to dst (same type).
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in FieldsOf(src.GetType()))
            {
                object v = f.GetValue(src);
                f.SetValue(dst, CopyValue(v, map));
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            // A null value stays null in the copy, unlike Unity, whose serializer never keeps null
            // in a serialized field of a plain custom class or an array or List: it gives the
            // clone a new default instance or an empty collection.
            if (v == null)
                return null;
            Object uo = v as Object;
            if (!ReferenceEquals(uo, null))
            {
                object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : v;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal)
                return v;
            Delegate d = v as Delegate;
            if (d != null)
                return CopyDelegate(d, map);
            if (t.IsValueType)
            {
                if (t.Assembly == s_StubAssembly || !IsDeepCopyType(t))
                    return v;
                object boxed = Activator.CreateInstance(t);
                CopyFields(v, boxed, map);
                return boxed;
            }
            object done;
            // The map keeps shared references shared, so two fields that point at one instance
            // point at one copy, unlike Unity, where each serialized field of a plain class gets
            // its own separate copy.
            if (map.TryGetValue(v, out done))
                return done;
            Array arr = v as Array;
            if (arr != null)
            {
                if (arr.Rank != 1)
                    return v;
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                map[v] = copy;
                for (int i = 0; i < arr.Length; i++)
                    copy.SetValue(CopyValue(arr.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList copy = (IList)Activator.CreateInstance(t, src.Count);
                map[v] = copy;
                foreach (object e in src)
                    copy.Add(CopyValue(e, map));
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary src = (IDictionary)v;
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                map[v] = copy;
                foreach (DictionaryEntry e in src)
                    copy[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                return copy;
            }
            if (!IsDeepCopyType(t))
                return v;
            // The copy takes the value's runtime type, unlike Unity, which rebuilds a plain
            // serialized class as the field's declared type and so drops a subclass and its extra
            // fields.
            object obj = CreateInstance(t);
            map[v] = obj;
            CopyFields(v, obj, map);
            return obj;
        }

        // Class and struct instances copied field by field: stand-in types, and [Serializable] types of the game.
        static bool IsDeepCopyType(Type t)
        {
            if (t.Assembly == s_StubAssembly)
                return !t.IsDefined(typeof(CompilerGeneratedAttribute), false);
            if (t.Namespace != null && t.Namespace.StartsWith("System"))
                return false;
            return t.GetCustomAttributes(typeof(SerializableAttribute), false).Length > 0;
        }

        static Delegate CopyDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
            {
                Delegate next = part;
                object target = part.Target;
                object mapped;
                if (target != null && map.TryGetValue(target, out mapped) && !ReferenceEquals(mapped, target))
                {
                    try
                    {
                        next = Delegate.CreateDelegate(part.GetType(), mapped, part.Method);
                    }
                    catch (ArgumentException)
                    {
                        next = part;
                    }
                }
                result = Delegate.Combine(result, next);
            }
            return result;
        }
    }
}
