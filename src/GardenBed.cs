/*
 * Shows a garden bed's stock by enabling child models under productContainer in proportion to the
 * output slot amount, refreshed every five seconds starting two seconds after deploy.
 */
using UnityEngine;
using CydaFen;

public class GardenBed : LandObjCrl {
	public Transform productContainer;

	public override void OnDeployOnLand_ ()
	{
		base.OnDeployOnLand_ ();
		InvokeRepeating ("RenderProductAmount", 2, 5);
	}

	void RenderProductAmount(){
		int max = productContainer.childCount;
		BaseSave bs = LandView.Ins.GetBaseSaveOnLand (this.gameObject);
		ProductionCrl.Ins.CheckForProduction (bs, false);
		SlotSave outputSlot = SavePropUtil.Ins.GetProductionOutputSlot (bs);
		if (!outputSlot.IsEmpty() ) {
			float ratio = outputSlot.GetAmount () / 20f;
			// E.g. 8 children and amount 5 gives ratio 0.25 and 2 shown; amount 1 gives 0.4,
			// truncated to 0 and raised to 1; 20 or more shows all.
			int enableMax = (int)(max * ratio);
			if (outputSlot.GetAmount () > 0) {
				enableMax = Mathf.Max (1, enableMax);
			}
			for (int i = 1; i <= max; i++) {
				if (i <= enableMax) {
					productContainer.GetChild (i - 1).gameObject.SetActive (true);
				} else {
					productContainer.GetChild (i - 1).gameObject.SetActive (false);
				}
			}
		} else {
			foreach(Transform t in productContainer){
				t.gameObject.SetActive (false);
			}
		}
	}
}
