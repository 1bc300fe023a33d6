/*
 * Shows a hide or a rope model on a tanning rack according to what its production holds. The item
 * is the first input slot's object, or the output slot's when that input is empty, or none. It is
 * worked out on deploy and again when a production slot swap event carries this rack's own save.
 */
using System.Collections.Generic;
using UnityEngine;
using CydaFen;

public class TanningRack : LandObjCrl {
	public Transform hide;
	public Transform rope;

	public override void OnDeployOnLand_ ()
	{
		base.OnDeployOnLand_ ();
		ShowPresentation ();
		Evt.Ins.AutoRegister (GameEvent.OnProductionSwapSlot.ToString (), OnProductionSwapSlot, this.gameObject);
	}

	void ShowPresentation(){
		BaseSave bs = LandView.Ins.GetBaseSaveOnLand (this.gameObject);
		ShowPresentation (GetPresentationObjID (bs));
	}

	ObjID GetPresentationObjID(BaseSave bs){
		List<SlotSave> inputSlots = SavePropUtil.Ins.GetListProductionInputSlot (bs);
		if (inputSlots [0].IsEmpty()) { 
			SlotSave outputSlot = SavePropUtil.Ins.GetProductionOutputSlot (bs);
			if (outputSlot != null && !outputSlot.IsEmpty()) {
				return outputSlot.ContentSave.objID;
			}
		} else {
			return inputSlots[0].ContentSave.objID;
		}

		return ObjID.None;
	}

	void OnProductionSwapSlot(object obj){
		var bs = obj as BaseSave;
		if (bs != null) {
			var selfBs = LandView.Ins.GetBaseSaveOnLand (this.gameObject);
			if (selfBs == bs) {
				ShowPresentation (GetPresentationObjID (selfBs));
			}
		}
	}

	void ShowPresentation(ObjID objID){
		if (objID == ObjID.None) {
			hide.gameObject.SetActive (false);
			rope.gameObject.SetActive (false);
			return;
		}
			
		// Animal hide and leather show the hide; any other item shows the rope; none hides both.
		if (objID == ObjID.AnimalHide || objID == ObjID.Leather) {
			hide.gameObject.SetActive (true);
			rope.gameObject.SetActive (false);
		} else {
			hide.gameObject.SetActive (false);
			rope.gameObject.SetActive (true);
		}
	}
}
