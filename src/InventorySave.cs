/*
 * Holds the player's inventory as a main slot list plus a separate list of backpack slots. Create
 * builds the main list, and GetBackpackSlot finds the slot constrained to backpacks.
 * GetAllActiveSlots adds the backpack list only while that slot holds something.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventorySave
{
  public List<SlotSave> listInventorySlot;

  public List<SlotSave> listBackpackSlots; 

 

  /// <summary>
  /// The layout is slotCount unconstrained slots followed by seven constrained ones. For example,
  /// slotCount 10 gives 17 slots, with the hat slot at index 10 and a slot taking a weapon or food
  /// at index 16. listBackpackSlots stays null here.
  /// </summary>
  public static InventorySave Create(int slotCount)
  {
    InventorySave inv = new InventorySave();
    inv.listInventorySlot = new List<SlotSave>();
    for(int i = 0; i<slotCount; i++) {
      inv.listInventorySlot.Add(SlotSave.Create());
    }
    inv.listInventorySlot.Add(SlotSave.Create(CydaFen.SlotConstraintsID.Hat));
    inv.listInventorySlot.Add(SlotSave.Create(CydaFen.SlotConstraintsID.Top));
    inv.listInventorySlot.Add(SlotSave.Create(CydaFen.SlotConstraintsID.Bottom));
    inv.listInventorySlot.Add(SlotSave.Create(CydaFen.SlotConstraintsID.Shoe));
    inv.listInventorySlot.Add(SlotSave.Create(CydaFen.SlotConstraintsID.Weapon));
    inv.listInventorySlot.Add(SlotSave.Create(CydaFen.SlotConstraintsID.Backpack));
    inv.listInventorySlot.Add(SlotSave.Create(CydaFen.SlotConstraintsID.Weapon, CydaFen.SlotConstraintsID.Food));
    return inv;
  }
  /// <summary>
  /// With an empty backpack slot this returns the stored list itself, so callers can change the
  /// save through it. Otherwise it returns a new combined list, and adding to or removing from that
  /// list does not change the save.
  /// </summary>
  public List<SlotSave> GetAllActiveSlots()
  {
    SlotSave backpackSlot = GetBackpackSlot();
    if(backpackSlot.IsEmpty()) {
      return this.listInventorySlot;
    }
    List<SlotSave> newList = new List<SlotSave>(this.listInventorySlot);
    newList.AddRange(this.listBackpackSlots);
    return newList;

  }
 
  /// <summary>
  /// Returns the first slot whose constraints include Backpack, or null when no slot has them.
  /// </summary>
  public SlotSave GetBackpackSlot()
  {
    foreach(SlotSave slot in listInventorySlot) {
      SlotConstraints cons = SavePropUtil.Ins.GetSlotConstraints(slot);
      if(cons != null && cons.Contain(CydaFen.SlotConstraintsID.Backpack)) {
        return slot;
      }
    }
    return null;

  }
  /// <summary>
  /// Creates the backpack list on first use, so this never returns null.
  /// </summary>
  public List<SlotSave> GetBackpackSlots()
  {
    if(this.listBackpackSlots==null) {
      this.listBackpackSlots = new List<SlotSave>();
      
    }
    return this.listBackpackSlots;
  }

}
