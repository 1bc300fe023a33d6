/*
 * Grants one SurvivorGiftBox to a player who looks stuck on the home map. That is: under the gift
 * cap, holding no gift box, lacking a mining or a chopping tool, and unable to build both stone
 * tools from held items or from what pick-type mines on the map drop. Items are pooled across
 * active inventory slots and the storage of structures. Start retries every 0.1 seconds until the
 * home map save exists.
 */
using UnityEngine;
using CydaFen;
using System.Collections.Generic;

public class SavePlayerFromQuit : MonoBehaviour {
    void Start() {
        MapSave curSave = PlayerSave.Ins.GetMapSave(ObjID.PlayerHome);
        if ( curSave == null ) {
            // Start calls itself again after 0.1 seconds, repeating until the map save is present.
            StartCoroutine ( Utils.WaitFor ( 0.1f , ( ) =>
            {
                Start ( );
            } ) );
            return;
        }

        // The gift-box count executive order
        ACValue2 countGiftAc = PlayerSave.Ins.GetRewardGiftBoxCount ( );
        // Caps how many gift boxes are ever given.
        if ( countGiftAc.Get<int>() >= Config.maxRewardSurGiftBoxCount.Get<int>() ) {
            return;
        }

        List<BaseSave> listBS = curSave.listBaseSave;
        // Copied into a new list so adding storage slots below leaves the inventory's list
        // unchanged.
        List<SlotSave> sumSlot = new List<SlotSave>(InventoryCrl.Ins.GetAllActiveSlots());
        foreach ( BaseSave bs in listBS ) {
            TagCfg tagCfg = GameUtil.Ins.GetCfg<TagCfg> ( bs );
            if ( tagCfg != null ) {
                // Only structures that have storage add slots.
                if ( tagCfg.IsTag<ObjPath>( ObjPath.Structure)) {
                    StorageCfg storageCfg = GameUtil.Ins.GetCfg<StorageCfg> ( bs );
                    if ( storageCfg != null ) {
                        List<SlotSave> listSlot = SavePropUtil.Ins.GetListStorageSlot ( bs );
                        sumSlot.AddRange ( listSlot );
                    }
                }
            }
        };

        // A gift box already held anywhere means no second one.
        if (InventoryCrl.Ins.IsSufficient(sumSlot, new List<ResourcePack>(){new ResourcePack(ObjID.SurvivorGiftBox, 1)}))
        {
            return;
        }
        // Check if no axe for chopping and pickaxe for mine
        bool chopping = false;
        bool mining = false;
        foreach(SlotSave slot in sumSlot)
        {
            if (slot.IsEmpty()) continue;
            ToolCfg toolCfg = GameUtil.Ins.GetCfg<ToolCfg>(slot.ContentSave);
            if (toolCfg != null)
            {
                if (!mining && toolCfg.toolType == ToolType.Mining)
                    mining = true;
                if (!chopping && toolCfg.toolType == ToolType.Chopping)
                    chopping = true;
            }
            // Once both a mining and a chopping tool are found, the player is not stuck.
            if (mining && chopping) return;
        }

        DetailInfoCfg hatchetInfo = GameUtil.Ins.GetCfg<DetailInfoCfg>(ObjID.StoneHatchet);
        DetailInfoCfg pickaxeInfo = GameUtil.Ins.GetCfg<DetailInfoCfg>(ObjID.StonePickaxe);

        // Combined materials for both stone tools.
        List<ResourcePack> requires = ResourcePack.CombineRef(hatchetInfo.GetImListBuildMaterials(), pickaxeInfo.GetImListBuildMaterials());
        
        if ( InventoryCrl.Ins.IsSufficient(sumSlot, requires))
        {
            return;
        }

        // Axe for spawned chicken-tree
        List<ResourcePack> totalDrops = new List<ResourcePack>();
        // If the pick-type mines on the map together drop enough for both tools, the player can
        // still gather them.
        foreach (BaseSave bs in listBS)
        {
            MineCfg mineCfg = GameUtil.Ins.GetCfg<MineCfg>(bs);
            if (mineCfg != null && mineCfg.mineType == ToolType.Pick)
            {
                totalDrops = ResourcePack.CombineRef(totalDrops, mineCfg.GetImMainDropList());
            }
        }

        if ( IsSufficient(totalDrops, requires))
        {
            return;
        }


        // NOW you are eligible for receive the Gift, add gift to inventory.
        SlotSave emptySlot = InventoryCrl.Ins.FindEmptySlotInInvSlotAB();
        // With no empty slot, nothing is granted and the count stays as it was.
        if (emptySlot != null)
        {
            countGiftAc.Set(countGiftAc.Get<int>() + 1);
            List<SlotSave> listUpdate = InventoryCrl.Ins.AddToInventory(new ResourcePack(ObjID.SurvivorGiftBox, 1));
            foreach (SlotSave slot in listUpdate)
                Evt.Ins.Fire(GameEvent.OnUpdateSlotSave.ToString(), slot);
        }
    }

    private bool IsSufficient(List<ResourcePack> listToSearch, List<ResourcePack> listReq)
    {
        // Each requirement must be met by a single matching pack; a missing ID fails. For a need
        // of 3 stone, a list with 2 stone fails.
        foreach ( ResourcePack resReq in listReq ) {
            ResourcePack findRes = listToSearch.Find ( item => item.objID == resReq.objID );
            if ( findRes == null || findRes.amount < resReq.amount )
            {
                return false;
            }
        }
        return true;
    }



}
