/*
 * Logs a message when the assigned button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestBtnAction : MonoBehaviour {
    public Button btn;

	void Start () {
	
	}
    void OnEnable() {
        // Removing before adding keeps a single listener however often the object is re-enabled.
        btn.onClick.RemoveListener(myMed);
        btn.onClick.AddListener(myMed);
    }

    public void myMed() {
        Debug.Log("aahaha");
    }
}
