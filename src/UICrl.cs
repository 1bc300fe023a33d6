/*
 * Shows or hides the Processing child of layerProcessing, and can hide it again after a timeout.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICrl : MonoBehaviour {
	public static UICrl Ins;

	void Awake(){
		Ins = this.GetComponent<UICrl> ();
	}

	public Transform layerProcessing;
	private int callShowIdx;
	public void ShowProcessing(bool show, float timeOut = 0){
		Transform processingTF = Utils.FindDeepChild (layerProcessing, "Processing");
		processingTF.gameObject.SetActive (show);
		if (show && timeOut > 0) {
			// Acts as a token. A timed show at 0 s for 5 s followed by another at 2 s makes the
			// first callback see 1 ≠ 2, so it leaves the indicator on.
			callShowIdx++;
			int localShowIdx = callShowIdx;
			StartCoroutine (Utils.WaitFor (timeOut, () => {
				if (localShowIdx == callShowIdx) {
					processingTF.gameObject.SetActive (false);
				}
			}));
		}
	}
}
