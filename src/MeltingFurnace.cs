/*
 * Switches a furnace's fire effect and burn sound as its production check changes, checking on
 * deploy, every three seconds after that, and when the production view closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CydaFen;

public class MeltingFurnace : LandObjCrl {
	public GameObject fxFire;
	public SoundFx burnAudio;

	bool isPrevProduct = false;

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
		if (!isPrevProduct && checkIfCanProduce) {
			
				fxFire.gameObject.SetActive (true);
				burnAudio.Play ();
			
		}else if (isPrevProduct && !checkIfCanProduce) {
			
				fxFire.gameObject.SetActive (false);
				burnAudio.Stop ();
			
		}
		// The last result is kept so effects change only on a transition; it starts false, so a
		// first failing check leaves fxFire as the scene has it.
		isPrevProduct = checkIfCanProduce;
	}
}
