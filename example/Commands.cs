// Host: the typed commands a player gives (see HOST.md): tap, drag, key, move, look, type, set, wait, screen,
// save, scene, pause, quit. Objects are named by their name or by an a/b/c path (the last parts of the hierarchy
// path); the active objects are searched first (the newest first, so a dialog on top wins), then inactive ones.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Commands
{
    /// <summary>Frames run after an input command so its effects show (a third of a second).</summary>
    public static int FramesAfterInput = 10;

    static bool stickHeld;
    static Vector2 stickCenter;

    /// <summary>A new start begins with the stick let go.</summary>
    public static void Reset()
    {
        stickHeld = false;
    }

    public static string Execute(string line)
    {
        string[] parts = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
            return string.Empty;
        string cmd = parts[0].ToLowerInvariant();
        switch (cmd)
        {
            case "tap":
            {
                // `tap <name> <x> <y>` taps the object at that screen position (the build view's top-view touch area).
                float x = 0f, y = 0f;
                bool at = parts.Length >= 4 && float.TryParse(parts[parts.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    & float.TryParse(parts[parts.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                GameObject go = FindOrThrow(at ? string.Join(" ", parts, 1, parts.Length - 3) : Rest(parts, 1));
                bool reached = at ? EventSystem.Tap(go, new Vector2(x, y)) : EventSystem.Tap(go);
                EngineLoop.RunFrames(FramesAfterInput);
                return reached ? "tapped " + PathOf(go) : "tap reached no handler on " + PathOf(go);
            }
            case "drag":
            {
                if (parts.Length < 3) throw new ArgumentException("usage: drag <from> <to>");
                GameObject from = FindOrThrow(parts[1]);
                GameObject to = FindOrThrow(parts[2]);
                bool reached = EventSystem.Drag(from, to);
                EngineLoop.RunFrames(FramesAfterInput);
                return (reached ? "dragged " : "drag reached no handler: ") + PathOf(from) + " -> " + PathOf(to);
            }
            case "key":
            {
                if (parts.Length < 2) throw new ArgumentException("usage: key <KeyCode>");
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true);
                Input.SetKey(key, true);
                EngineLoop.Frame();
                Input.SetKey(key, false);
                EngineLoop.RunFrames(FramesAfterInput);
                return "key " + key;
            }
            case "move":
                return Move(Float(parts, 1), Float(parts, 2));
            case "look":
                return Look(Float(parts, 1), Float(parts, 2));
            case "type":
            {
                if (parts.Length < 3) throw new ArgumentException("usage: type <input> <text>");
                GameObject go = FindOrThrow(parts[1]);
                string text = Rest(parts, 2);
                bool ok = EventSystem.Type(go, text);
                EngineLoop.RunFrames(FramesAfterInput);
                return ok ? "typed into " + PathOf(go) : "no usable InputField on " + PathOf(go);
            }
            case "set":
            {
                if (parts.Length < 3) throw new ArgumentException("usage: set <dropdown or slider> <option or value>");
                GameObject go = FindOrThrow(parts[1]);
                string done = Set(go, Rest(parts, 2));
                EngineLoop.RunFrames(FramesAfterInput);
                return done;
            }
            case "wait":
            {
                float s = Float(parts, 1);
                EngineLoop.Run(s);
                return "waited " + s.ToString(CultureInfo.InvariantCulture) + " s";
            }
            case "screen":
                return ScreenDump.Dump();
            case "save":
            {
                string json = PlayerPrefs.GetString(CydaFen.SaveKey.String_PlayerDataJson.ToString(), string.Empty);
                return json.Length > 0 ? json : "(no save)";
            }
            case "scene":
                return SceneManager.GetActiveScene().name;
            case "pause":
                // The phone sends the game to the background and brings it back: OnApplicationPause(true), then (false).
                EngineLoop.SendPause(true);
                EngineLoop.SendPause(false);
                EngineLoop.RunFrames(FramesAfterInput);
                return "paused and resumed";
            case "quit":
                // The player closes the game: OnApplicationQuit reaches the game (PlayerSave writes the save).
                Host.RequestQuit();
                if (!EngineLoop.QuitRequested)
                    Application.Quit();
                return "bye";
            default:
                throw new ArgumentException("unknown command: " + cmd);
        }
    }

    /// <summary>The move stick (TPSView.joyStick): `move x y` holds it pushed by (x, y) of its radius;
    /// `move 0 0` lets it go.</summary>
    static string Move(float x, float y)
    {
        TPSView view = FindComponent<TPSView>();
        if (view == null || view.joyStick == null || !view.joyStick.gameObject.activeInHierarchy)
            throw new InvalidOperationException("no move stick on the screen");
        GameObject stick = view.joyStick.gameObject;
        if (x == 0f && y == 0f)
        {
            if (stickHeld)
                EventSystem.PointerUp(stick, stickCenter);
            stickHeld = false;
            EngineLoop.RunFrames(FramesAfterInput);
            return "stick released";
        }
        if (!stickHeld)
        {
            stickCenter = new Vector2(stick.transform.position.x, stick.transform.position.y);
            EventSystem.PointerDown(stick, stickCenter);
            stickHeld = true;
        }
        EventSystem.PointerMove(stick, stickCenter + new Vector2(x, y) * view.joyStickRadius);
        EngineLoop.RunFrames(FramesAfterInput);
        return "stick held at " + x.ToString(CultureInfo.InvariantCulture) + " " + y.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>Drags the look area (TPSView.lookArea) by (dx, dy) pixels.</summary>
    static string Look(float dx, float dy)
    {
        TPSView view = FindComponent<TPSView>();
        GameObject area = view != null && view.lookArea != null ? view.lookArea.gameObject : null;
        if (area == null || !area.activeInHierarchy)
            throw new InvalidOperationException("no look area on the screen");
        Vector2 a = new Vector2(area.transform.position.x, area.transform.position.y);
        EventSystem.Drag(area, area, a, a + new Vector2(dx, dy), 4);
        EngineLoop.RunFrames(FramesAfterInput);
        return "looked " + dx.ToString(CultureInfo.InvariantCulture) + " " + dy.ToString(CultureInfo.InvariantCulture);
    }

    static T FindComponent<T>() where T : Component
    {
        T found = null;
        foreach (T c in Resources.FindObjectsOfTypeAll<T>())
        {
            if (!c.gameObject.scene.IsValid()) continue;
            if (c.gameObject.activeInHierarchy) return c;
            if (found == null) found = c;
        }
        return found;
    }

    /// <summary>`set`: picks the option with that text from a dropdown's list, or drags a slider to that value,
    /// as the player's finger would; the widget raises its onValueChanged.</summary>
    static string Set(GameObject go, string what)
    {
        UnityEngine.UI.Dropdown dd = go.GetComponent<UnityEngine.UI.Dropdown>();
        if (dd != null && dd.isActiveAndEnabled && dd.IsInteractable())
        {
            int i = dd.options.FindIndex(o => o.text == what);
            if (i < 0) return "no option \"" + what + "\" on " + PathOf(go);
            dd.value = i;
            return "picked \"" + what + "\" on " + PathOf(go);
        }
        UnityEngine.UI.Slider slider = go.GetComponent<UnityEngine.UI.Slider>();
        if (slider != null && slider.isActiveAndEnabled && slider.IsInteractable())
        {
            slider.value = float.Parse(what, CultureInfo.InvariantCulture);
            return "slid " + PathOf(go) + " to " + slider.value.ToString("0.##", CultureInfo.InvariantCulture);
        }
        return "no usable dropdown or slider on " + PathOf(go);
    }

    static string Rest(string[] parts, int from)
    {
        if (parts.Length <= from) throw new ArgumentException("missing argument");
        return string.Join(" ", parts, from, parts.Length - from);
    }

    static float Float(string[] parts, int i)
    {
        if (parts.Length <= i) throw new ArgumentException("missing number");
        return float.Parse(parts[i], CultureInfo.InvariantCulture);
    }

    static GameObject FindOrThrow(string nameOrPath)
    {
        GameObject go = Find(nameOrPath);
        if (go == null) throw new ArgumentException("no object named " + nameOrPath);
        return go;
    }

    /// <summary>Scene objects (not prefabs) whose name, or whose hierarchy path's last parts, match; the
    /// newest active one first, else the newest inactive one.</summary>
    public static GameObject Find(string nameOrPath)
    {
        string[] want = nameOrPath.Trim('/').Split('/');
        GameObject inactive = null;
        GameObject[] all = Resources.FindObjectsOfTypeAll<GameObject>();
        for (int i = all.Length - 1; i >= 0; i--)
        {
            GameObject go = all[i];
            if (!go.scene.IsValid() || !Matches(go.transform, want)) continue;
            if (go.activeInHierarchy) return go;
            if (inactive == null) inactive = go;
        }
        return inactive;
    }

    /// <summary>A path part in quotes ("Tree") matches the object that shows that text itself or in a child,
    /// as a player picks a button by its label.</summary>
    static bool Matches(Transform t, string[] want)
    {
        for (int i = want.Length - 1; i >= 0; i--)
        {
            if (t == null || !PartMatches(t, want[i])) return false;
            t = t.parent;
        }
        return true;
    }

    /// <summary>A path part "#N" matches the parent's N-th child (from 0), as a player picks the N-th slot of a grid.</summary>
    static bool PartMatches(Transform t, string part)
    {
        int index;
        if (part.Length > 1 && part[0] == '#' && int.TryParse(part.Substring(1), out index))
            return t.parent != null && t.GetSiblingIndex() == index;
        if (part.Length < 2 || part[0] != '"' || part[part.Length - 1] != '"')
            return t.name == part;
        string label = part.Substring(1, part.Length - 2);
        foreach (UnityEngine.UI.Text text in t.GetComponentsInChildren<UnityEngine.UI.Text>(true))
            if (text.text == label) return true;
        return false;
    }

    public static string PathOf(GameObject go)
    {
        var sb = new StringBuilder(go.name);
        for (Transform t = go.transform.parent; t != null; t = t.parent)
            sb.Insert(0, t.name + "/");
        return sb.ToString();
    }
}
