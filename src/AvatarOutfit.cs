/*
 * Dresses the avatar from the list of equipment slots sent with OnMainPlayerUpdateOutFit. Each
 * wearable slot is compared with listWearInfo, which records the worn item ID and spawned object
 * for each slot, and the result puts a piece on, swaps it or takes it off. New pieces come from
 * the outfit prefab mapping and are stitched onto skeletonContainer. Any naked body part covered
 * by a piece's slot constraints is hidden while that piece is worn and shown again when it is
 * removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class AvatarOutfit:MonoBehaviour
{
    public GameObject skeletonContainer;
    public GameObject nakedTop;
    public GameObject nakedBottom;
    public GameObject foot;
    public LayerMask outFitLayer;

    protected Stitcher sticher;



    enum WearAction { None, PutOn, TakeOff, TakeOffAndPutOn }

    /// <summary>
    /// One record per slot, matched by comparing slots with ==. The two-argument constructor reads
    /// the ID from the slot's content, so it needs a filled slot.
    /// </summary>
    class WearInfo
    {
        public SlotSave slot;
        public CydaFen.ObjID wearID;
        public GameObject gameObj;

        public WearInfo()
        {
        }

        public WearInfo(SlotSave slot,GameObject gameObj)
        {
            this.slot = slot;
            this.gameObj = gameObj;
            this.wearID = slot.ContentSave.objID;
        }
    }

    List<WearInfo> listWearInfo=new List<WearInfo>();

    private void Awake()
    {
        sticher = new Stitcher();
    }

    private void Start()
    {
        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnMainPlayerUpdateOutFit.ToString(), OnUpdateOutFit, gameObject);
    }

    void OnUpdateOutFit(object obj)
    {
        // show bottom, top, ..... of skeleton.

        List<SlotSave> outFitSlots = obj as List<SlotSave>;
        UpdateOutfit(outFitSlots);
    }

    void UpdateOutfit(List<SlotSave> listSlot)
    {
        // do not care about slot Id, just know which content is wearable and where it takes place in avatar outfit.

        foreach (SlotSave slot in listSlot)
        {
            if (IsWearable(slot))
            {
                Wear(slot);
            }
        }

    }

    /// <summary>
    /// Empty slots count as wearable so that Wear can take off what they held before; a filled slot
    /// needs a WearableCfg for its item.
    /// </summary>
    bool IsWearable(SlotSave slot)
    {
        if (slot.IsEmpty())
        {
            return true;
        }
        return GameUtil.Ins.GetCfg<WearableCfg>(slot.ContentSave.objID) == null ? false : true;
    }

    GameObject Wear(CydaFen.ObjID objID)
    {
        string path = AutoGenManagers<Mapping>.Ins.GetPrefabResPathFor(objID, CydaFen.ObjPath.Outfit, CydaFen.BuildVarID.None);
        GameObject wearGO= Instantiate(ResLoader.Ins.Load<Object>(path, true, string.Empty)) as GameObject;
        sticher.Stitch(wearGO, skeletonContainer); 
        // A mask of -1 (Everything) leaves the prefab's own layers; any other mask is converted to
        // a layer number and applied to the whole hierarchy.
        if(outFitLayer != -1)
        {
            Utils.SetLayerIncludingChild(wearGO, Utils.GetLayerNumber(outFitLayer));
        }
        return wearGO;
    }

    void Wear(SlotSave slot)
    {
        // Empty slot with a record gives TakeOff; filled slot with no record gives PutOn; filled
        // slot whose item ID differs from the record gives TakeOffAndPutOn; every other case stays
        // None. Example: a record holding ID 5 while the slot now holds ID 7 destroys the old
        // object and spawns ID 7 into the same record.
        WearAction action = WearAction.None;

        WearInfo wearInfo = FindWearInfo(slot);
        if (slot.IsEmpty())
        {
            if (wearInfo!=null)
            {
                // take off current one
                action = WearAction.TakeOff;
            }
        }
        else                                                            // want to change
        {
            if (wearInfo==null)
            {
                action = WearAction.PutOn;
            }
            else
            {
                if (wearInfo.wearID!=slot.ContentSave.objID)
                 action = WearAction.TakeOffAndPutOn;
            }
        }

        if(action==WearAction.TakeOff|| action == WearAction.TakeOffAndPutOn)
        {
            // destroy it
            Destroy(wearInfo.gameObj);
            if(action== WearAction.TakeOffAndPutOn)
            {
                // put new one
                wearInfo.wearID = slot.ContentSave.objID;
                wearInfo.gameObj = Wear(wearInfo.wearID);
            }
            else
            {
                // remove wearInfo
                SlotConstraintsCfg cfg = GameUtil.Ins.GetCfg<SlotConstraintsCfg>(wearInfo.wearID);
                GameObject bodyPart = GetBodyPart(cfg);
                if(bodyPart!=null)
                {
                    bodyPart.SetActive(true);
                }
                listWearInfo.Remove(wearInfo);
            }
        }
        else if(action==WearAction.PutOn)
        {
            GameObject wear = Wear(slot.ContentSave.objID);
            wearInfo = new WearInfo(slot, wear);
            listWearInfo.Add(wearInfo);

            GameObject bodyPart = GetBodyPart(GameUtil.Ins.GetCfg<SlotConstraintsCfg>(slot.ContentSave));
            if(bodyPart!=null)
            {
                bodyPart.SetActive(false);
            }
        }
    }

    // return object to control to show or find,....
    GameObject GetBodyPart(SlotConstraintsCfg slotConstrCfg)
    {
        List<CydaFen.SlotConstraintsID> cons= slotConstrCfg.constraints; 
        if (cons.Contains(CydaFen.SlotConstraintsID.Top))
        {
            return nakedTop;
        }
        if(cons.Contains(CydaFen.SlotConstraintsID.Bottom))
        {
            return nakedBottom;
        }
        if(cons.Contains(CydaFen.SlotConstraintsID.Shoe))
        {
            return foot;
        }
        return null;
    }

    WearInfo FindWearInfo(SlotSave slot)
    {
        foreach(WearInfo wearInfo in listWearInfo)
        {
            if(wearInfo.slot==slot)
            {
                return wearInfo;
            }
        }
        return null;
    }
}
