using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CydaFen;

public class StorageView : Crl<StorageView>
{
	public Text storageName;
	public Transform container;
	public MButton btnTakeAll;
	private List<InventoryItem> listInvItem = new List<InventoryItem> ();
	
	/// <summary>
	/// Item widgets are rebuilt each time the view opens, one per storage slot, so the list always
	/// matches StorageCrl's current slots.
	/// </summary>
	void OnEnable ()
	{
		storageName.text = StorageCrl.Ins.storageName;
		
		foreach (InventoryItem item in listInvItem) {
			Destroy (item.gameObject);
		}
		listInvItem.Clear ();
		
		for (int i = 0; i < (StorageCrl.Ins.listStorageSlots.Count); i++) {
			InventoryItem item = CreateInventoryItem ();
			UpdateInventoryItem (item, StorageCrl.Ins.listStorageSlots [i]);
		}
	}

	void Start() {
		btnTakeAll.SetAction (OnPressTakeAll, null);
		Evt.Ins.AutoRegister (GameEvent.OnUpdateSlotSave.ToString (), OnUpdateSlotSave, gameObject);
	}

	private void OnPressTakeAll(object wasted) {
		StorageCrl.Ins.TakeAll ();
	}

	InventoryItem CreateInventoryItem ()
	{
		InventoryItem invItem = (Instantiate (ResLoader.Ins.Load<UnityEngine.Object> ("UI/InventoryItem", true, string.Empty)) 
		                         as GameObject).GetComponent<InventoryItem> ();
		listInvItem.Add (invItem);
		
		Crl<DragView>.Ins.AddToDragLayer(invItem);
		
		invItem.AddDragAction (OnDragInventoryItem);
		invItem.AddPointerUpAction (OnPointerUpInventoryItem);
		
		Utils.SetParent(invItem.transform, container);
		
		return invItem;
	}
	
	private void OnPointerUpInventoryItem (DragableItem dragItem, PointerEventData arg2) {
		SlotSave slot = (dragItem.model as SlotSave);
		if (slot.IsEmpty ()) {
			return;
		}
		InventoryItem invItem = dragItem as InventoryItem;
		invItem.icon.gameObject.SetActive (true);
	}
	
	private void OnDragInventoryItem (DragableItem dragItem, PointerEventData arg2) {
		InventoryItem invItem = dragItem as InventoryItem;
		SlotSave slot = (dragItem.model as SlotSave);
		if (slot.IsEmpty ()) {
			return;
		}
		
		invItem.icon.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Only the first widget whose model is this slot is refreshed. Updates for slots not shown
	/// here are ignored.
	/// </summary>
	private void OnUpdateSlotSave (object obj) {
		SlotSave modelSlot = (obj as SlotSave);		

		foreach(InventoryItem item in listInvItem) {
			if(item.model == modelSlot) {
				UpdateInventoryItem(item, modelSlot);
				return;
			}
		}
	}
	
	public void UpdateInventoryItem (InventoryItem item, SlotSave slot)
	{
		item.model = slot;
		if (!slot.IsEmpty ()) {
			item.SetIcon(AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(slot.ContentSave.objID, BuildVarID.None));

			item.SetAmount(slot.GetAmount());

			// Items with a DurationCfg show their fraction of maxDuration left, for example 25 of
			// 100 gives 0.25. Other items hide the bar.
			DurationCfg durationCfg = Config.Get<DurationCfg> (slot.ContentSave.objID);
			if (durationCfg != null) {
				float maxDuration = durationCfg.maxDuration;
				float currentDuration = SavePropUtil.Ins.GetItemDuration(slot.ContentSave);
				item.SetDuration(currentDuration / maxDuration);
			} else {
				item.ShowDurationBar(false);
			}
		} else {
			item.SetEmpty ();
		}
	}
}
