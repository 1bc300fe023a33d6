/*
 * Scales this object up by boundRatio while its HoldDownableButton is held, and snaps it back to
 * the scale recorded at Start on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(HoldDownableButton))]
public class BtnBouce : MonoBehaviour {
	HoldDownableButton btn;
	Vector3 originalScale;
	public float boundRatio = 1.1f;

	void Start()
	{
		btn = GetComponent<HoldDownableButton>();

		// This scale is read only once, so any scale set elsewhere later is overwritten on the
		// next press or release.
		originalScale = transform.localScale;
		btn.AddHoldDownAction((data)=>
			{
				transform.localScale = originalScale*boundRatio;
			},false);
		btn.AddReleaseAction((data)=>
			{
				transform.localScale = originalScale;
			},false);
	}


}
