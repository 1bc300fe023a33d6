/*
 * Lets the player fill the finalize slots of one BaseSave by dragging items into them, capping
 * each slot at the amount its material requirement asks for. It also checks whether all those
 * slots meet their requirements. Init must be called first, since it sets the save, its finalize
 * slot list and its FinalizeCfg, which the swap handler and Transfer read. A swap is handled only
 * while the finalize view is active and the drop target is one of those slots. After the merge
 * both slots are announced through OnUpdateSlotSave and a save is scheduled.
 */
using System.Collections.Generic;
using UnityEngine;

public class FinalizeCrl : MonoBehaviour
{
    private static FinalizeCrl ins;
    private List<SlotSave> listFinalizeSlot;
    private BaseSave curBS;
    private FinalizeCfg fCfg;

    public static FinalizeCrl Ins
    {
        get
        {
            if (ins == null)
            {
                // Taken on first use from the component on the same object as FinalizeView.Ins.
                ins = FinalizeView.Ins.GetComponent<FinalizeCrl>();
            }
            return ins;
        }
    }

    private void Start()
    {
        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnSwapDragableItem.ToString(), OnSwapDragableItem, gameObject);
    }

    private void OnSwapDragableItem(object obj)
    {
        // Payload is an array holding the source and the target DragableItem, in that order.
        object[] oObj = (object[])obj;
        DragableItem from = oObj[0] as DragableItem;
        DragableItem to = oObj[1] as DragableItem;
        SlotSave fromSlot = from.model as SlotSave;
        SlotSave toSlot = to.model as SlotSave;

        if (!CheckHandleEvent(fromSlot, toSlot))
        {
            return;
        }
        Transfer(fromSlot, toSlot);
        Evt.Ins.Fire(CydaFen.GameEvent.OnUpdateSlotSave.ToString(), fromSlot);
        Evt.Ins.Fire(CydaFen.GameEvent.OnUpdateSlotSave.ToString(), toSlot);
        PlayerSave.Ins.ScheduleSave();
    }

    private void Transfer(SlotSave a, SlotSave b)
    {
        // Merges only when both slots hold the same item; otherwise the slots stay unchanged and
        // Transfer fires no update.
        if (a.IsEmpty() || b.IsEmpty())
        {
            return;
        }
        if (a.ContentSave.objID != b.ContentSave.objID)
        {
            return;
        }
        CydaFen.ObjID id = b.ContentSave.objID;
        DetailInfoCfg detailInfo = GameUtil.Ins.GetCfg<DetailInfoCfg>(fCfg.finalizeID);
        ResourcePack r = detailInfo.GetMaterialReq(id);
        // Example with a requirement of 10: the target holds 7 and the source 5, so the target
        // becomes 12 and the source 0. The overflow is 2, so the source gets 2 back and the target
        // is set to 10. With a source of 2 instead, the target becomes 9 and the source is
        // emptied.
        b.SetAmount(b.GetAmount() + a.GetAmount());
        a.SetAmount(0);
        int overflowAmount = b.GetAmount() - r.amount;
        if (overflowAmount > 0)
        {
            a.SetAmount(a.GetAmount() + overflowAmount);
            b.SetAmount(r.amount);
        }
        else
        {
            a.SetEmpty();
        }
        Evt.Ins.Fire(CydaFen.GameEvent.OnUpdateSlotSave.ToString(), a);
        Evt.Ins.Fire(CydaFen.GameEvent.OnUpdateSlotSave.ToString(), b);
    }

    public void Init(BaseSave bs)
    {
        curBS = bs;
        listFinalizeSlot = SavePropUtil.Ins.GetListFinalizedSlot(bs);
        fCfg = GameUtil.Ins.GetCfg<FinalizeCfg>(curBS.objID);
    }

    private bool CheckHandleEvent(SlotSave fromSlot, SlotSave toSlot)
    {
        // Only drops onto one of this controller's slots count; the source slot may be anywhere.
        if (FinalizeView.Ins.gameObject.activeSelf && listFinalizeSlot.Contains(toSlot))
        {
            return true;
        }
        return false;
    }

    public bool IsSufficent()
    {
        // Reads the configs again from curBS instead of using the fCfg field; with an empty slot
        // list the method returns true.
        FinalizeCfg fCfg = GameUtil.Ins.GetCfg<FinalizeCfg>(curBS.objID);
        DetailInfoCfg detailInfo = GameUtil.Ins.GetCfg<DetailInfoCfg>(fCfg.finalizeID);
        foreach (var item in listFinalizeSlot)
        {
            if (item.GetAmount() < detailInfo.GetMaterialReq(item.ContentSave.objID).amount)
            {
                return false;
            }
        }
        return true;
    }
}
