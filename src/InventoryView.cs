/*
 * Inventory grid that creates maxInventorySlotCount widgets on each enable, binds the first ones
 * to the controller's inventory slots, and offers use, split and delete on the selected slot along
 * with a coin display. selectedSlot is shared by the touch handler and the button actions.
 * UpdateInventoryItem, also called by CharacterView, repaints a widget and rebinds its touch
 * handler. Slot, coin and backpack-size events keep the grid current, and backpack slots are
 * locked while no backpack is equipped.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CydaFen;

public class InventoryView : Crl<InventoryView> {

	public Transform itemContainer;
	
	public MButton btnUse;

	public MButton btnSplit;

	public MButton btnDelete;

	public MButton btnBuyCoin;

	public Text coinAmount;

	private List<InventoryItem> listInvItem = new List<InventoryItem>();

	private SlotSave selectedSlot;

	void OnEnable()
	{
		foreach (InventoryItem item in listInvItem)
		{
			Destroy(item.gameObject);
		}
		// Destroy is deferred to the end of the frame, but the list is cleared at once, and the
		// widgets are rebuilt from scratch.
		listInvItem.Clear();

		// create inventory items
		for (int i = 0; i < Config.maxInventorySlotCount; i++)
		{
			InventoryItem invItem = (GameObject.Instantiate(ResLoader.Ins.Load<UnityEngine.Object>("UI/InventoryItem")) as GameObject).GetComponent<InventoryItem>();
			Utils.SetParent(invItem.transform, itemContainer);
			// Every widget starts disabled; only those backed by a slot are enabled below, so the
			// slot list must not exceed maxInventorySlotCount.
			invItem.SetDisable(true);
			listInvItem.Add(invItem);
		}

		List<SlotSave> listSlotSave = InventoryCrl.Ins.GetListInvSlotsAB();
		for(int i = 0; i < listSlotSave.Count; i++)
		{
			SlotSave invSlot = listSlotSave[i];
			InventoryItem item = listInvItem[i];
			DragView.Ins.AddToDragLayer(item);
			item.AddDragAction(OnDragInventoryItem);
			item.AddPointerUpAction(OnPointerUpInventoryItem);

			item.SetDisable(false);
			UpdateInventoryItem(item, invSlot);
		}

		OnPlayerCoinChange(PlayerSave.Ins.GetPlayerCoin().Get<int>());
	}

	/// <summary>
	/// Shows the icon again that OnDragInventoryItem hid; empty slots are skipped.
	/// </summary>
	private void OnPointerUpInventoryItem(DragableItem dragItem, PointerEventData eventData)
	{
		SlotSave slot = dragItem.model as SlotSave;
		if (slot.IsEmpty())
		{
			return;
		}
		InventoryItem invItem = dragItem as InventoryItem;
		invItem.icon.gameObject.SetActive(true);
	}

	void DisableAllFuncBtn()
	{
		btnUse.button.interactable = false;
		btnSplit.button.interactable = false;
		btnDelete.button.interactable = false;
	}

	private void OnDragInventoryItem(DragableItem drag, PointerEventData eventData)
	{
		// Any drag turns off the action buttons, even for an empty slot.
		DisableAllFuncBtn();
		InventoryItem invItem = drag as InventoryItem;
		SlotSave slot = invItem.model as SlotSave;
		if (slot.IsEmpty())
		{
			return;
		}
		invItem.icon.gameObject.SetActive(false);
	}

	void OnDisable()
	{
		foreach(InventoryItem item in listInvItem)
		{
			DragView.Ins.RemoveDragable(item);
		}
	}

	private void OnTouchItem(SlotSave invSlot)
	{
		selectedSlot = invSlot;
		if(selectedSlot.IsEmpty())
		{
			DisableAllFuncBtn();
			return;
		}
		 
		btnUse.button.interactable = IsUseAvailable(selectedSlot.ContentSave.objID);
		btnSplit.button.interactable = IsSplitAvailable(selectedSlot);
		btnDelete.button.interactable = true;
	}
	
	void Start ()
	{
		btnUse.SetAction((object w) => {
			OnTouchUse(selectedSlot);
		});

		btnSplit.SetAction((object w) => {
			OnTouchSplit(selectedSlot);
		});

		btnDelete.SetAction((object w) => {
			OnTouchDelete(selectedSlot);
		});

		btnBuyCoin.SetAction((object w) => {
			Evt.Ins.Fire(CydaFen.GameEvent.Input_OpenShop.ToString(), CydaFen.StoreTab.Coin);
		});

		Evt.Ins.AutoRegister(GameEvent.OnUpdateBackpackSize.ToString(), OnUpdateBackpackSize, gameObject);
		Evt.Ins.AutoRegister(GameEvent.OnUpdateSlotSave.ToString(), OnUpdateSlotSave, gameObject);
		Evt.Ins.AutoRegister(GameEvent.OnPlayerCoinChange.ToString(), OnPlayerCoinChange, gameObject);
	}

	private void OnPlayerCoinChange(object obj)
	{
		coinAmount.text = (int)obj + string.Empty;
	}

	private void OnUpdateSlotSave(object obj)
	{
		SlotSave slotSave = obj as SlotSave;
		foreach (InventoryItem item in listInvItem)
		{
			if (item.model == slotSave)
			{
				UpdateInventoryItem(item, slotSave);
				return;
			}
		}
	}
	
	/// <summary>
	/// Redraws the backpack part of the grid, indices from list A's count up to AB's count. With a
	/// backpack equipped those widgets get their drag handlers back; without one they lose them and
	/// UpdateInventoryItem locks them. Widgets past AB's count are disabled.
	/// </summary>
	void OnUpdateBackpackSize(object obj)
	{
		if (this.gameObject == null || !gameObject.activeSelf)
		{
			return;
		}
		List<SlotSave> listSlotInvSaveA = InventoryCrl.Ins.GetListInvSlotA();
		List<SlotSave> listSlotInvSavesAB = InventoryCrl.Ins.GetListInvSlotsAB();
		List<SlotSave> listSlotInvSaveB = InventoryCrl.Ins.GetListInvSlotsB();
		bool isStillItemInBackpack = InventoryCrl.Ins.IsStillItemInBP();
		bool isEquiped = !InventoryCrl.Ins.GetBackpackSlot().IsEmpty();

		for (int i = listSlotInvSaveA.Count; i < listSlotInvSavesAB.Count; i++)
		{
			InventoryItem item = listInvItem[i];
			if (isEquiped)
			{
				DragView.Ins.AddToDragLayer(item);
				item.AddDragAction(OnDragInventoryItem);
				item.AddPointerUpAction(OnPointerUpInventoryItem);
				item.SetDisable(false);
				UpdateInventoryItem(item, listSlotInvSavesAB[i]);
			}
			else
			{
				item.RemoveAction(OnDragInventoryItem);
				item.RemoveAction(OnPointerUpInventoryItem);
				item.SetDisable(false);
				UpdateInventoryItem(item, listSlotInvSavesAB[i]);
			}
		}

		for(int i = listSlotInvSavesAB.Count; i < Config.maxInventorySlotCount; i++)
		{
			InventoryItem item = listInvItem[i];
			item.SetDisable(true);
			item.RemoveAction(OnDragInventoryItem);
			item.RemoveAction(OnPointerUpInventoryItem);
		}
	}

	private void OnTouchDelete(SlotSave selectedSlot)
	{
		DialogConfirm dialogConfirm = DialogController.Ins.CreateConfirm();
		dialogConfirm.SetText(Language.Ins.Get("Are you sure want to delete this item ?"));
		DialogController.Ins.Show(dialogConfirm.transform);
		// On confirm: empties the slot, broadcasts the change, closes the dialog and schedules a
		// save.
		dialogConfirm.AddYesAction(() => {
			selectedSlot.SetEmpty();
			Evt.Ins.Fire(GameEvent.OnUpdateSlotSave.ToString(), selectedSlot);
			DialogController.Ins.Hide(dialogConfirm.transform);
			PlayerSave.Ins.ScheduleSave();
		}, false);
		dialogConfirm.AddNoAction(() => {
			DialogController.Ins.Hide(dialogConfirm.transform);
		}, false);
	}

	private void OnTouchSplit(SlotSave slot)
	{
		// Splitting needs a free slot in A or B and more than one item, and is refused for a
		// backpack slot while no backpack is equipped.
		SlotSave slotSave = InventoryCrl.Ins.FindEmptySlotInInvSlotAB();
		if(slotSave == null)
		{
			return;
		}

		if(slot.GetAmount() <= 1)
		{
			return;
		}

		if(!InventoryCrl.Ins.IsEquipingBackpack() && InventoryCrl.Ins.IsBackpackSlotsContain(slot))
		{
			return;
		}

		// The remainder stays with the source; for example 7 splits into 4 kept and 3 moved.
		int otherHalf = (int)(slot.GetAmount() / 2.0f);
		int iHalf = slot.GetAmount() - otherHalf;

		slot.SetAmount(iHalf);
		slotSave.SetAmount(otherHalf);
		slotSave.ContentSave = slot.ContentSave;
		Evt.Ins.Fire(GameEvent.OnUpdateSlotSave.ToString(), slotSave);
		Evt.Ins.Fire(GameEvent.OnUpdateSlotSave.ToString(), slot);
		PlayerSave.Ins.ScheduleSave();

		// Refreshes the button states for the slot that is still selected.
		OnTouchItem(selectedSlot);
	}

	private void OnTouchUse(SlotSave selectedSlot)
	{
		GlobalController.Ins.OnPlayerPressUse(selectedSlot);
	}

	private bool IsUseAvailable(ObjID objID)
	{
		FoodCfg foodCfg = Config.Get<FoodCfg>(objID);
		ContainerCfg containerCfg = Config.Get<ContainerCfg>(objID);

		// Use is offered only for items with a food or container config.
		return foodCfg != null || containerCfg != null;
	}

	private bool IsSplitAvailable(SlotSave slot)
	{
		InventoryInfoCfg invCfg = Config.Get<InventoryInfoCfg>(slot.ContentSave.objID);
		if(invCfg.stackable 
			&& slot.GetAmount() > 1
			&& InventoryCrl.Ins.FindEmptySlotInInvSlotAB() != null)
		{
			return true;
		}
		return false;
	}

	public void UpdateInventoryItem(InventoryItem item, SlotSave slot)
	{
		List<SlotSave> listSlotBackPack = InventoryCrl.Ins.GetListInvSlotsB();
		bool isFromBackPack = listSlotBackPack.Contains(slot);
		item.model = slot;
		
		// Rebound on every repaint; a touch clears every highlight, highlights this widget if its
		// slot is filled, then selects the slot.
		item.SetOnTouch(() => {
			foreach(InventoryItem item2 in listInvItem)
			{
				item2.HighLight(false);
			}
			if (!slot.IsEmpty())
			{
				item.HighLight(true);
			}

			OnTouchItem(slot);
		});

		if (!slot.IsEmpty())
		{
			item.SetIcon(Mapping.Ins.GetSmallSizeSpriteFrom(slot.ContentSave.objID, BuildVarID.None));
			item.SetAmount(slot.GetAmount());
			DurationCfg durationCfg = Config.Get<DurationCfg>(slot.ContentSave.objID);
			if(durationCfg != null)
			{
				float max = durationCfg.maxDuration;
				float dur = SavePropUtil.Ins.GetItemDuration(slot.ContentSave);
				item.SetDuration(dur / max);
			}
			else
			{
				item.ShowDurationBar(false);
			}
		}
		else
		{
			item.HighLight(false);
			item.SetEmpty();
			// Empty backpack slots show the backpack placeholder icon.
			item.ShowBPIcon(isFromBackPack);
		}

		item.SetLock(false);
		bool isEquiped = InventoryCrl.Ins.IsEquipingBackpack();
		// Backpack slots are locked while no backpack is equipped; all others are unlocked.
		if(!isEquiped && isFromBackPack)
		{
			item.SetLock(true);
		}

		// Repainting the selected slot re-runs OnTouchItem, so the button states match its new
		// contents.
		if (slot == selectedSlot)
		{
			OnTouchItem(slot);
		}
	}
}
