/*
 * A deer stays non-interactable while alive and becomes interactable on dying; animation runs
 * through triggers, and interaction and highlight are toggled by notifies rather than the base
 * flag.
 */
using UnityEngine;
using CydaFen;

public class Deer : LandObjCrl {
	public Animator animator;

	public override void OnDeployOnLand_ ()
	{
		// Skips the base deploy, so its interactable flag and HP damage step don't run; work waits
		// one frame.
		Invoker.invokeLaterFrame (() => {
			this.EnablePlayerInteract_(false);
			Req.Ins.Notify (this.gameObject, GameEvent.OnLandObjDeployed.ToString ());
		});
	}

	public void PerformRun(){
		animator.SetTrigger ("Run");
	}

	public void PerformIdle(){
		animator.SetTrigger ("Eat");
	}

	public void PerformDie(bool playDieSound = true){
		animator.SetTriggerReset ("Die");
		this.EnablePlayerInteract_(true);
		if (playDieSound) {
			Evt.Ins.Fire (GameEvent.OnDeerDie.ToString (), null);
		}
	}

	public override void EnablePlayerInteract_ (bool enable)
	{
		Req.Ins.Notify (this.gameObject, GameEvent.EnableInteraction.ToString (), enable);
		Req.Ins.Notify (this.gameObject, GameEvent.OnEnableHL.ToString (), enable);
	}
}
