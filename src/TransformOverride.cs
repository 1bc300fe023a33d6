/*
 * Whenever the transform reports a change, sets the rotation back to the fixed local Euler angles,
 * and to the world angles if enabled.
 */
using UnityEngine;

public class TransformOverride : MonoBehaviour {
	public bool isOverrideWorldRot;
	public Vector3 overrideLocalRot;
	public Vector3 overrideWorldRot;

	void Update()
	{
		if(transform.hasChanged)
		{
			transform.localRotation = Quaternion.Euler( overrideLocalRot);
			if( isOverrideWorldRot)
			{
				// This runs after the local rotation is set, so the world rotation wins.
				transform.rotation = Quaternion.Euler( overrideWorldRot);
			}
		}
	}
}
