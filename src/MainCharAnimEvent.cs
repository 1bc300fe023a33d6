/*
 * Component exposing finish, impact and enter handlers, each taking an animation state name.
 */
using UnityEngine;

public class MainCharAnimEvent : MonoBehaviour
{
	public void OnFinish (string stateName)
	{
	}

	public void OnImpact (string stateName)
	{
	}

	public void OnEnter (string stateName)
	{
	}
}
