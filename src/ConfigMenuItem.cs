/*
 * Unity UI entry for a config menu, holding an arbitrary model object, a label and a button.
 * SetColor tints one image, and SetCheckMark shows or hides the check mark by activating its game
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfigMenuItem : MonoBehaviour {
    public object model;
    public Text label;
    public Button btn;
    public Image imgToSetColor;
    public Image imgCheckMark;

    internal void SetColor (Color color) {
        this.imgToSetColor.color = color;
    }

    public void SetCheckMark (bool check) {
        this.imgCheckMark.gameObject.SetActive (check);
    }
}
