/*
 * Trigger callbacks on this collider that return at once when Utils.IsParent relates this
 * transform to the entering or leaving collider's transform.
 */
using UnityEngine;

public class InteractBound : MonoBehaviour
{
	private void OnTriggerEnter (Collider other)
	{
		if (Utils.IsParent(transform, other.transform))
			return;
	}

	private void OnTriggerExit (Collider other)
	{
		if (Utils.IsParent(transform, other.transform))
			return;
	}
}
