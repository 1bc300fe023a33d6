using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// script is used to manage the player inventory,
/// all hardcode config should belongs here such as size of cubicle
/// </summary>
public class InventoryCrl : MonoBehaviour
{
    public static InventoryCrl Ins;
    // inventory reference
    private InventorySave inventory;
    [HideInInspector]
    public List<SlotSave> listSlotEffected = new List<SlotSave>();

    /// <summary>
    /// the player inventory save, loaded on first use
    /// </summary>
    public InventorySave Inventory {
        get {
            if (inventory == null)
            {
                // This is loaded once and cached; later changes to the save's inventory object are
                // not picked up by this property.
                inventory = PlayerSave.Ins.GetInventory();
            }
            return inventory;
        }
    }

    void Awake()
    {
        Ins = GetComponent<InventoryCrl>();
    }

    // Use this for initialization
    void Start()
    {
        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnSwapDragableItem.ToString(), new Action<object>(OnSwapDragableItem), gameObject);
    }

    private void OnSwapDragableItem(object obj)
    {
        object[] objs = (object[])obj;
        DragableItem from = objs[0] as DragableItem;
        DragableItem to = objs[1] as DragableItem;
        SlotSave fromSlot = from.model as SlotSave;
        SlotSave toSlot = to.model as SlotSave;

        bool isContianFromAndTo = true;

        List<SlotSave> activeInvSlot = Inventory.GetAllActiveSlots();
        // Both slots must belong to this inventory's active slots, which stops drags from storage
        // or other containers from being handled here.
        if (!activeInvSlot.Contains(fromSlot) || !activeInvSlot.Contains(toSlot))
        {
            isContianFromAndTo = false;
        }
        if (!isContianFromAndTo)
        {
            //failed if there is stranger item not in the current management
            return;
        }

        Debug.Log("inventory crl");
        //check weapon move to backpack
        if (!fromSlot.IsEmpty())
        {
            var backpackCfg = GameUtil.Ins.GetCfg<BackpackCfg>(fromSlot.ContentSave);
            if (backpackCfg != null)
            {
                List<SlotSave> listSlotInvB = GetListInvSlotsB(); 
                // A backpack may not be placed into any of the slots it itself adds.
                if (listSlotInvB.Contains(toSlot))
                {
                    DialogOK diaLogOK = DialogController.Ins.CreateDialogOK(Language.Ins.Get("Can not put backpack in this slot"), null);
                    DialogController.Ins.Show(diaLogOK.transform);
                    return;
                }
            }
        }

        Swap(fromSlot, toSlot);
    }

    public List<SlotSave> AddToInventory(ResourcePack res)
    {
        List<ResourcePack> listRemain;
        return AddToInventory(new List<ResourcePack>() { res }, out listRemain);
    }

    public List<SlotSave> AddToInventory(List<ResourcePack> listRes, out List<ResourcePack> listRemain)
    {
        // reset output 
        listRemain = null;
        // Slots are appended once per operation, so a slot touched by two resources, or twice for
        // one resource, appears more than once.
        List<SlotSave> listSlotEffect = new List<SlotSave>();
   
        foreach (ResourcePack res in listRes)
        {
          
            var baseSaveEmpty = GameUtil.Ins.CreateEmptyBS(res.objID);
            int remain = AddToInventory(baseSaveEmpty, res.amount);
            // listSlotEffected is cleared by every call to the single-item AddToInventory, so it
            // is copied out right after each call, before the next resource overwrites it.
            listSlotEffect.AddRange(this.listSlotEffected);
     
            if (remain > 0)
            {
                if (listRemain == null)
                {
                    listRemain = new List<ResourcePack>();
                }
                // The remainder is reported with the same objID as the pack that could not be
                // fully placed, so the caller can retry or drop it.
                listRemain.Add(new ResourcePack(baseSaveEmpty.objID, remain));
            }
        }
        return listSlotEffect;
    }


    #region  need to remove , because there are few functions used the same , is very bad

    /// <summary>
    /// Find the highest amount slot item. There are 2 case
    /// 1) the object with objID is NONE, which is empty slot, return the first slot with empty slot
    /// 2) is a defined objID, return the never seeing items
    /// </summary>
    /// <returns>The highest amount slot.</returns>
    /// <param name="objID">object identifier.</param>
    private SlotSave FindHighestAmountSlot(CydaFen.ObjID objID, List<SlotSave> listSlotToSearch)
    {
        int amount = -1;
        SlotSave resultSlotSave = null;
        InventoryInfoCfg infoCfg = Config.Get<InventoryInfoCfg>(objID);
        foreach (SlotSave invSlot in listSlotToSearch)
        {
            // Only stacks that are strictly below maxStackCount qualify, so a non-stackable item
            // or a full stack always yields null and the caller falls back to an empty slot.
            if (infoCfg.stackable && !invSlot.IsEmpty() && invSlot.ContentSave.objID == objID && invSlot.GetAmount() > amount && invSlot.GetAmount() < infoCfg.maxStackCount)
            {
                resultSlotSave = invSlot;
                amount = resultSlotSave.GetAmount();
            }
        }

        return resultSlotSave;
    }

    /// <summary>
    /// add <paramref name="count" /> itms of <paramref name="objID" /> to inventory
    /// priority to stackable item to add to, then ordering to bottom right
    /// </summary>
    /// <returns>The to inventory.</returns>
    /// <param name="objID">object I.</param>
    /// <param name="count">Count.</param>
    public int AddToInventory(BaseSave baseSave, int count)
    {
        this.listSlotEffected.Clear();

        int remainCount = count;
        InventoryInfoCfg infoCfg = Config.Get<InventoryInfoCfg>(baseSave.objID);
        int totalOpCount = 0;
        while (remainCount > 0)
        {
            totalOpCount += 1;
            // This guard stops the loop after 100 passes and reports 0 remaining, so the caller
            // then sees the whole amount as added even if some of it was not placed.
            if (totalOpCount > 100)
            {
                return 0;
            }
            List<SlotSave> inventorySlot = GetAllActiveInventorySlots();
            // This is looked up again on every pass because the previous pass may have filled a
            // stack to maxStackCount, and a full stack is no longer a candidate.
            SlotSave invSlot = FindHighestAmountSlot(baseSave.objID, inventorySlot);

            //only stackable item will add if there is a highest slot or stackable is one
            if (invSlot != null)
            {
                int oldInvAmount = invSlot.GetAmount();
                // Clamping with the current amount as the lower bound means the slot never loses
                // items here; with 7 in a slot, maxStackCount 10 and 5 to add, the slot becomes 10
                // and dt is 3, so 2 stay in remainCount for the next pass.
                invSlot.SetAmount(Mathf.Clamp(invSlot.GetAmount() + remainCount, invSlot.GetAmount(), infoCfg.maxStackCount));
                int dt = invSlot.GetAmount() - oldInvAmount;
                remainCount -= dt;
                this.listSlotEffected.Add(invSlot);
            }
            else
            {
                // This searches slots A then B in list order, while the stacking search above uses
                // the active inventory slots, which include B only while a backpack is worn.
                SlotSave slotEmpty = FindEmptySlotInInvSlotAB();
                //slotEmpty have to be order first bottom seccond right
                if (slotEmpty == null)
                {
                    // failed because no more empty slot
                    return remainCount;
                }
                else
                {
                    // set content for the empty slot
                    slotEmpty.ContentSave = baseSave;
                    // A non-stackable item takes exactly one per empty slot; adding 3 of them
                    // therefore uses three passes and three slots.
                    var maxStackCount = infoCfg.stackable ? infoCfg.maxStackCount : 1; 

                    int oldInvAmount = 0;
                    slotEmpty.SetAmount(
                         Mathf.Clamp(slotEmpty.GetAmount() + remainCount, 0, maxStackCount
                        ));
                    int dt = slotEmpty.GetAmount() - oldInvAmount;
                    remainCount -= dt;
                    this.listSlotEffected.Add(slotEmpty);
                    // The next empty slot gets its own copy, so a change to one item's state
                    // (a tool's wear) never changes another's.
                    baseSave = new BaseSave(baseSave.objID) { dic = new Dictionary<string, object>(baseSave.dic) };
                }
            }
        }
        return remainCount;
    }

    /// <summary>
    /// Cans the contain enough.
    /// </summary>
    /// <returns><c>true</c>, if contain enough was canned, <c>false</c> otherwise.</returns>
    /// <param name="listRes">List res.</param>
    public bool CanContainEnough(List<ResourcePack> listRes)
    {
        List<SlotSave> inventorySlot = GetAllActiveInventorySlots();

        // Copies of slot ids and amounts are used for the simulation so that the check never
        // changes the real inventory; later resources in listRes see the space taken by earlier
        // ones.
        List<ResourcePack> listTestSlotPack = new List<ResourcePack>();
        foreach (SlotSave slot in inventorySlot)
        {
            if (slot.IsEmpty())
            {
                listTestSlotPack.Add(new ResourcePack(CydaFen.ObjID.None, 0));
            }
            else
            {
                listTestSlotPack.Add(new ResourcePack(slot.ContentSave.objID, slot.GetAmount()));
            }
        }

        foreach (ResourcePack res in listRes)
        {
            int testingAmount = res.amount;
            InventoryInfoCfg cfg = GameUtil.Ins.GetCfg<InventoryInfoCfg>(res.objID);

            List<ResourcePack> listHandleTestSlotPack = new List<ResourcePack>();
            //handle stackable first
            foreach (ResourcePack testSlotPack in listTestSlotPack)
            {
                // The first pass fills existing stacks of the same item, and the second pass
                // claims empty slots, which mirrors the order AddToInventory uses.
                if (testSlotPack.objID != CydaFen.ObjID.None && testSlotPack.objID == res.objID)
                {
                    listHandleTestSlotPack.Add(testSlotPack);
                }
            }
            foreach (ResourcePack testSlotPack in listHandleTestSlotPack)
            {
                if (cfg.stackable)
                {
                    int oldTestAmount = testSlotPack.amount;
                    testSlotPack.amount = Mathf.Clamp(testSlotPack.amount + testingAmount, testSlotPack.amount, cfg.maxStackCount);
                    
                    int dt = testSlotPack.amount - oldTestAmount;
                    testingAmount -= dt;
                    if (testingAmount == 0)
                    {
                        break;
                    }
                }
            }

            // this case is for empty slot
            if (testingAmount > 0)
            {
                foreach (ResourcePack testSlotPack in listTestSlotPack)
                {
                    if (testSlotPack.objID == CydaFen.ObjID.None)
                    {
                       
                        // Once claimed, the simulated empty slot keeps this objID, so a later
                        // resource cannot use it as an empty slot.
                        testSlotPack.objID = res.objID;

                        int oldTestAmount = testSlotPack.amount;

                        var maxStack = cfg.stackable ? cfg.maxStackCount : 1;
                        testSlotPack.amount = Mathf.Clamp(testSlotPack.amount + testingAmount, testSlotPack.amount, maxStack);
                      
                        int dt = testSlotPack.amount - oldTestAmount;
                        testingAmount -= dt;
                        if (testingAmount == 0)
                        {
                            break;
                        }
                    }
                }
            }

            if (testingAmount > 0)
            {
                return false;
            }
        }
        return true;
    }


    public bool CanContainEnough(InboxItemSave item)
    {
        InventoryInfoCfg infoCfg = GameUtil.Ins.GetCfg<InventoryInfoCfg>(item.objID);

        List<SlotSave> inventorySlot = GetAllActiveInventorySlots();

        int emptyStackCount = 0;
        foreach (SlotSave invSlot in inventorySlot)
        {
            if (invSlot.IsEmpty())
            {
                // Every empty slot is counted at full maxStackCount, even for non-stackable items,
                // and existing partial stacks of the same item are not counted.
                emptyStackCount += infoCfg.maxStackCount;
            }
        }

        return emptyStackCount >= item.amount.Get<int>();
    }


    #endregion

    /// <summary>
    /// find the empty slot in invSlotAB
    /// </summary>
    /// <returns>The empty slot, or null if there is none.</returns>
    public SlotSave FindEmptySlotInInvSlotAB()
    {
        List<SlotSave> slotSaveListAB = GetListInvSlotsAB();
        SlotSave emptyInvSlot = slotSaveListAB.Find(item => {
            return item.IsEmpty();
        });
        if (emptyInvSlot != null)
        {
            // clear the amount
            emptyInvSlot.SetAmount(0);
        }
        return emptyInvSlot;
    }


    #region could be a feature need to upgrade backpack, only free mode
    public void ClearInventory(List<SlotSave> keepSlots)
    {
        if (keepSlots != null)
        {
            List<SlotSave> listAllSlot = GetAllSlots();

            foreach (SlotSave slot in listAllSlot)
            {
                // Kept slots are matched by reference, so a keepSlots list must hold the same
                // SlotSave objects returned by GetAllSlots.
                if (keepSlots.Contains(slot))
                {
                    continue;
                }
                slot.SetEmpty();
            }


            List<SlotSave> listInvBKS = GetListInvSlotsB();
            List<SlotSave> keepSlotFromB = keepSlots.FindAll((item) =>
            {
                // don't want handitem in inventory slots B
                return listInvBKS.Contains(item);
            });

            // swap the item equiping in backpack into inv slot 
            List<SlotSave> listInvAKS = GetListInvSlotA();

            // Kept items sitting in backpack slots are moved into free slots of A so that they
            // survive when CheckInventorySize clears B for an empty backpack slot.
            foreach (SlotSave keepInBSlot in keepSlotFromB)
            {
                SlotSave emptySlotInvA = listInvAKS.Find(item =>
                {
                    return item.IsEmpty();
                });
                Swap(keepInBSlot, emptySlotInvA);
            }
        }

        // This runs even when keepSlots is null, so the size of B always follows the current
        // backpack slot after a clear.
        CheckInventorySize(GetBackpackSlot());
    }

    private List<SlotSave> GetAllSlots()
    {
        List<SlotSave> allSlot = new List<SlotSave>(Inventory.listInventorySlot);
        allSlot.AddRange(Inventory.listBackpackSlots);
        return allSlot;
    }


    #endregion 




    /// <summary>
    /// all Item if there is an exist in that list , return sufficient or not
    /// </summary>
    /// <returns><c>true</c>, if sufficient was ised, <c>false</c> otherwise.</returns>
    /// <param name="listReqUniqueElement">List req unique element.</param>
    public bool IsSufficient(List<SlotSave> listToSearch, List<ResourcePack> listReqUniqueElement)
    {

        foreach (ResourcePack res in listReqUniqueElement)
        {
            int amount = GetCountFor(listToSearch, res.objID);
            if (amount < res.amount)
            {
                return false;
            }
        }
        return true;
    }

    public bool IsSufficient(params ResourcePack[] requires)
    {
        foreach (ResourcePack require in requires)
        {
            // Hand requirements are always treated as met and never counted in the inventory.
            if (require.objID == CydaFen.ObjID.Hand)
            {
                continue;
            }
            int amount = GetCountFor(require.objID);

            if (amount < require.amount)
            {
                return false;
            }
        }

        return true;
    }

    #region specific for cubicle mode cfg size, going to remove

    /// <summary>
    /// in cubicle code, we only increase inventory slot B size
    /// </summary>
    /// <param name="addSize"></param>
    public void IncreaseSize(int addSize)
    {
        List<SlotSave> inventorySlot = GetListInvSlotsB();
        for (int i = 0; i < addSize; i++)
        {
            SlotSave slotSave = SlotSave.Create();
            inventorySlot.Add(slotSave);
        }
        PlayerSave.Ins.ScheduleSave();
    }

    public void DecreaseSize(int decreaseSize)
    {
        List<SlotSave> inventorySlot = GetListInvSlotsB();
        for (int i = 0; i < decreaseSize; i++)
        {
            // Removal is from the end and stops at a slot that still holds an item, so no item is
            // lost; such slots stay until they are emptied and the size is checked again.
            if (!inventorySlot[inventorySlot.Count - 1].IsEmpty())
            {
                break;
            }
            inventorySlot.RemoveAt(inventorySlot.Count - 1);
        }
        PlayerSave.Ins.ScheduleSave();
    }

    #endregion 

    private SlotSave GetSlot(CydaFen.ObjID objID, bool lowAmountPriority = true)
    {
        List<SlotSave> listAllSlot = GetAllActiveSlots();

        var listFoundSlot = listAllSlot.FindAll((slot) =>
        {
            return !slot.IsEmpty() && slot.ContentSave.objID == objID;
        });
        // With several matching stacks, the smallest one is chosen first so that removal empties
        // partial stacks before full ones; ties keep the earlier slot.
        if (listFoundSlot.Count > 1 && lowAmountPriority)
        {
            //find low amount slot first
            SlotSave slotSave = listFoundSlot[0];
            foreach (SlotSave slot in listFoundSlot)
            {
                if (slot.GetAmount() < slotSave.GetAmount())
                {
                    slotSave = slot;
                }
            }
            return slotSave;
        }
        else if (listFoundSlot.Count > 0)
        {
            return listFoundSlot[0];
        }
        return null;
    }

    public SlotSave GetSlot(BaseSave baseSave)
    {
        List<SlotSave> listAllSlot = GetAllActiveSlots();
        foreach (var slot in listAllSlot)
        {
            // This compares by reference, so only the slot holding this exact BaseSave object
            // matches, not one holding another item with the same objID.
            if (!slot.IsEmpty() && slot.ContentSave == baseSave)
            {
                return slot;
            }
        }
        return null;
    }


    public List<SlotSave> GetListSlot(CydaFen.ObjID objID)
    {
        List<SlotSave> listFoundSlot = new List<SlotSave>();
        // This reads only listInventorySlot, so backpack slots are never included, unlike
        // GetCountFor and GetSlot.
        foreach (SlotSave slot in Inventory.listInventorySlot)
        {
            if (!slot.IsEmpty() && slot.ContentSave.objID == objID)
            {
                listFoundSlot.Add(slot);
            }
        }
        return listFoundSlot;
    }

    /// <summary>
    /// could be weapon, dmg item belongs to constraint
    /// </summary>
    /// <returns>The weapon slot.</returns>
    public SlotSave GetInventorySlots(params CydaFen.SlotConstraintsID[] constraintsList)
    {
        if (constraintsList == null || constraintsList.Length == 0)
        {
            return null;
        }

        // The first slot in list order whose constraints contain all the requested ids wins, so
        // the order of listInventorySlot decides which slot is returned when several qualify.
        foreach (SlotSave slot in Inventory.listInventorySlot)
        {
            SlotConstraints slotConstrain = SavePropUtil.Ins.GetSlotConstraints(slot);
            if (slotConstrain != null)
            {
                if (slotConstrain.ContainAll(constraintsList))
                {
                    return slot;
                }
            }
        }
        return null;
    }

    #region non - limit amount


    /// <summary>
    /// Minus specified resources
    /// <!--
    /// there is for rule is priority the empty space of slot
    /// if there is no empty space, find the lowest amount item
    /// -->
    /// </summary>
    /// <param name="resPacks">Res packs.</param>
    public void Minus(params ResourcePack[] resPacks)
    {
        this.listSlotEffected.Clear();
        foreach (ResourcePack res in resPacks)
        {
            int remainMinus = res.amount;
            // Each pass takes from the smallest matching stack and loops until the requested
            // amount is removed, so callers must check IsSufficient first; otherwise GetSlot
            // returns null once the item runs out.
            while (remainMinus > 0)
            {
                SlotSave slot = GetSlot(res.objID, true);
                int amount = Mathf.Min(slot.GetAmount(), remainMinus);
                slot.SetAmount(slot.GetAmount() - amount);
                remainMinus -= amount;
                if (slot.GetAmount() <= 0)
                {
                    slot.SetEmpty();
                }
                this.listSlotEffected.Add(slot);
            }
        }
    }


    public List<SlotSave> Minus(SlotSave prioritySlot = null ,params ResourcePack[] resPacks)
    {
        this.listSlotEffected.Clear();

        foreach (ResourcePack res in resPacks)
        {
            SlotSave slot = null;
            // A non-empty prioritySlot is used for every pack in resPacks regardless of its objID,
            // and the full amount comes out of one slot without spilling into other stacks.
            if (prioritySlot != null && !prioritySlot.IsEmpty())
            {
                slot = prioritySlot;
            }
            else
            {
                slot = GetSlot(res.objID, true);
            }
     
            slot.SetAmount(slot.GetAmount() - res.amount);
            if (slot.GetAmount() <= 0)
            {
                slot.SetEmpty();
            }
            this.listSlotEffected.Add(slot);
        }
        // The shared listSlotEffected is returned directly, so the next Minus or AddToInventory
        // call clears and refills the list the caller holds.
        return this.listSlotEffected;
    }
    #endregion 


    /// <summary>
    /// Gets the count for the specified objID in inventory.
    /// </summary>
    /// <returns>The count for.</returns>
    /// <param name="objID">object I.</param>
    public int GetCountFor(CydaFen.ObjID objID)
    {
        List<SlotSave> listAllSlot = GetAllActiveSlots();
        return GetCountFor(listAllSlot, objID);
    }

    public int GetCountFor(List<SlotSave> listToSearch, CydaFen.ObjID objID)
    {
        int total = 0;
        foreach (SlotSave slot in listToSearch)
        {
            if (!slot.IsEmpty() && slot.ContentSave.objID == objID)
            {
                total += slot.GetAmount();
            }

        }

        return total;
    }
    #region swap function

    internal bool IsSlotFull(SlotSave outputSlot)
    {
        BaseSave baseSave = outputSlot.ContentSave;
        InventoryInfoCfg cfg = Config.Get<InventoryInfoCfg>(baseSave.objID);
        // A slot counts as full when it reaches maxStackCount; the stackable flag is not checked
        // here.
        if (outputSlot.GetAmount() >= cfg.maxStackCount)
        {
            return true;
        }
        return false;
    }

    public bool IsSlotCanContain(SlotSave invSlot, CydaFen.ObjID objID)
    {
        // A slot without constraints accepts anything, while a constrained slot accepts only
        // objects that have a SlotConstraintsCfg whose constraints it contains.
        SlotConstraints invSlotCts = SavePropUtil.Ins.GetSlotConstraints(invSlot);
        if (invSlotCts != null)
        {
            SlotConstraintsCfg objCtsCfg = Config.Get<SlotConstraintsCfg>(objID);
            if (objCtsCfg == null )
            {
                return false;
            }

            if (invSlotCts.Contain(objCtsCfg.constraints.ToArray()))
            {
                return true;
            }
        }
        else
        {
            return true;
        }
        return false;
    }

    public void Swap(SlotSave fromSlot, SlotSave toSlot)
    {
        if (fromSlot.IsEmpty())
        {
            Debug.LogError("func not support from slot empty");
            return;
        }

        bool success = true;
        // Both directions are checked because a swap also moves the target's content back into
        // fromSlot.
        if (!IsSlotCanContain(toSlot, fromSlot.ContentSave.objID))
        {
            success = false;
        }
        if (!toSlot.IsEmpty())
        {
            if (!IsSlotCanContain(fromSlot, toSlot.ContentSave.objID))
            {
                success = false;
            }
        }
     
        if (success)
        {
            SlotCrl.Ins.Swap(fromSlot, toSlot);
            Evt.Ins.Fire(CydaFen.GameEvent.OnUpdateSlotSave.ToString(), fromSlot);
            Evt.Ins.Fire(CydaFen.GameEvent.OnUpdateSlotSave.ToString(), toSlot);
            PlayerSave.Ins.ScheduleSave();
        }

        //check if there is a backpack change
        var backpack = GetBackpackSlot();
        // The backpack size check also runs when the swap was refused; in that case it only
        // re-applies the current backpack state.
        if (toSlot == backpack)
        {
            CheckInventorySize(toSlot);
        }
        else if (fromSlot == backpack)
        {
            CheckInventorySize(fromSlot);
        }



        // The change event is fired even when the swap was refused, so listeners must read the
        // slots rather than assume they changed.
        Evt.Ins.Fire(CydaFen.GameEvent.OnMainPlayerInventoryChange.ToString(), new object[] {fromSlot, toSlot});
    }
    #endregion 

    /// <summary>
    /// control inventory slotB size when modify
    /// </summary>
    public void CheckInventorySize(SlotSave changeSlot)
    {
        if (changeSlot.IsEmpty())
        {
            List<SlotSave> slotSavesInvB = GetListInvSlotsB();
            // IsStillItemInBP returns true when any B slot is occupied, so B is cleared only when
            // it holds nothing, and items are never dropped by removing the backpack.
            bool isItemLeftInBP = IsStillItemInBP();
            if (!isItemLeftInBP)
            {
                slotSavesInvB.Clear();
            }
        }
        else
        {
            List<SlotSave> slotSavesInvB = GetListInvSlotsB();
            int currentBSize = slotSavesInvB.Count;
            BackpackCfg config = Config.Get<BackpackCfg>(changeSlot.ContentSave.objID);
            // Slot B is resized to addSize of the equipped backpack; for example, with 6 slots and
            // addSize 4, the last 2 slots are removed from the end unless they still hold items.
            int limitSlot = config.addSlot;
           
            if (currentBSize < limitSlot)
            {
                IncreaseSize(limitSlot - currentBSize);
            }
            else if (currentBSize > limitSlot)
            {
                DecreaseSize(currentBSize - limitSlot);
            }
        }

        Evt.Ins.Fire(CydaFen.GameEvent.OnUpdateBackpackSize.ToString(), null);
        PlayerSave.Ins.ScheduleSave();
    }

    public bool IsStillItemInBP()
    {
        List<SlotSave> slotSavesInvB = GetListInvSlotsB();

        foreach (SlotSave slot in slotSavesInvB)
        {
            if (!slot.IsEmpty())
            {
                return true;
            }
        }
        return false;
    }

    public bool IsEmpty()
    {
        // Only listInventorySlot is checked, so items left in backpack slots B do not make the
        // inventory count as non-empty.
        List<SlotSave> slotSavesAE = GetListInvSlotsAE();

        foreach (SlotSave slot in slotSavesAE)
        {
            if (!slot.IsEmpty())
            {
                return false;
            }
        }
        return true;
    }


    public bool IsSubSlotReplaceMainWeapon()
    {
        SlotSave mainWpSlot = GetMainWeaponSlot();
        // This is true only when the main weapon slot is empty and the sub slot holds an item that
        // has a DmgCfg.
        if (mainWpSlot.IsEmpty())
        {
            SlotSave subSlot = GetSubSlot();
       
            if (!subSlot.IsEmpty())
            {
                var baseSave = subSlot.ContentSave;
                DmgCfg dmgCfg = Config.Get<DmgCfg>(baseSave.objID);
                if (dmgCfg != null)
                {
                    return true;
                }
            }
        }
        return false;
    }


    public List<SlotSave> GetListEquipmentSlots()
    {
        return new List<SlotSave>()
        {  this.GetHatSlot(),this.GetTopSlot(),this.GetBottomSlot(),this.GetShoeSlot(),this.GetBackpackSlot()};
    }
    //could be medicineSubSlot OR Food
    public SlotSave GetSubSlot()
    {
        return GetInventorySlots(CydaFen.SlotConstraintsID.Food, CydaFen.SlotConstraintsID.Weapon);
    }


    public SlotSave GetMainWeaponSlot()
    {
        return GetInventorySlots(CydaFen.SlotConstraintsID.Weapon);
    }

    public SlotSave GetBackpackSlot()
    {
        return GetInventorySlots(CydaFen.SlotConstraintsID.Backpack);
    }

    public SlotSave GetHatSlot()
    {
        return GetInventorySlots(CydaFen.SlotConstraintsID.Hat);
    }

    public SlotSave GetTopSlot()
    {
        return GetInventorySlots(CydaFen.SlotConstraintsID.Top);
    }

    public SlotSave GetBottomSlot()
    {
        return GetInventorySlots(CydaFen.SlotConstraintsID.Bottom);
    }

    public SlotSave GetShoeSlot()
    {
        return GetInventorySlots(CydaFen.SlotConstraintsID.Shoe);
    }

    /// <summary>
    /// get list all active slots
    /// </summary>
    /// <returns></returns>
    public List<SlotSave> GetAllActiveSlots()
    {
        return Inventory.GetAllActiveSlots();
    }

    /// <summary>
    /// this only get specifically invSLotB backpack
    /// not include equipment B slots ,handitem and subslot
    /// </summary>
    /// <returns></returns>
    public List<SlotSave> GetListInvSlotsB()
    {
        //get the bag size
        return Inventory.GetBackpackSlots();
    }


    /// <summary>
    /// is equiping back pack
    /// </summary>
    /// <returns></returns>
    public bool IsEquipingBackpack()
    {
        var backpackSlot = GetBackpackSlot();
        return !backpackSlot.IsEmpty();

    }


    public List<SlotSave> GetAllActiveInventorySlots()
    {
        List<SlotSave> invSlotA = GetListInvSlotA();
        if (IsEquipingBackpack())
        {
            // Backpack slots count as active only while the backpack slot holds an item, so their
            // contents are ignored for stacking while no backpack is worn.
            invSlotA.AddRange(GetListInvSlotsB());
        }
        return invSlotA;
    }
    /// <summary>
    /// not include equipment slots, docking slots, handitem,
    /// </summary>
    /// <returns></returns>
    public List<SlotSave> GetListInvSlotA()
    {
        List<SlotSave> invSlotAE = GetListInvSlotsAE();
        List<SlotSave> invSlotE = GetListInvSlotsE();
        List<SlotSave> invSlotA = new List<SlotSave>();

        foreach (SlotSave slot in invSlotAE)
        {
            // Equipment, main weapon and sub slots are taken out by reference, so A is what is
            // left of listInventorySlot.
            if (invSlotE.Contains(slot))
            {
                continue;
            }
            invSlotA.Add(slot);
        }

        return invSlotA;

    }

    public List<SlotSave> GetListInvSlotsE()
    {
        List<SlotSave> invSlotE = GetListEquipmentSlots();
        //leave a space for the handItem
        invSlotE.Add(GetMainWeaponSlot());
        invSlotE.Add(GetSubSlot());
        return invSlotE;
    }

    public List<SlotSave> GetListInvSlotsAE()
    {
        return Inventory.listInventorySlot;
    }

    /// <summary>
    /// only inventory slot A, B not include equipment and hand item
    /// used for to search place to add new item
    /// </summary>
    /// <returns></returns>
    internal List<SlotSave> GetListInvSlotsAB()
    {
        // A fresh list is built so that appending B does not change the list returned by
        // GetListInvSlotA.
        var invSlot = new List<SlotSave>(GetListInvSlotA());
        invSlot.AddRange(GetListInvSlotsB());
        return invSlot;
    }

    public bool IsBackpackSlotsContain(SlotSave slot)
    {
        return GetListInvSlotsB().Contains(slot);
    }
}
