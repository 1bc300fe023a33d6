/*
 * Runs an action once after a delay, using a coroutine on this component.
 */
using UnityEngine;
using System.Collections;

public class Timer : MonoBehaviour {
	/// <summary>
	/// The wait stops if this object is deactivated or the component is destroyed, and onFinish
	/// then never runs.
	/// </summary>
	public void SetTimerAction(float duration, System.Action onFinish)
	{
		StartCoroutine (WaitForSec(duration, onFinish));
	}

	IEnumerator WaitForSec(float dur, System.Action onFinish)
	{
		yield return new WaitForSeconds(dur);

		onFinish.Invoke();
	}
}
