/*
 * Panel that shows a vehicle's name, a fuel slider, and a drag slot for a fuel item with a pour
 * button. Init stores the vehicle's BaseSave and forwards it to VehicleCrl. OnEnable reads that
 * save, so Init has to run before the panel is enabled. Slot updates arriving as events refresh
 * the panel only when they concern the SlotSave bound to the slot, and UpdateUI lets outside code
 * refresh the icon, slider and button together.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehicleView:MonoBehaviour
{
   static private VehicleView ins;
    /// <summary>
    /// Looked up by name under the master canvas on first access and cached after that.
    /// </summary>
    public static VehicleView Ins
    {
        get
        {
            if(ins == null)
            {
                ins = GlobalEnv.Ins.masterCanvas.transform.FindDeepChild("VehicleView").GetComponent<VehicleView>();
            }
            return ins;
        }
    }

    public Text vehicleName;
    public DragableItem slot;
    public Slider vehicleFuel;
    public MButton btnPour;
    BaseSave curBS;
    public void Init(BaseSave bs)
    {
        this.curBS = bs;
        VehicleCrl.Ins.Init(bs);
    }

    void Start()
    {
        btnPour.SetAction(w=>
        {
            VehicleCrl.Ins.OnPourFuel();
            
        });
        Crl<DragView>.Ins.AddToDragLayer(slot);
        // Event names are the enum members' names as strings; the gameObject is passed along with
        // each registration.
        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnUpdateSlotSave.ToString(),OnUpdateSlotSave,gameObject); 
        Evt.Ins.AutoRegister(CydaFen.GameEvent.Input_CloseBasicView.ToString(),OnCloseBasicView,gameObject); 
    }

    private void OnCloseBasicView(object obj)
    {
       gameObject.SetActive(false);
    }

    void OnUpdateSlotSave(object obj)
    {
        var beUpdatedSS = obj as SlotSave;
        // This is a reference comparison, so updates to any other SlotSave are ignored.
        if(beUpdatedSS == slot.model)
        {
            UpdateFuelIcon(beUpdatedSS);
            UpdateBtnPour(beUpdatedSS);
        }
    }

    void OnEnable()
    {
        // The button starts out disabled; UpdateBtnPour enables it again only for a pourable item.
        btnPour.button.interactable = false;
        vehicleName.text = Mapping.Ins.GetNameOfObjID(curBS.objID);
        SlotSave fuelSlot = SavePropUtil.Ins.GetVehicleSlot(curBS);
        UpdateFuelIcon(fuelSlot);
        UpdateBtnPour(fuelSlot);
        // The slot is bound to the fuel SlotSave here, and OnUpdateSlotSave and ContainSlot
        // compare against this binding.
        slot.model = fuelSlot;

        int fuelAmount = SavePropUtil.Ins.GetVehicleFuel(curBS);
        UpdateFuelSlider(fuelAmount);
    }

    private void UpdateFuelIcon(SlotSave fuelSlot)
    {
        var icon = slot.transform.FindDeepChild("Icon").GetComponent<Image>();
        var symbol = slot.transform.FindDeepChild("Symbol").GetComponent<Image>();
        var amount = slot.transform.FindDeepChild("Amount").GetComponent<Text>();

        // A filled slot shows the item's small sprite and its amount; an empty slot shows the
        // placeholder symbol and no amount.
        if(!fuelSlot.IsEmpty())
        {
            symbol.gameObject.SetActive(false);
            icon.gameObject.SetActive(true);    
            icon.sprite = Mapping.Ins.GetSmallSizeSpriteFrom(fuelSlot.ContentSave.objID);
            amount.text = fuelSlot.GetAmount() + "";
        }else
        {
            icon.gameObject.SetActive(false);
            symbol.gameObject.SetActive(true);
            amount.text = string.Empty;
        }

    }


    public bool ContainSlot(SlotSave slotToCheck)
    {
        return slot.model == slotToCheck;
    }
    private void UpdateBtnPour(SlotSave fuelSlot)
    {
        // Pouring is allowed only when the slot holds an item that has a FuelCfg entry; an empty
        // slot or a non-fuel item leaves the button disabled.
        btnPour.button.interactable = false;
        if(!fuelSlot.IsEmpty())
        {
            var fuelCfg = GameUtil.Ins.GetCfg<FuelCfg>(fuelSlot.ContentSave.objID);
            if(fuelCfg!=null)
            {
                btnPour.button.interactable = true;
            }
        }
    }

    private void UpdateFuelSlider(int fuelVal)
    {
        var vehicleCfg = GameUtil.Ins.GetCfg<VehicleCfg>(curBS.objID);
        var maxGasoline = vehicleCfg.maxGasoline;
        // The float casts avoid integer division: 30 fuel with a maxGasoline of 60 gives 0.5
        // instead of 0.
        vehicleFuel.value = (float)fuelVal / (float) maxGasoline;
    }

    public void UpdateUI(SlotSave fuelSlot,int fuelAmount)
    {
        UpdateFuelIcon(fuelSlot);
        UpdateFuelSlider(fuelAmount);
        UpdateBtnPour(fuelSlot);
    }
}
