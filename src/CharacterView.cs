/*
 * Shows the main player's HP, hunger, thirst, name and combat stats, and binds seven equipment
 * widgets to the inventory controller's equipment slots. Each enable refreshes the stats, builds
 * the slot-to-widget list on the first pass only, then repaints every widget through
 * InventoryView.UpdateInventoryItem and hooks it into DragView. Disable and destroy unhook them
 * again. Start subscribes to game events bound to this GameObject, saves name edits, and fires
 * events so the player redraws its outfit and held items. A slot update repaints a matching
 * equipment widget; an update to a slot outside the equipment list fires a held-item refresh
 * instead.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CydaFen;

public class CharacterView : Crl<CharacterView>
{
	public Slider sliderHP;
	public Text hungerValue;
	public Text thirstValue;
	public Text levelValue;
	public InputField inputName;

	public InventoryItem hat;
	
	public InventoryItem top;

	public InventoryItem bottom;

	public InventoryItem shoe;

	public InventoryItem mainWeapon;

	public InventoryItem backpack;

	public InventoryItem subBackpack;

	public Text atkValue;

	public Text atkSpeedValue;

	public Text armorValue;

	public Text moveSpeedValue;

	public AvatarHoldItem avatarHoldItem;

	/// <summary>
	/// Filled once on the first OnEnable and kept across later enables; each entry's model is the
	/// SlotSave it displays.
	/// </summary>
	private List<InventoryItem> listEquipmentItems = new List<InventoryItem>();
	
	private void OnEnable()
	{
		SurvialStatSave surStat = PlayerSave.Ins.GetMainPlayerSurvialStat();
		OnCharacterHPChange(surStat.GetHP());
		OnCharacterHungerChange(surStat.GetHunger());
		OnCharacterThirstChange(surStat.GetThirst());
		OnCharacterPropChange(null);

		// Building only once keeps the pointer-up and drag handlers from being added again on
		// every re-enable.
		if (listEquipmentItems.Count == 0)
		{
			List<SlotSave> listEquipmentSlot = InventoryCrl.Ins.GetListInvSlotsE();
			foreach (SlotSave slot in listEquipmentSlot)
			{
				// Slots without constraints get no widget; the rest are matched to a widget by
				// reference against the controller's named slot getters.
				SlotConstraints slotConstrains = SavePropUtil.Ins.GetSlotConstraints(slot);
				if(slotConstrains != null)
				{
					InventoryItem invItem = null;
					if(slot == InventoryCrl.Ins.GetHatSlot())
					{
						invItem = hat;
					}
					else if(slot == InventoryCrl.Ins.GetTopSlot())
					{
						invItem = top;
					}
					else if (slot == InventoryCrl.Ins.GetBottomSlot())
					{
						invItem = bottom;
					}
					else if (slot == InventoryCrl.Ins.GetShoeSlot())
					{
						invItem = shoe;
					}
					else if (slot == InventoryCrl.Ins.GetMainWeaponSlot())
					{
						invItem = mainWeapon;
					}
					else if (slot == InventoryCrl.Ins.GetBackpackSlot())
					{
						invItem = backpack;
					}
					else if (slot == InventoryCrl.Ins.GetSubSlot())
					{
						invItem = subBackpack;
					}
					invItem.AddPointerUpAction(OnPointerUpInventoryItem);
					invItem.AddDragAction(OnDragInventoryItem);
					invItem.model = slot;
					listEquipmentItems.Add(invItem);
				}
			}
		}

		// Runs on every enable, so widgets show current contents and regain the DragView handlers
		// that OnDisable removed.
		foreach (InventoryItem equipItem in listEquipmentItems)
		{
			InventoryView.Ins.UpdateInventoryItem(equipItem, equipItem.model as SlotSave);
			DragView.Ins.AddToDragLayer(equipItem);
		}
	}

	private void OnDisable()
	{
		foreach (InventoryItem equipItem in listEquipmentItems)
		{
			DragView.Ins.RemoveDragable(equipItem);
		}
	}

	/// <summary>
	/// Shows the icon again on release, after OnDragInventoryItem hid it; empty slots never hid it,
	/// so they are skipped.
	/// </summary>
	private void OnPointerUpInventoryItem(DragableItem dragItem, PointerEventData arg2)
	{
		SlotSave slot = dragItem.model as SlotSave;
		if (slot.IsEmpty())
		{
			return;
		}
		InventoryItem invItem = dragItem as InventoryItem;
		invItem.icon.gameObject.SetActive(true);
	}

	private void Start()
	{
		// Passing gameObject binds each subscription to this object's lifetime.
		Evt.Ins.AutoRegister(GameEvent.OnUpdateSlotSave.ToString(), OnUpdateSlotSave, gameObject);
		Evt.Ins.AutoRegister(GameEvent.OnCharacterHPChange.ToString(), OnCharacterHPChange, gameObject);
		Evt.Ins.AutoRegister(GameEvent.OnCharacterHungerChange.ToString(), OnCharacterHungerChange, gameObject);
		Evt.Ins.AutoRegister(GameEvent.OnCharacterThirstChange.ToString(), OnCharacterThirstChange, gameObject);
		Evt.Ins.AutoRegister(GameEvent.OnCharacterPropChange.ToString(), OnCharacterPropChange, gameObject);

		Debug.Log("sur stat : " + PlayerSave.Ins.GetMainPlayerSurvialStat().charName);
		inputName.text = PlayerSave.Ins.GetMainPlayerSurvialStat().charName;
		inputName.onEndEdit.AddListener(OnFinishChangeName);

		// The outfit event is fired on a later frame, while the held-item event below fires at
		// once during Start.
		Invoker.invokeLaterFrame(() => {
			Evt.Ins.Fire(GameEvent.OnMainPlayerUpdateOutFit.ToString(), InventoryCrl.Ins.GetListEquipmentSlots());
		});

		Evt.Ins.Fire(GameEvent.UpdateMainPlayerHoldItem.ToString(), new object[] { InventoryCrl.Ins.GetMainWeaponSlot(), InventoryCrl.Ins.GetSubSlot() });
	}

	private void OnCharacterThirstChange(object obj)
	{
		int thirst = (int)obj;
		thirstValue.text = thirst + string.Empty;
	}

	private void OnCharacterHungerChange(object obj)
	{
		int hunger = (int)obj;
		hungerValue.text = hunger + string.Empty;
	}

	private void OnCharacterHPChange(object obj)
	{
		int hp = (int)obj;
		CharacterCfg charCfg = Config.Get<CharacterCfg>(ObjID.MainPlayer);
		// Multiplying by 1.0f makes this a float division; for example hp 50 and maxHP 200 give
		// 0.25, where integer division would give 0.
		sliderHP.value = 1.0f * hp / charCfg.maxHP;
	}

	private void OnFinishChangeName(string newName)
	{
		SurvialStatSave mainPlayerStat = PlayerSave.Ins.GetMainPlayerSurvialStat();
		mainPlayerStat.SetName(newName);
		// Persists the new name through the save's scheduled write.
		PlayerSave.Ins.ScheduleSave();
	}

	private void OnDestroy()
	{
		foreach (InventoryItem equipItem in listEquipmentItems)
		{
			DragView.Ins.RemoveDragable(equipItem);
		}
	}

	/// <summary>
	/// Hides the widget's own icon while dragging, so that only DragView's floating sprite shows
	/// the item.
	/// </summary>
	private void OnDragInventoryItem(DragableItem dragItem, PointerEventData eventData)
	{
		InventoryItem invItem = dragItem as InventoryItem;
		SlotSave slot = invItem.model as SlotSave;
		if (slot.IsEmpty())
		{
			return;
		}
		invItem.icon.gameObject.SetActive(false);
	}

	/// <summary>
	/// Looks up the equipment widget bound to the updated slot; the first match is repainted and
	/// the method returns.
	/// </summary>
	private void OnUpdateSlotSave(object obj)
	{
		SlotSave slotSave = obj as SlotSave;
		List<SlotSave> listEquipmentSlot = InventoryCrl.Ins.GetListEquipmentSlots();

		foreach (InventoryItem item in listEquipmentItems)
		{
			if (item.model == slotSave)
			{
				InventoryView.Ins.UpdateInventoryItem(item, slotSave);
				// The outfit event fires only when the updated slot is also in the controller's
				// equipment list.
				if (listEquipmentSlot.Contains(slotSave))
				{
					Evt.Ins.Fire(GameEvent.OnMainPlayerUpdateOutFit.ToString(), InventoryCrl.Ins.GetListEquipmentSlots());
				}
				return;
			}
		}

		// Reached only when no equipment widget holds this slot.
		if (!listEquipmentSlot.Contains(slotSave))
		{
			Evt.Ins.Fire(GameEvent.UpdateMainPlayerHoldItem.ToString(), new object[] { InventoryCrl.Ins.GetMainWeaponSlot(), InventoryCrl.Ins.GetSubSlot() });
		}
	}

	private void OnCharacterPropChange(object obj)
	{
		// Skips updates while hidden; OnEnable calls this with null to catch up on show.
		if (this.gameObject == null || !gameObject.activeSelf)
		{
			return;
		}
		atkValue.text = CharacterStat.Ins.Dmg + string.Empty;
		atkSpeedValue.text = CharacterStat.Ins.AtkSpd + string.Empty;
		armorValue.text = CharacterStat.Ins.Armor + string.Empty;
		moveSpeedValue.text = CharacterStat.Ins.MoveSpd + string.Empty;
	}
}
