/*
 * Runs production stations that have input slots, an optional fuel slot and one output slot, all
 * kept in a station's saved data. CheckForProduction picks the recipe that matches the input
 * slots. It advances work by the elapsed seconds, capped by fuel, inputs and output room, then
 * writes back amounts, the fuel buffer and accumulated time. Drag swaps are filtered so only
 * fitting fuel or inputs go in and the output only comes out. Every helper reads productBS, so
 * each entry point sets it first. GetTimeForSkipCoin reads usingRecipe, which CheckForProduction
 * leaves behind.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CydaFen;

public class ProductionCrl : MonoBehaviour
{
    /// <summary>
    /// Singleton handle, assigned in Awake.
    /// </summary>
    public static ProductionCrl Ins;
    private BaseSave productBS; // Keep it always sync with CURRENT INSPECTING context.
    private BaseSave inspectingBS; // The station whose view is open; the stations' polls move productBS.
    /// <summary>
    /// Recipe chosen by GetRecipe during the last CheckForProduction, re-picked after consumption;
    /// null when the inputs match no recipe.
    /// </summary>
    private Recipe usingRecipe;

    private void Awake()
    {
        Ins = GetComponent<ProductionCrl>();
    }

    void Start()
    {
        // Every slot swap in the game reaches OnSwapDragableItem; CheckHandleEvent drops swaps
        // that don't involve the inspected station.
        Evt.Ins.AutoRegister(GameEvent.OnSwapDragableItem.ToString(), OnSwapDragableItem, gameObject);
    }

    /// return -1 if can not create
    public int GetTimeForSkipCoin()
    {
        // Without a matched recipe from a prior CheckForProduction there is nothing to finish.
        if (usingRecipe == null)
            return -1;

        ProductionCfg productionCfg = GameUtil.Ins.GetCfg<ProductionCfg>(productBS);

        // Something check about fuel
        if (productionCfg.IsUseFuel())
        {
            // Not list cuz theres only 1 burning slot anyway
            int fuelBuffering = SavePropUtil.Ins.GetProductionFuelBuffering(productBS);
            // A spent buffer blocks only when a fuel slot exists and is empty; a station with a
            // null fuel slot passes.
            if (fuelBuffering <= 0)
            {
                SlotSave burningSlot = SavePropUtil.Ins.GetProductionFuelSlot(productBS);
                if (burningSlot != null && burningSlot.IsEmpty())
                {
                    return -1;
                }
            }
        }

        // Check about input requirement
        List<SlotSave> sumInputChestSlot = SavePropUtil.Ins.GetListProductionInputSlot(productBS);

        // Each recipe input must be covered by one slot alone, e.g. a need of 4 with two slots of
        // 2 each fails here.
        foreach (ResourcePack input in usingRecipe.listInput)
        {
            bool matched = false;
            foreach (SlotSave eachInputSlot in sumInputChestSlot)
            {
                if (eachInputSlot != null && !eachInputSlot.IsEmpty())
                {
                    if (eachInputSlot.ContentSave.objID == input.objID && eachInputSlot.GetAmount() >= input.amount)
                    {
                        matched = true;
                        break;
                    }
                }
            }
            if (matched == false)
                return -1;
        }

        // Check about output sufficiency
        SlotSave outputChestSlot = SavePropUtil.Ins.GetProductionOutputSlot(productBS);
        InventoryInfoCfg newInvCfg = GameUtil.Ins.GetCfg<InventoryInfoCfg>(usingRecipe.output.objID);
        // Only the amount is compared with the max stack of the recipe's output; the item held in
        // the slot is not checked.
        if (outputChestSlot != null && !outputChestSlot.IsEmpty() && outputChestSlot.GetAmount() >= newInvCfg.maxStackCount)
        {
            return -1;
        }

        // Check which factor is the limitation on affecting time.
        // 1. The max burn time frcm all the inputs slots
        int timeFromMaxBurnInput = this.GetMaterialBurnTime(sumInputChestSlot, usingRecipe);
        // Stays at int.MaxValue for fuel-less stations so it never wins the Mathf.Min below.
        int timeFromMaxBurnFuel = int.MaxValue;
        if (productionCfg.IsUseFuel())
        {
            timeFromMaxBurnFuel = SavePropUtil.Ins.GetProductionFuelBuffering(productBS);
            SlotSave burningSlot = SavePropUtil.Ins.GetProductionFuelSlot(productBS);
            if (burningSlot != null && !burningSlot.IsEmpty())
            {
                FuelCfg fuelCfg = GameUtil.Ins.GetCfg<FuelCfg>(burningSlot.ContentSave);
                // Seconds per fuel unit, truncated: value 10 with efficency 1.5 gives 15.
                int timeFromEachFuel = (int)(fuelCfg.value * productionCfg.efficency);

                if (burningSlot != null && !burningSlot.IsEmpty())
                {
                    // Total fuel seconds are the buffer plus every unit in the slot, e.g. buffer 4
                    // plus 3 units of 15 gives 49.
                    timeFromMaxBurnFuel += burningSlot.GetAmount() * timeFromEachFuel;
                }
            }
        }
        // 3. The time to produce 1 item
        int timeAccumPrevious = SavePropUtil.Ins.GetProductionOutputAccumTime(productBS);
        // Seconds still needed for the item in progress: secondNeed 30 with 12 accumulated gives
        // 18.
        int timeLeftForItem = usingRecipe.secondNeed - timeAccumPrevious;

        // Process
        if (Mathf.Min(timeLeftForItem, timeFromMaxBurnInput, timeFromMaxBurnFuel) != timeLeftForItem) // not limited by time to produce 1 item
        {
            return -1;
        }
        else
        {
            return timeLeftForItem;
        }
    }

    private void OnSwapDragableItem(object obj)
    {
        // Other stations' polls may have moved productBS, so it is pointed back at the open
        // station before any slot lookups.
        productBS = inspectingBS;
        // The payload is a two-element array, source item first and target second, whose models
        // are slots.
        object[] objs = (object[])obj;
        DragableItem aDrag = objs[0] as DragableItem;
        DragableItem bDrag = objs[1] as DragableItem;

        SlotSave aSlot = aDrag.model as SlotSave;
        SlotSave bSlot = bDrag.model as SlotSave;

        if (!CheckHandleEvent(aSlot, bSlot))
            return;

        SlotSave fuelSlot = SavePropUtil.Ins.GetProductionFuelSlot(productBS);
        SlotSave outputSlot = SavePropUtil.Ins.GetProductionOutputSlot(productBS);
        List<SlotSave> inputSlots = SavePropUtil.Ins.GetListProductionInputSlot(productBS);

        // 1. Outsider input
        if (aSlot == outputSlot && bSlot.IsEmpty())
        {
            Swap(aSlot, bSlot);
            return;
        }

        // 2. Check insider swap. Either fuel or input is legit.
        SlotSave pureFuelSlot = null;
        SlotSave pureInputSlot = null;
        // Each pure slot is the slot whose content will land in the fuel or input position after
        // the swap, so its content is what gets checked.
        if (fuelSlot != null)
        {
            if (fuelSlot == bSlot)
                pureFuelSlot = aSlot;
            else if (fuelSlot == aSlot)
                pureFuelSlot = bSlot;
        }

        // When both slots are inputs, bSlot is found first and only aSlot's content is checked.
        if (inputSlots.Contains(bSlot))
            pureInputSlot = aSlot;
        else if (inputSlots.Contains(aSlot))
            pureInputSlot = bSlot;

        // A swap between the fuel slot and an input slot needs both incoming contents to fit, e.g.
        // fuel dragged onto ore needs the ore to be valid fuel and the fuel to be a recipe input.
        if (pureFuelSlot != null && pureInputSlot != null)
        {
            if (IsSlotFitInFuel(pureFuelSlot) && IsSlotFitInInput(pureInputSlot))
            {
                Swap(aSlot, bSlot);
            }
        }
        else
        {
            // If no check passes, nothing is swapped and no event fires.
            if (pureFuelSlot != null && IsSlotFitInFuel(pureFuelSlot))
            {
                Swap(aSlot, bSlot);
            }
            else if (pureInputSlot != null && IsSlotFitInInput(pureInputSlot))
            {
                Swap(aSlot, bSlot);
            }
        }
    }

    private void Swap(SlotSave a, SlotSave b)
    {
        // After the swap, both slots are announced, then the station is announced so listeners can
        // re-run production, then a save is scheduled.
        SlotCrl.Ins.Swap(a, b);
        Evt.Ins.Fire(GameEvent.OnUpdateSlotSave.ToString(), a);
        Evt.Ins.Fire(GameEvent.OnUpdateSlotSave.ToString(), b);
        Evt.Ins.Fire(GameEvent.OnProductionSwapSlot.ToString(), productBS);
        PlayerSave.Ins.ScheduleSave();
    }

    private bool IsSlotFitInFuel(SlotSave slot)
    {
        if (slot.IsEmpty())
            return true; // Let the prerequisite parts worry about whether it blendable with other slot.

        // Fuel must be in the station's listFuel and also have its own FuelCfg.
        if (!IsCorrectFuel(slot.ContentSave.objID))
            return false;

        FuelCfg fuelCfg = Config.Get<FuelCfg>(slot.ContentSave.objID);
        if (fuelCfg != null)
            return true;
        return false;
    }

    private bool IsSlotFitInInput(SlotSave slot)
    {
        if (slot.IsEmpty())
            return true; // Let the prerequisite parts worry about whether it blendable with other slot.

        // Any input of any of the station's recipes is accepted, not only the current recipe's
        // inputs.
        if (IsCorrectMaterial(slot.ContentSave.objID))
            return true;
        return false;
    }

    private bool CheckHandleEvent(SlotSave fromSlot, SlotSave toSlot)
    {
        // With no station open every swap is ignored.
        if (productBS == null)
            return false;

        SlotSave outputSlot = SavePropUtil.Ins.GetProductionOutputSlot(productBS);
        // Nothing may be dropped into the output slot, and an empty source has nothing to move.
        if (toSlot == outputSlot)
            return false;

        if (fromSlot.IsEmpty())
            return false;

        SlotSave fuelSlot = SavePropUtil.Ins.GetProductionFuelSlot(productBS);
        List<SlotSave> slots = new List<SlotSave>() { fromSlot, toSlot };
        List<SlotSave> inputSlots = SavePropUtil.Ins.GetListProductionInputSlot(productBS);

        // The swap is handled if either the source or the target belongs to this station.
        foreach (SlotSave slot in slots)
        {
            if (fuelSlot != null)
            {
                if (fuelSlot == slot) // Is this chest contains fuel, let it go
                    return true;
            }

            if (slot == outputSlot) // Is this chest output. contains fuel, let it go
                return true;

            if (inputSlots.Contains(slot))
                return true;
        }
        return false;
    }

    private bool IsCorrectMaterial(ObjID objID)
    {
        // Collects the inputs of all recipes of the station in productBS, so productBS must be
        // non-null.
        ProductionCfg config = Config.Get<ProductionCfg>(productBS.objID);
        foreach (Recipe eachRecipe in config.listRecipies)
        {
            foreach (ResourcePack each in eachRecipe.listInput)
            {
                if (each.objID == objID)
                    return true;
            }
        }
        return false;
    }

    private bool IsCorrectFuel(ObjID objID)
    {
        // Membership in the station's fuel list only; FuelCfg is checked by the caller.
        ProductionCfg config = Config.Get<ProductionCfg>(productBS.objID);
        foreach (ObjID eachFuel in config.listFuel)
        {
            if (objID == eachFuel)
                return true;
        }
        return false;
    }

    /// <param name="bs">This updating signal is fire by this bs, dont care it.</param>
    /// <returns>return true if update producion. Otherwise return false</returns>
    public bool CheckForProduction(BaseSave bs, out bool checkToSoon, bool skipTime = false)
    {
        checkToSoon = false;
        // Set before anything else, because GetRecipe and every helper below read productBS
        // instead of the argument.
        productBS = bs;

        // Time to Update
        int secondSinceUpdate = int.MaxValue;
        int timeAccumPrevious = SavePropUtil.Ins.GetProductionOutputAccumTime(productBS);

        long curTime = GameUtil.Ins.GetCachedNetTime();
        // The normal path uses wall-clock seconds since the saved last time; skipTime instead
        // grants exactly the seconds the current item still needs.
        if (!skipTime)
        {
            long lastTime = SavePropUtil.Ins.GetLastTime(productBS);
            // To handle for legacy mode. lastTime IS added after this feature released.
            if (lastTime == 0)
            {
                // Stamping now makes the delta 0, so the first check of an unstamped station only
                // records the time.
                lastTime = curTime;
                SavePropUtil.Ins.SetLastTime(productBS, lastTime);
            }

            // e.g. curTime 1000 and lastTime 940 give 60 seconds.
            secondSinceUpdate = (int)(curTime - lastTime);
            // Delta time under 1 sec. Not worth to calculate recipe
            if (secondSinceUpdate < 1)
            {
                checkToSoon = true;

                // A negative delta restamps to now so that later deltas count from the present.
                if (secondSinceUpdate < 0)
                {
                    SavePropUtil.Ins.SetLastTime(productBS, curTime);
                }
                return false;
            }
        }
        else
        {
            // With no matching recipe, secondSinceUpdate stays int.MaxValue and the recipe check
            // below ends the call.
            Recipe recipe = GetRecipe();
            if (recipe != null)
                secondSinceUpdate = recipe.secondNeed - timeAccumPrevious;
        }

        // The stamp is written before the blocking checks, so time spent blocked is dropped rather
        // than banked.
        SavePropUtil.Ins.SetLastTime(productBS, curTime);

        SlotSave outputChestSlot = SavePropUtil.Ins.GetProductionOutputSlot(productBS);
        if (!outputChestSlot.IsEmpty())
        {
            if (InventoryCrl.Ins.IsSlotFull(outputChestSlot))
            {
                return false;
            }
        }

        List<SlotSave> sumInputChestSlot = SavePropUtil.Ins.GetListProductionInputSlot(productBS);
        // Production stops when every input slot is empty.
        foreach (SlotSave each in sumInputChestSlot)
        {
            // Input slot is emply == no recipe to found
            if (!each.IsEmpty())
                break;

            // The loop stops at the first filled slot; reaching the last slot while all are empty
            // ends production. An empty list skips the check.
            if (each == sumInputChestSlot[sumInputChestSlot.Count - 1])
                return false;
        }

        // Get relevant recipe and check for sufficiency
        // recovery the previous recipe
        usingRecipe = GetRecipe();
        // Amounts are not considered by GetRecipe; IsSufficient checks them further down.
        if (usingRecipe == null)
        {
            return false;
        }
        // Retransfromation check
        if (!outputChestSlot.IsEmpty() && outputChestSlot.ContentSave.objID != usingRecipe.output.objID)
            return false;

        // One whole batch must still fit: output 18 plus a yield of 3 against max 20 gives 21, so
        // the call stops.
        int amountAfterBatch = outputChestSlot.GetAmount() + usingRecipe.output.amount;
        if (amountAfterBatch > GameUtil.Ins.GetCfg<InventoryInfoCfg>(usingRecipe.output.objID).maxStackCount)
        {
            return false;
        }

        int fuelBufferAmount = 0;
        SlotSave burningSlot = SavePropUtil.Ins.GetProductionFuelSlot(productBS);
        if (burningSlot != null)
        {
            fuelBufferAmount = SavePropUtil.Ins.GetProductionFuelBuffering(productBS);
            // Fuel stations run only while the buffer or the slot holds fuel.
            if (fuelBufferAmount == 0)
            {
                if (burningSlot.IsEmpty())
                {
                    return false;
                }
            }
        }

        // At least one batch's worth of every input must be present.
        if (!InventoryCrl.Ins.IsSufficient(sumInputChestSlot, usingRecipe.listInput))
        {
            return false;
        }

        // BEGIN THE PRODUCTION PROCESS
        // Recipie chg handle
        bool isRecipeChanged = false;
        // Switching recipes resets accumulated time so progress toward the old output is not
        // credited to the new one.
        Recipe recoveredRecipe = SavePropUtil.Ins.GetProductionRecipe(productBS);
        if (recoveredRecipe != null)
        {
            if (!recoveredRecipe.Is(usingRecipe))
            {
                isRecipeChanged = true;
            }
        }
        SavePropUtil.Ins.SetProductionRecipe(productBS, usingRecipe);
        if (isRecipeChanged)
        {
            SavePropUtil.Ins.SetProductionOutputAccumTime(productBS, 0);
            timeAccumPrevious = 0;
        }

        ProductionCfg config = Config.Get<ProductionCfg>(productBS.objID);
        FuelCfg fuelCfg = null;
        // Buffer fuel consumption
        if (burningSlot != null && fuelBufferAmount == 0 && !burningSlot.IsEmpty())
        {
            fuelCfg = Config.Get<FuelCfg>(burningSlot.ContentSave.objID);
            int efficientDuration = (int)(fuelCfg.value * config.efficency);
            fuelBufferAmount = efficientDuration;
            burningSlot.SetAmount(burningSlot.GetAmount() - 1);
            SavePropUtil.Ins.SetProductionFuelID(productBS, burningSlot.ContentSave.objID);
        }

        // Starts from the elapsed time and is lowered to the tightest of fuel, inputs and output
        // room.
        int secondReal = secondSinceUpdate;
        // Fuel handle
        int oneFuelConsumeSec = 1;
        if (burningSlot != null)
        {
            // The saved burning fuel ID sets the per-unit time, not the slot's current content.
            ObjID id = SavePropUtil.Ins.GetProductionFuelID(productBS);
            fuelCfg = Config.Get<FuelCfg>(id);
            oneFuelConsumeSec = (int)(fuelCfg.value * config.efficency);
            int availableFuel = fuelBufferAmount;
            if (burningSlot != null && !burningSlot.IsEmpty())
            {
                availableFuel += burningSlot.GetAmount() * oneFuelConsumeSec;
            }
            secondReal = Mathf.Min(secondSinceUpdate, availableFuel);
        }

        // Recipe Handle
        int timeFormBurn = this.GetMaterialBurnTime(sumInputChestSlot, usingRecipe);
        secondReal = Mathf.Min(secondReal, timeFormBurn);

        // Output limit handle
        int exceedTime = this.GetMaxOutputRequireTime(outputChestSlot, usingRecipe);
        secondReal = Mathf.Min(secondReal, exceedTime);

        // Modified burning buff and update slot data
        if (burningSlot != null)
        {
            // When secondReal equals the buffer, the else branch runs with 0 remaining, so no unit
            // is taken and the buffer becomes 0.
            if (secondReal < fuelBufferAmount)
            {
                fuelBufferAmount -= secondReal;
            }
            else
            {
                // Time beyond the buffer burns units, a partly burnt one too, and what is left of
                // that one becomes the new buffer. Example: secondReal 17, buffer 3, 5s per unit:
                // 14 left, 3 units taken, buffer 1.
                int remainingFuel = secondReal - fuelBufferAmount;
                int itemConsume = (remainingFuel + oneFuelConsumeSec - 1) / oneFuelConsumeSec;
                fuelBufferAmount = itemConsume * oneFuelConsumeSec - remainingFuel;
                burningSlot.SetAmount(burningSlot.GetAmount() - itemConsume);
            }
            SavePropUtil.Ins.SetFuelBuffering(productBS, fuelBufferAmount);
        }

        float newAmountTimeAccum = secondReal + timeAccumPrevious;
        // e.g. 50 seconds plus 12 accumulated against secondNeed 30 gives 2 items with 2 seconds
        // carried over.
        int newAmount = (int)(newAmountTimeAccum / usingRecipe.secondNeed);

        if (newAmount > 0)
        {
            SavePropUtil.Ins.SetProductionOutputAccumTime(productBS, (int)newAmountTimeAccum % usingRecipe.secondNeed);
        }
        else
        {
            SavePropUtil.Ins.SetProductionOutputAccumTime(productBS, (int)newAmountTimeAccum);
        }
        // One batch of inputs is removed per finished item.
        for (int i = 0; i < newAmount; i++)
            this.Minus(sumInputChestSlot, usingRecipe.listInput);
        outputChestSlot.SetAmount(outputChestSlot.GetAmount() + (newAmount * usingRecipe.output.amount));

        // Empty slot if it has no content
        if (outputChestSlot.IsEmpty())
            outputChestSlot.ContentSave = GameUtil.Ins.CreateEmptyBS(usingRecipe.output.objID);
        // Slots left at zero are reset to empty, so recipe matching and fit checks, which skip
        // empty slots, treat them as free.
        if (burningSlot != null && burningSlot.GetAmount() == 0)
            burningSlot.SetEmpty();
        if (outputChestSlot.GetAmount() == 0)
            outputChestSlot.SetEmpty();
        foreach (SlotSave each in sumInputChestSlot)
        {
            if (each.GetAmount() == 0)
                each.SetEmpty();
        }

        // Re-picked after consumption so GetTimeForSkipCoin sees the remaining inputs; null when
        // they no longer match.
        usingRecipe = GetRecipe();

        foreach (SlotSave each in sumInputChestSlot)
        {
            Evt.Ins.Fire(GameEvent.OnUpdateSlotSave.ToString(), each);
        }
        if (burningSlot != null)
            Evt.Ins.Fire(GameEvent.OnUpdateSlotSave.ToString(), burningSlot);
        Evt.Ins.Fire(GameEvent.OnUpdateSlotSave.ToString(), outputChestSlot);

        PlayerSave.Ins.ScheduleSave();

        // True means a step ran even if no item finished and only time and fuel moved.
        return true;
    }

    public bool CheckForProduction(BaseSave bs, bool skipTime = false)
    {
        bool temp = false;
        // Overload for callers that don't need checkToSoon.
        return CheckForProduction(bs, out temp, skipTime);
    }

    public Recipe GetRecipe()
    {
        // Returns the first recipe in config order where every filled input slot holds one of its
        // inputs and the count of such slots equals its input count. For a recipe of ore and coal,
        // slots ore, coal and empty match; ore, ore and coal don't.
        ProductionCfg config = Config.Get<ProductionCfg>(productBS.objID);
        List<SlotSave> sumInputChestSlot = SavePropUtil.Ins.GetListProductionInputSlot(productBS);

        foreach (Recipe eachRecipe in config.listRecipies)
        {
            bool filledInput = true;
            int countFilled = 0;
            foreach (SlotSave slot in sumInputChestSlot)
            {
                if (slot.IsEmpty())
                    continue;

                bool notInRecipe = true;
                foreach (ResourcePack onePack in eachRecipe.listInput)
                {
                    if (onePack.objID == slot.ContentSave.objID)
                    {
                        countFilled++;
                        notInRecipe = false;
                        break;
                    }
                }
                if (notInRecipe)
                {
                    filledInput = false;
                    break;
                }
            }

            if (filledInput == true && countFilled == eachRecipe.listInput.Count)
                return eachRecipe;
        }

        return null;
    }

    private int GetMaxOutputRequireTime(SlotSave outputSlot, Recipe curRecipe)
    {
        int timeAccum = SavePropUtil.Ins.GetProductionOutputAccumTime(productBS);
        InventoryInfoCfg invCfg = Config.Get<InventoryInfoCfg>(curRecipe.output.objID);
        // Seconds to fill the stack from empty: secondNeed 30, max 20 and yield 2 give 300. With 6
        // items held (+90) and 12 accumulated, it returns 198.
        int maxRequireTime = (int)((float)(curRecipe.secondNeed * invCfg.maxStackCount) / curRecipe.output.amount);

        if (!outputSlot.IsEmpty())
        {
            timeAccum += (int)((outputSlot.GetAmount() * curRecipe.secondNeed) / (float)curRecipe.output.amount);
        }

        return (maxRequireTime - timeAccum);
    }

    private int GetMaterialBurnTime(List<SlotSave> listSlot, Recipe recipe)
    {
        // Slots are cloned so the trial run never changes the real ones.
        List<SlotSave> sumClone = new List<SlotSave>();
        foreach (SlotSave each in listSlot)
        {
            sumClone.Add(each.Clone() as SlotSave);
        }
        int maxProduce = 0;
        while (true)
        {
            if (InventoryCrl.Ins.IsSufficient(sumClone, recipe.listInput))
            {
                Minus(sumClone, recipe.listInput);
                maxProduce++;
            }
            else
            {
                break;
            }
        }
        // e.g. 7 ore with a need of 2 per batch gives 3 batches, at 30s each 90.
        return maxProduce * recipe.secondNeed;
    }

    private void Minus(List<SlotSave> listSlot, List<ResourcePack> listReq)
    {
        foreach (ResourcePack resReq in listReq)
        {
            foreach (SlotSave eachS in listSlot)
            {
                // Each requirement is taken from the first slot with a matching ID only, never
                // split across slots.
                if (eachS.ContentSave.objID == resReq.objID)
                {
                    eachS.SetAmount(eachS.GetAmount() - resReq.amount);
                    break;
                }
            }
        }
    }

    private bool IsBaseSaveProductionable(BaseSave bsToCheck)
    {
        ProductionCfg productionCfg = Config.Get<ProductionCfg>(bsToCheck.objID);
        // True when the object has a ProductionCfg.
        return productionCfg != null;
    }

    // Called before animation played. Purpose to differentiate the gameobject currently being dragged
    internal void SetInteractingBS(BaseSave interactingBS)
    {
        // Both fields point at the station so that swap handling and direct calls both use it.
        productBS = inspectingBS = interactingBS;
    }

    internal void RemoveInteractingBS()
    {
        // Clearing both fields makes CheckHandleEvent ignore all swaps until another station is
        // set.
        productBS = inspectingBS = null;
    }
}
