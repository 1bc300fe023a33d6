/*
 * Controls the storage view for one container at a time. Init binds the container's BaseSave and
 * slot list. Drag swaps touching those slots are applied while StorageView is active. TakeAll and
 * inbox claims move items into the inventory through InventoryCrl. When the basic view closes with
 * every slot empty, OnContainerEmpty is fired with the container's BaseSave.
 */
using UnityEngine;
using System.Collections.Generic;

public class StorageCrl : MonoBehaviour {
	public static StorageCrl Ins;

	void Awake(){
		Ins = this.GetComponent<StorageCrl>();
	}

	[HideInInspector]
	public string storageName;

	public List<SlotSave> listStorageSlots;

	private BaseSave bs;

	void Start(){
		Evt.Ins.AutoRegister(CydaFen.GameEvent.OnSwapDragableItem.ToString(), OnSwapDragableItem, gameObject);
		Evt.Ins.AutoRegister(CydaFen.GameEvent.Input_CloseBasicView.ToString(), OnCloseBasicView, gameObject);
	}


	private void OnCloseBasicView(object obj){
		// Before Init there is no container to report on.
		if (bs == null || listStorageSlots == null)
			return;

		bool isEmpty = true;
		foreach(SlotSave ss in listStorageSlots){
			if (!ss.IsEmpty()) {
				isEmpty = false;
				break;
			}
		}

		if (isEmpty) {
			Evt.Ins.Fire(CydaFen.GameEvent.OnContainerEmpty.ToString (), bs);
		}

	}

	public void Init(BaseSave bs, string storageName, List<SlotSave> listSlotSave){
		this.bs = bs;
		this.storageName = storageName;
		this.listStorageSlots = listSlotSave;
	}

	private void OnSwapDragableItem(object obj){
		object[] agr = (object[])obj;
		DragableItem di1 = agr[0] as DragableItem;
		DragableItem di2 = agr[1] as DragableItem;

		SlotSave from = di1.model as SlotSave;
		SlotSave to = di2.model as SlotSave ;

		if (!CheckHandleEvent (from, to))
			return;

		SlotCrl.Ins.Swap (from, to);

		Evt.Ins.Fire (CydaFen.GameEvent.OnUpdateSlotSave.ToString (), from);
		Evt.Ins.Fire (CydaFen.GameEvent.OnUpdateSlotSave.ToString (), to);
		PlayerSave.Ins.ScheduleSave ();
	}


	public void TakeAll(){
		// A set, so each touched slot fires one update even when several transfers hit the same
		// inventory slot.
		HashSet<SlotSave> setSSUpdated = new HashSet<SlotSave> ();

		foreach (SlotSave ss in listStorageSlots) {
			if (ss.IsEmpty ())
				continue;

			// The source slot is zeroed before listSlotEffected is collected, then refilled with
			// whatever the inventory could not take.
			int leftOver = InventoryCrl.Ins.AddToInventory (ss.ContentSave, ss.GetAmount ());

			ss.SetAmount (0);
			setSSUpdated.Add (ss);

			foreach(SlotSave s in InventoryCrl.Ins.listSlotEffected){
				setSSUpdated.Add (s);
			}

			if (leftOver > 0) {
				ss.SetAmount (leftOver);
			} else {
				ss.SetEmpty ();
			}
		}

		foreach (SlotSave ss in setSSUpdated) {
			Evt.Ins.Fire (CydaFen.GameEvent.OnUpdateSlotSave.ToString (), ss);
		}
	}

	private bool CheckHandleEvent(SlotSave fromSlot, SlotSave toSlot){
		if (Crl<StorageView>.Ins.gameObject.activeSelf) {
			// VehicleCrl listens to the same swap event; this check keeps storage from handling
			// swaps that don't involve its slots or that happen while its view is hidden.
			if (listStorageSlots.Contains (fromSlot) || listStorageSlots.Contains (toSlot)) {
				return true;
			}
		}
		return false;
	}

	public void TakeItemFromInbox(InboxItemSave item){
		BaseSave bs = GameUtil.Ins.CreateEmptyBS (item.objID);
		int leftOver = InventoryCrl.Ins.AddToInventory (bs, item.amount.Get<int>() );
		// Partly accepted items stay in the inbox with the remaining amount, so 10 offered and 7
		// stored leaves 3.
		if (leftOver == 0) {
			List<InboxItemSave> list = PlayerSave.Ins.GetListInboxItems ();
			list.Remove (item);
		} else {
			item.amount.Set (leftOver);
			Crl<Notice>.Ins.ShowNotice (Language.Ins.Get ("Your inventory is full. Some items still remain in inbox"), false);
		}
		PlayerSave.Ins.ScheduleSave ();
		Crl<StoreView>.Ins.RefreshInboxItem ();
	}
}
