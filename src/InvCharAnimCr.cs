/*
 * Picks a random idle variant each time an animation finishes.
 */
using System;
using UnityEngine;

public class InvCharAnimCr : MonoBehaviour
{
	public Animator animator;
	
	public void OnFinishAnim()
	{
		float rand = UnityEngine.Random.Range(0f, 1f);
		// About half the rolls give 0, and the rest split evenly between 1 and 2.
		if (rand <= 0.5f)
		{
			animator.SetInteger("IdleID", 0);
		}
		else if (rand <= 0.75f)
		{
			animator.SetInteger("IdleID", 1);
		}
		else
		{
			animator.SetInteger("IdleID", 2);
		}
		
		animator.SetTrigger("ReUpdateIdle");
	}
}
