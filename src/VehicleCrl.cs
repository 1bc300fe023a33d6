using UnityEngine;

//this class is context-controller for VehicleView class
public class VehicleCrl : MonoBehaviour {

	private static VehicleCrl ins;
	/// <summary>
	/// Resolved lazily from the VehicleView singleton, not set in Awake.
	/// </summary>
	public static VehicleCrl Ins{
		get{
			if (ins == null) {
				ins = VehicleView.Ins.GetComponent<VehicleCrl> ();
			}
			return ins;
		}
	}

	private BaseSave curBS;
	private VehicleCfg veCfg;

	/// <summary>
	/// Requires Init to have set curBS and a filled fuel slot. Mismatched fuel type or a full tank
	/// changes nothing.
	/// </summary>
	public void OnPourFuel(){
		//check first
		SlotSave ss = SavePropUtil.Ins.GetVehicleSlot (curBS);
		FuelCfg flCfg = GameUtil.Ins.GetCfg<FuelCfg> (ss.ContentSave.objID);

		VehicleCfg veCfg = GameUtil.Ins.GetCfg<VehicleCfg> (curBS.objID);
		if (flCfg.fuelType != veCfg.fuelType) { //not the same fuel type
			return;
		}

		int gasoline = SavePropUtil.Ins.GetVehicleFuel (curBS);
		int maxGasoline = veCfg.maxGasoline;
		if (gasoline >= maxGasoline) { //already full, no longer Pour
			return;
		}

		//start pour
		int fuelAmount = flCfg.value * ss.GetAmount ();

		gasoline += fuelAmount;

		int numberPourOut = gasoline - veCfg.maxGasoline;
		if (numberPourOut > 0) {
			gasoline = veCfg.maxGasoline;

			// Units of overflow round down. Value 10, tank space 25, 4 units: 15 over leaves 1
			// unit, so a partly used unit is consumed.
			int unitsLeft = (int)((float)numberPourOut / (float)flCfg.value);
			if (unitsLeft > 0) {
				ss.SetAmount (unitsLeft);
			} else {
				ss.SetEmpty (); 
			}
		} else {
			ss.SetEmpty ();
		}

		SavePropUtil.Ins.SetVehicleFuel (curBS, gasoline);

		VehicleView.Ins.UpdateUI (ss, gasoline);
	}

	internal void Init (BaseSave bs)
	{
		this.curBS = bs;
		veCfg = GameUtil.Ins.GetCfg<VehicleCfg> (curBS.objID);
	}

	void Start(){
		Evt.Ins.AutoRegister (CydaFen.GameEvent.OnSwapDragableItem.ToString(), OnSwapDragableItem, gameObject);

	}

	private void OnSwapDragableItem(object obj){
		object[] agr = (object[])obj;
		DragableItem di1 = agr [0] as DragableItem;
		DragableItem di2 = agr [1] as DragableItem;

		SlotSave from = di1.model as SlotSave;
		SlotSave to = di2.model as SlotSave;

		if (!VehicleView.Ins.ContainSlot (from) && !VehicleView.Ins.ContainSlot (to)) {
			return;
		}

		// Only fuel of the vehicle's type may be dropped into its slot. Dragging out of it is
		// allowed onto an empty slot or one whose item may go into the fuel slot in exchange.
		if (VehicleView.Ins.ContainSlot (to)) {
			if (!CanPlaceInFuelSlot (from)) {
				return;
			}
		} else if (!to.IsEmpty () && !CanPlaceInFuelSlot (to)) {
			return;
		}

		SlotCrl.Ins.Swap (from, to);

		Evt.Ins.Fire (CydaFen.GameEvent.OnUpdateSlotSave.ToString (), from);
		Evt.Ins.Fire (CydaFen.GameEvent.OnUpdateSlotSave.ToString (), to);

		Debug.Log ("vehicle crl swap");
	}

	private bool CanPlaceInFuelSlot(SlotSave slot){
		if (slot.IsEmpty ()) {
			return false;
		}
		FuelCfg fuelCfg = GameUtil.Ins.GetCfg<FuelCfg> (slot.ContentSave.objID);
		if (fuelCfg == null) {
			return false;
		}
		if (fuelCfg.fuelType != veCfg.fuelType) {
			return false;
		}
		return true;
	}
}
