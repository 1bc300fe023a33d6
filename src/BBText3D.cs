/*
 * Wraps a TextMesh so that callers can set its text or change only the alpha of its color.
 */
using UnityEngine;

public class BBText3D : MonoBehaviour {
    public TextMesh textMesh;

    public void SetText(string txt)
    {
        textMesh.text = txt;
    }
    internal void SetAlpha(float alpha)
    {
        var c = textMesh.color;
        c.a = alpha;
        textMesh.color = c;
    }
}
