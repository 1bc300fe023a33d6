/*
 * Plain data pairing an animation event's sender transform with a string payload.
 */
using UnityEngine;

public class AnimEventInfo
{
	public Transform sender;
	public string data;
}
