/*
 * Shows a campfire's flame and burn sound only while its production check passes. After deploying,
 * it checks once, then every three seconds in a coroutine, and again when the production view
 * closes. Flame and audio change only when the flame's active state has to flip, so a running
 * sound isn't restarted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CydaFen;

public class CampFire : LandObjCrl {
	public SoundFx burnAudio;
	public GameObject flameFx;

	IEnumerator CheckForProduction(int interval){
		while (true) {
			yield return new WaitForSeconds (interval);
			RenderFx ();
		}
	}

	void Start(){
		Evt.Ins.AutoRegister (GameEvent.OnCloseProductionView.ToString (), OnCloseProductionView, gameObject);
	}

	void OnCloseProductionView(object obj){
		this.RenderFx ();
	}

	public override void OnDeployOnLand_ ()
	{
		base.OnDeployOnLand_ ();
		RenderFx ();
		StartCoroutine (CheckForProduction (3));
	}

	void RenderFx(){
		BaseSave bs = LandView.Ins.GetBaseSaveOnLand (this.gameObject);
		bool checkIfCanProduce = ProductionCrl.Ins.CheckForProduction (bs, false);
		if (checkIfCanProduce) {
			if (!flameFx.activeSelf) {
				flameFx.gameObject.SetActive (true);
				burnAudio.Play ();
			}
		}

		if (!checkIfCanProduce) {
			if (flameFx.activeSelf) {
				flameFx.gameObject.SetActive (false);
				burnAudio.Stop ();
			}
		}
	}
}
