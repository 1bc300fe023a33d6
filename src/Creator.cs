/*
 * Holds a static reference to the scene's Creator, assigned in Awake.
 */
using UnityEngine;

public class Creator : MonoBehaviour
{
	public static Creator Ins;

	void Awake()
	{
		Ins = GetComponent<Creator>();
	}
}
