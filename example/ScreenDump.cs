// Host: the screen as text. Every active UI object (under a RectTransform) that shows something is printed
// with its hierarchy indentation: texts in quotes, [button]/[off] for buttons, sprites as <name>, slider
// values, toggles, input fields and dropdowns. Objects showing nothing themselves appear only as the parents
// of ones that do.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class ScreenDump
{
    public static string Dump()
    {
        var sb = new StringBuilder();
        // The first line names the active scene; every line after it is one shown object.
        sb.Append("scene ").Append(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name).Append('\n');
        foreach (GameObject root in Roots())
        {
            // A root that is inactive in the hierarchy is skipped whole, so none of its children
            // are listed even if they are active themselves.
            if (!root.activeInHierarchy) continue;
            var lines = new List<string>();
            Walk(root.transform, 0, lines, false);
            foreach (string l in lines) sb.Append(l).Append('\n');
        }
        return sb.ToString();
    }

    /// <summary>
    /// Resources.FindObjectsOfTypeAll also returns inactive objects and assets, so the loop keeps
    /// only parentless transforms whose scene is valid, which drops prefab assets that belong to no
    /// scene.
    /// </summary>
    static List<GameObject> Roots()
    {
        var roots = new List<GameObject>();
        foreach (Transform t in Resources.FindObjectsOfTypeAll<Transform>())
            if (t.parent == null && t.gameObject.scene.IsValid())
                roots.Add(t.gameObject);
        return roots;
    }

    /// <summary>Adds the lines of t's subtree; returns whether anything was shown.</summary>
    static bool Walk(Transform t, int depth, List<string> lines, bool underUI)
    {
        GameObject go = t.gameObject;
        // Children of an object that is off are never walked, matching what the player sees.
        if (!go.activeSelf) return false;
        CanvasGroup cg = go.GetComponent<CanvasGroup>();
        // An enabled CanvasGroup at alpha 0 hides its whole subtree, so it counts as showing
        // nothing.
        if (cg != null && cg.enabled && cg.alpha <= 0f) return false;
        // Once under a RectTransform, descendants stay in UI mode even if they carry a plain
        // Transform.
        bool ui = underUI || t is RectTransform;
        int at = lines.Count;
        string own = ui ? Describe(go) : null;
        // A placeholder at index at keeps the parent's line above its children's lines; it is
        // filled in once the children are known.
        lines.Add(null);
        bool any = own != null;
        foreach (Transform c in t)
            any |= Walk(c, depth + 1, lines, ui);
        if (!any)
        {
            // Nothing shown here or below, so the placeholder and anything after it are dropped
            // and the parent learns this subtree is empty.
            lines.RemoveRange(at, lines.Count - at);
            return false;
        }
        // Two spaces per depth: a shown child at depth 1 named Play with a button prints as "
        // Play [button]".
        lines[at] = new string(' ', depth * 2) + go.name + (own != null ? " " + own : string.Empty);
        return true;
    }

    static string Describe(GameObject go)
    {
        var parts = new List<string>();
        Text text = go.GetComponent<Text>();
        if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
            parts.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
        Button button = go.GetComponent<Button>();
        if (button != null)
            parts.Add(button.interactable && button.enabled ? "[button]" : "[button off]");
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null)
            parts.Add(toggle.isOn ? "[x]" : "[ ]");
        Slider slider = go.GetComponent<Slider>();
        if (slider != null)
            parts.Add("slider " + F(slider.value) + "/" + F(slider.maxValue));
        InputField input = go.GetComponent<InputField>();
        if (input != null)
            parts.Add("input \"" + input.text + "\"");
        Dropdown dd = go.GetComponent<Dropdown>();
        // The dropdown value is range-checked so an empty or stale options list adds nothing
        // rather than throwing.
        if (dd != null && dd.options != null && dd.value >= 0 && dd.value < dd.options.Count)
            parts.Add("dropdown \"" + dd.options[dd.value].text + "\"");
        Image image = go.GetComponent<Image>();
        if (image != null && image.enabled && image.sprite != null && !string.IsNullOrEmpty(image.sprite.name))
            parts.Add("<" + image.sprite.name + ">");
        // Null tells Walk that this object shows nothing itself.
        return parts.Count > 0 ? string.Join(" ", parts) : null;
    }

    static string F(float v)
    {
        // Invariant culture with at most two decimals: 0.5 gives "0.5", 1 gives "1", 0.333 gives
        // "0.33".
        return v.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
