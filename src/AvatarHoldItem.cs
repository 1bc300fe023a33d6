/*
 * Keeps the model in the avatar's right hand in step with the main and sub slots. Both event
 * handlers unpack object arrays and pass the slots to CheckForHoldItem. That method prefers the
 * main slot and accepts the sub slot only if its content has a DmgCfg. When the chosen item
 * changes, it spawns a weapon prefab under rightHandSnap. OnAvatarHoldingItem is fired with null
 * when nothing is held, and with the new object and save when the held item changes.
 */
using UnityEngine;

public class AvatarHoldItem : MonoBehaviour {

    public Transform rightHandSnap;
    public LayerMask overrideLayer;

    [HideInInspector]
    public BaseSave holdingItemBS;

    GameObject holdingItemGO;

    private void Start()
    {
        Evt.Ins.AutoRegister(CydaFen.GameEvent.UpdateMainPlayerHoldItem.ToString(), UpdateMainPlayerHoldItem, gameObject);
        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnItemOutOfDuration.ToString(), OnItemOutOfDuration, gameObject);
    }

    void OnItemOutOfDuration(object obj)
    {
        object[] arrData = obj as object[];
        // The payload is expected as [item, main slot, sub slot]; the slots are rechecked only
        // when the expired item is the save currently held.
        BaseSave itemBS = arrData[0] as BaseSave;
        SlotSave mainSlot= arrData[1] as SlotSave;
        SlotSave subSlot= arrData[2] as SlotSave;
        // check if broken with the same item we are holding right now

        if (itemBS==this.holdingItemBS)
        {
            CheckForHoldItem(mainSlot, subSlot);
        }
    }

    void UpdateMainPlayerHoldItem(object obj)
    {
        object[] arrData = obj as object[];
        SlotSave mainSlot= arrData[0] as SlotSave;
        SlotSave subSlot = arrData[1] as SlotSave;

        CheckForHoldItem(mainSlot, subSlot);
    }

    void CheckForHoldItem(SlotSave mainSlot, SlotSave subSlot)
    {
        if (mainSlot.IsEmpty() && subSlot.IsEmpty())
        {
            RemoveCurrentItem();
            Evt.Ins.Fire(CydaFen.GameEvent.OnAvatarHoldingItem.ToString(), transform, null);
        }
        else
        {
            BaseSave holdingItem = null;
            if (!mainSlot.IsEmpty())
            {
                holdingItem = mainSlot.ContentSave;
            }
            else
            {
                DmgCfg wpComp = GameUtil.Ins.GetCfg<DmgCfg>(subSlot.ContentSave);
                if (wpComp != null)
                {
                    holdingItem = subSlot.ContentSave;
                }
                else
                {
                    RemoveCurrentItem();
                    Evt.Ins.Fire(CydaFen.GameEvent.OnAvatarHoldingItem.ToString(), transform, null);
                }
            }

            // Skipped when the chosen save is already held, so repeated updates with the same item
            // neither respawn the model nor fire the event again.
            if (holdingItem!=null && holdingItemBS!=holdingItem)
            {
                RemoveCurrentItem();
                GameObject oHoldItem= HoldItem(holdingItem.objID);
                holdingItemBS = holdingItem;

                if (overrideLayer != -1)
                {
                    // The mask is converted to its layer number, as the outfit code does.
                    Utils.SetLayerIncludingChild(oHoldItem, Utils.GetLayerNumber(overrideLayer));
                }
                Evt.Ins.Fire(CydaFen.GameEvent.OnAvatarHoldingItem.ToString(), transform, oHoldItem, holdingItemBS);
            }
        }
    }

    void RemoveCurrentItem()
    {
        // holdingItemBS is cleared only together with a live model; CheckForHoldItem sets it again
        // right after this call when a new item is spawned.
        if(holdingItemGO!=null)
        {
            Destroy(holdingItemGO);
            holdingItemBS = null;
        }
    }

    GameObject HoldItem(CydaFen.ObjID objID)
    {
        // Loads the prefab mapped to objID under the weapon path, instantiates it and parents it
        // to the hand snap; holdingItemGO keeps the instance so it can later be destroyed or
        // hidden.
        holdingItemGO = Instantiate(ResLoader.Ins.Load<Object>(AutoGenManagers<Mapping>.Ins.GetPrefabResPathFor(objID, CydaFen.ObjPath.Weapon, CydaFen.BuildVarID.None), true, string.Empty)) as GameObject;
        Utils.SetParentIntact(holdingItemGO.transform, rightHandSnap);
        return holdingItemGO;
    }

    public void ShowHoldingItem(bool show)
    {
        // Does nothing when no model is held.
        if (holdingItemGO == null) return;

        holdingItemGO.SetActive(show);
    }
}
