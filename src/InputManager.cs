/*
 * Unity component that holds a private, parameterless callback for fire input.
 */
using System;
using UnityEngine;

public class InputManager : MonoBehaviour
{
	private Action actionInputFire;

	private void Start ()
	{
	}
}
