// Host helper: builds objects in code the way the Unity editor would hold them in a scene or prefab.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Wire
{
    /// <summary>The game's layer names (src/CydaFen/Const.cs), given user layers 8.. at host start.</summary>
    public static readonly string[] GameLayers =
    {
        CydaFen.Const.LAYERNAME_ZOMBIE, CydaFen.Const.LAYERNAME_TARGET_ZOMBIE, CydaFen.Const.LAYERNAME_TERRAIN,
        CydaFen.Const.LAYERNAME_GROUND, CydaFen.Const.LAYERNAME_PLAYER, CydaFen.Const.LAYERNAME_WILDLIFE,
        CydaFen.Const.LAYERNAME_PLAYER_INTERACT, CydaFen.Const.LAYERNAME_OBJPICK,
    };

    public static void NameLayers()
    {
        // Entry i gets layer 8 + i, so the first name takes layer 8 and the eighth takes layer 15.
        for (int i = 0; i < GameLayers.Length; i++)
            LayerMask.SetLayerName(8 + i, GameLayers[i]);
    }

    static bool IsUIType(Type t)
    {
        // A type counts as UI if it is RectTransform, anything in the UnityEngine.UI namespace, or
        // any UIBehaviour subclass.
        if (t == typeof(RectTransform)) return true;
        if (t.Namespace == "UnityEngine.UI") return true;
        return typeof(UnityEngine.EventSystems.UIBehaviour).IsAssignableFrom(t);
    }

    /// <summary>New GameObject under parent (RectTransform if parent has one or a UI component is asked for), with the components added.</summary>
    public static GameObject Child(Transform parent, string name, params Type[] components)
    {
        // The RectTransform has to be given when the GameObject is constructed, so the decision is
        // made from the parent and all requested components first.
        bool ui = parent is RectTransform;
        if (components != null)
            foreach (Type t in components)
                if (IsUIType(t)) ui = true;
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        if (components != null)
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform) && go.GetComponent(t) == null)
                    go.AddComponent(t);
        return go;
    }

    /// <summary>AddComponent, then Fill.</summary>
    public static T Add<T>(GameObject go) where T : Component
    {
        // An existing component is reused, so calling Add twice gives one component; Fill then
        // touches only fields that are still null.
        T c = go.GetComponent<T>();
        if (c == null)
            c = go.AddComponent<T>();
        return Fill(c);
    }

    /// <summary>The inspector fields of a game component: public instance (not [NonSerialized]/[HideInInspector])
    /// or [SerializeField] private, declared on the game type and its game base types.</summary>
    public static List<FieldInfo> InspectorFields(Type type)
    {
        var result = new List<FieldInfo>();
        Assembly engine = typeof(GameObject).Assembly;
        // The walk stops at the first engine-assembly base, such as MonoBehaviour, so engine
        // fields are never listed; DeclaredOnly lists each level's fields once.
        for (Type t = type; t != null && t.Assembly != engine && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Readonly and const fields are skipped, as are [NonSerialized] and
                // [HideInInspector] ones; a private field is kept only with [SerializeField].
                if (f.IsInitOnly || f.IsLiteral) continue;
                if (f.IsNotSerialized) continue;
                if (f.IsDefined(typeof(HideInInspector), true)) continue;
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                result.Add(f);
            }
        }
        return result;
    }

    public static Sprite BlankSprite(string name)
    {
        // A 4×4 texture with a centred pivot.
        Sprite s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    public static AudioClip Clip(string name, float seconds = 1f)
    {
        // One channel at 44100 Hz, so the sample count is seconds × 44100: 0.5 seconds gives 22050
        // samples.
        return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
    }

    static void EnsureButtonText(GameObject go)
    {
        // Only a direct child named "Text" counts.
        if (go.transform.Find("Text") == null)
            Child(go.transform, "Text", typeof(Text));
    }

    /// <summary>Fills every still-null inspector field of engine/component type with a new child named after
    /// the field (see HOST.md). Lists, arrays, strings, numbers and ScriptableObjects are left alone.</summary>
    public static T Fill<T>(T component, int depth = 2) where T : Component
    {
        // depth bounds the recursion: at the default 2, the component's empty fields get children,
        // those children's own fields get children at depth 1, and Fill at depth 0 returns at
        // once.
        if (component == null || depth <= 0)
            return component;
        GameObject go = component.gameObject;
        Transform tf = go.transform;

        if (component is MButton mb)
        {
            if (mb.button == null)
            {
                // The MButton's button comes from its own object, added there when missing.
                Button b = go.GetComponent<Button>();
                if (b == null) b = go.AddComponent<Button>();
                mb.button = b;
            }
            EnsureButtonText(go);
        }
        if (component is Button)
            EnsureButtonText(go);

        Assembly engine = typeof(GameObject).Assembly;
        // Engine components such as Button stop here after the text step; their fields are never
        // filled by reflection.
        if (component.GetType().Assembly == engine)
            return component;

        foreach (FieldInfo f in InspectorFields(component.GetType()))
        {
            Type ft = f.FieldType;
            object cur = f.GetValue(component);
            // Unity objects use Unity's null check, so a destroyed reference counts as empty and
            // is refilled.
            if (cur is UnityEngine.Object uo ? uo != null : cur != null)
                continue;

            if (ft == typeof(GameObject))
            {
                f.SetValue(component, Child(tf, f.Name));
            }
            else if (ft == typeof(Transform))
            {
                f.SetValue(component, Child(tf, f.Name).transform);
            }
            else if (ft == typeof(RectTransform))
            {
                f.SetValue(component, Child(tf, f.Name, typeof(RectTransform)).transform);
            }
            else if (ft == typeof(Sprite))
            {
                f.SetValue(component, BlankSprite(f.Name));
            }
            else if (ft == typeof(AudioClip))
            {
                f.SetValue(component, Clip(f.Name));
            }
            else if (ft == typeof(Material))
            {
                f.SetValue(component, new Material(Shader.Find("Standard")));
            }
            else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && !ft.IsInterface
                     && !ft.ContainsGenericParameters)
            {
                GameObject child = Child(tf, f.Name, ft);
                // Child added ft itself, so this fetches that instance.
                Component c = child.GetComponent(ft);
                f.SetValue(component, c);
                if (c is Button)
                    EnsureButtonText(child);
                Fill(c, depth - 1);
            }
        }
        return component;
    }

    /// <summary>Builds a prefab inside an AssetScope and registers it under the Resources path.</summary>
    public static GameObject Prefab(string resourcesPath, Action<GameObject> build)
    {
        GameObject root;
        using (new AssetScope())
        {
            string name = resourcesPath;
            // The name is the path's last segment: "Avatar/Player" gives "Player"; a path without
            // a slash is used whole.
            int slash = name.LastIndexOf('/');
            if (slash >= 0) name = name.Substring(slash + 1);
            root = new GameObject(name);
            build(root);
        }
        // Registration happens only after the scope has closed and build has run.
        Resources.Register(resourcesPath, root);
        return root;
    }

    /// <summary>Adds the TagFrenzy tags (MultiTag component, created or extended).</summary>
    public static void Tag(GameObject go, params TagFrenzy.Tags[] tags)
    {
        TagFrenzy.MultiTag mt = go.GetComponent<TagFrenzy.MultiTag>();
        if (mt == null)
            mt = go.AddComponent<TagFrenzy.MultiTag>();
        foreach (TagFrenzy.Tags t in tags)
            if (!mt.tags.Contains(t))
                mt.tags.Add(t);
    }
}
