/*
 * Holds a static instance, set in Awake, whose Append adds a new line of text to a UI Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DLog : MonoBehaviour {
    public static DLog Ins;
    public Text debugText;

    void Awake() {
        Ins = GetComponent<DLog>();
    }

    public void Append(string str) {
        debugText.text += "\n" + str;
    }
	
}
