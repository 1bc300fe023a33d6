/*
 * After deploy, checks production every two seconds, starting two seconds in, playing the bench's
 * sound while it can produce and stopping it otherwise.
 */
using UnityEngine;
using CydaFen;

public class WoodWorkingBench : LandObjCrl {
	public SoundFx soundFx;

	public override void OnDeployOnLand_ ()
	{
		base.OnDeployOnLand_ ();
		InvokeRepeating ("PlayProductionSound", 2, 2);
	}

	void PlayProductionSound(){
		BaseSave bs = LandView.Ins.GetBaseSaveOnLand (this.gameObject);
		var slots = SavePropUtil.Ins.GetListProductionInputSlot (bs);
		if (ProductionCrl.Ins.CheckForProduction (bs, false)) {
			soundFx.Play ();
		} else {
			soundFx.Stop ();
		}
	}
}
