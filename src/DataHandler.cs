/*
 * Exposes, both directly and as the GetPlayerUsingWeapon request handler, which slot holds the
 * player's active weapon. A filled main weapon slot always wins. Otherwise the sub slot is used
 * only if its content has a DmgCfg, and null is returned when neither slot qualifies.
 */
using UnityEngine;
using System.Linq;

public class DataHandler:MonoBehaviour
{
    public static DataHandler Ins;

   public DataHandler()
    {
    }

    private void Awake()
    {
        // Ins points to the most recently awakened DataHandler.
        Ins = GetComponent<DataHandler>();
    }

    private void Start()
    {
        Req.Ins.RegisterHandle(CydaFen.GameEvent.GetPlayerUsingWeapon.ToString(), GetPlayerUsingWP, gameObject);
    }

    // weapon using could be from main or subslot
    public SlotSave GetPlayerUsingWP()
    {
        SlotSave usingSlot = null;
        SlotSave mainSlot = InventoryCrl.Ins.GetMainWeaponSlot();
        SlotSave subSlot = InventoryCrl.Ins.GetSubSlot();

        if(mainSlot.IsEmpty())
        {
            if(!subSlot.IsEmpty()&&GameUtil.Ins.GetCfg<DmgCfg>(subSlot.ContentSave.objID)!=null)
            {
                usingSlot = subSlot;
            }
        }
        else
        {
            usingSlot = mainSlot;
        }

        return usingSlot;
    }

    object GetPlayerUsingWP(object[] data)
    {
        return GetPlayerUsingWP();
    }
}
