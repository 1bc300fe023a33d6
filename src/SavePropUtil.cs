using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using CydaFen;

/// <summary>
/// Typed access to the properties a BaseSave or SlotSave keeps in its PropertyContainer, keyed by
/// the SaveProp names. Values are stored in the forms that survive the save's JSON round trip
/// (GlobalController.jsonSettings, TypeNameHandling.All) and that the raw reads elsewhere expect:
/// - Position, Rotation: a Vector3 (Rotation holds euler angles), as LandObjCrl and LandCrl use;
/// - SlotConstraints: a SlotConstraints object, as SlotSave.Create writes it;
/// - AC* keys: an ACValue2 (TEA-encrypted text); Enum_* keys and other enums: the enum value,
///   written by name; Bool_* keys: a bool;
/// - slots and slot lists: SlotSave / List&lt;SlotSave&gt; objects, the recipe a Recipe object.
/// Getters with no stored value return a default and, for slots, create and store them so the
/// caller edits the saved objects.
/// A plain singleton: it holds no state and needs no scene object.
/// </summary>
public class SavePropUtil
{
    private static SavePropUtil ins;

    public static SavePropUtil Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new SavePropUtil();
            }
            return ins;
        }
    }

    #region HP, transform, identity

    /// <summary>
    /// An object that was never hit has no stored HP: it is at the max HP of its HPConfig (the
    /// save's own config list first, then the static config), or 0 when it has no HPConfig.
    /// </summary>
    public int GetHP(BaseSave bs)
    {
        ACValue2 ac = GetAC(bs, SaveProp.ACInt_HP);
        if (ac != null)
        {
            return ac.Get<int>();
        }
        HPConfig hpCfg = GetCfg<HPConfig>(bs);
        return hpCfg != null ? hpCfg.maxHP : 0;
    }

    public void SetHP(PropertyContainer bs, int hp)
    {
        SetAC(bs, SaveProp.ACInt_HP, hp);
    }

    public Vector3 GetPosition(PropertyContainer bs)
    {
        return bs.Get(SaveProp.Position.ToString(), default(Vector3));
    }

    public void SetPosition(PropertyContainer bs, Vector3 position)
    {
        bs.AddUnique(SaveProp.Position.ToString(), position);
    }

    /// <summary>
    /// Euler angles in degrees.
    /// </summary>
    public Vector3 GetRotation(PropertyContainer bs)
    {
        return bs.Get(SaveProp.Rotation.ToString(), default(Vector3));
    }

    public void SetRotation(PropertyContainer bs, Vector3 eulerAngles)
    {
        bs.AddUnique(SaveProp.Rotation.ToString(), eulerAngles);
    }

    /// <summary>
    /// None when never set (objects that were not built by the player).
    /// </summary>
    public BuildVarID GetVarID(PropertyContainer bs)
    {
        return bs.Get(SaveProp.BuildVarID.ToString(), BuildVarID.None);
    }

    public void SetVarID(PropertyContainer bs, BuildVarID varID)
    {
        bs.AddUnique(SaveProp.BuildVarID.ToString(), varID);
    }

    /// <summary>
    /// For rubble: the object it replaced. None when not set.
    /// </summary>
    public ObjID GetReplaceObjID(PropertyContainer bs)
    {
        return bs.Get(SaveProp.Enum_ReplaceObjID.ToString(), ObjID.None);
    }

    public void SetReplaceObjID(PropertyContainer bs, ObjID objID)
    {
        bs.AddUnique(SaveProp.Enum_ReplaceObjID.ToString(), objID);
    }

    #endregion

    #region Zombie

    /// <summary>
    /// BodyPart.None when no limb was cut off.
    /// </summary>
    public BodyPart GetLostLimp(PropertyContainer bs)
    {
        return bs.Get(SaveProp.LostBodyPart.ToString(), BodyPart.None);
    }

    public void SetZombieLostLimp(PropertyContainer bs, BodyPart bodyPart)
    {
        bs.AddUnique(SaveProp.LostBodyPart.ToString(), bodyPart);
    }

    /// <summary>
    /// ZombieAIType.None when never set.
    /// </summary>
    public ZombieAIType GetZombieAIType(PropertyContainer bs)
    {
        return bs.Get(SaveProp.ZombieAIType.ToString(), ZombieAIType.None);
    }

    public void SetZombieAIType(PropertyContainer bs, ZombieAIType aiType)
    {
        bs.AddUnique(SaveProp.ZombieAIType.ToString(), aiType);
    }

    #endregion

    #region Storage, loot, items

    public bool IsLootOpened(PropertyContainer bs)
    {
        return bs.Get(SaveProp.Bool_IsLootOpened.ToString(), false);
    }

    public void SetLootOpened(PropertyContainer bs, bool opened)
    {
        bs.AddUnique(SaveProp.Bool_IsLootOpened.ToString(), opened);
    }

    /// <summary>
    /// The storage's saved slots. On first read (or when the StorageCfg has grown) empty slots are
    /// added up to StorageCfg.storageHold; slots are never removed, so no item is lost.
    /// </summary>
    public List<SlotSave> GetListStorageSlot(BaseSave bs)
    {
        List<SlotSave> list = GetStoredList(bs, SaveProp.ListStorageSlot);
        StorageCfg cfg = GetCfg<StorageCfg>(bs);
        int size = cfg != null ? cfg.storageHold : 0;
        AddEmptySlots(list, size);
        return list;
    }

    /// <summary>
    /// The loot container's saved slots. On first read the container is filled once from the
    /// spawn table (SpawnSettings.SpawnItem: the Container sheet's column for this objID), one
    /// item per spawned save, stacked where the item stacks.
    /// </summary>
    public List<SlotSave> GetListLootSlot(BaseSave bs)
    {
        List<SlotSave> list = GetObject<List<SlotSave>>(bs, SaveProp.ListLootSlot);
        if (list != null)
        {
            return list;
        }
        list = new List<SlotSave>();
        if (SpawnSettings.Ins != null && GameUtil.Ins != null)
        {
            foreach (BaseSave item in SpawnSettings.Ins.SpawnItem(bs.objID))
            {
                GameUtil.Ins.AddToListSlot(item, 1, list);
            }
        }
        bs.AddUnique(SaveProp.ListLootSlot.ToString(), list);
        return list;
    }

    /// <summary>
    /// A fresh item is at full duration (DurationCfg.maxDuration); an item with no DurationCfg
    /// and nothing stored reads 0.
    /// </summary>
    public float GetItemDuration(BaseSave itemBS)
    {
        ACValue2 ac = GetAC(itemBS, SaveProp.ACFloat_Duration);
        if (ac != null)
        {
            return ac.Get<float>();
        }
        DurationCfg cfg = GetCfg<DurationCfg>(itemBS);
        return cfg != null ? cfg.maxDuration : 0;
    }

    public void SetItemDuration(PropertyContainer itemBS, float duration)
    {
        SetAC(itemBS, SaveProp.ACFloat_Duration, duration);
    }

    /// <summary>
    /// Null for a slot without constraints.
    /// </summary>
    public SlotConstraints GetSlotConstraints(SlotSave slot)
    {
        return GetObject<SlotConstraints>(slot, SaveProp.SlotConstraints);
    }

    /// <summary>
    /// Configs stored on the save itself (they override the static config in GameUtil.GetCfg).
    /// Never null; an empty list is returned, not stored, when there are none.
    /// </summary>
    public List<ConfigProperty> GetListCfg(PropertyContainer bs)
    {
        List<ConfigProperty> list = GetObject<List<ConfigProperty>>(bs, SaveProp.List_Config);
        return list ?? new List<ConfigProperty>();
    }

    #endregion

    #region Production

    /// <summary>
    /// Never null: ProductionCfg.GetMaxRecipeSlot() input slots, created (and later topped up)
    /// empty; none for an object without ProductionCfg.
    /// </summary>
    public List<SlotSave> GetListProductionInputSlot(BaseSave bs)
    {
        List<SlotSave> list = GetStoredList(bs, SaveProp.ListProductionInputSlot);
        ProductionCfg cfg = GetCfg<ProductionCfg>(bs);
        int size = cfg != null ? cfg.GetMaxRecipeSlot() : 0;
        AddEmptySlots(list, size);
        return list;
    }

    /// <summary>
    /// Null for a station that burns no fuel (no ProductionCfg, or an empty fuel list).
    /// </summary>
    public SlotSave GetProductionFuelSlot(BaseSave bs)
    {
        ProductionCfg cfg = GetCfg<ProductionCfg>(bs);
        if (cfg == null || !cfg.IsUseFuel())
        {
            return null;
        }
        return GetOrCreateSlot(bs, SaveProp.FuelSlot);
    }

    public SlotSave GetProductionOutputSlot(BaseSave bs)
    {
        return GetOrCreateSlot(bs, SaveProp.OutputSlot);
    }

    /// <summary>
    /// Seconds of burn left from the fuel unit already taken from the fuel slot; 0 when unset.
    /// </summary>
    public int GetProductionFuelBuffering(PropertyContainer bs)
    {
        ACValue2 ac = GetAC(bs, SaveProp.ACInt_Fuel_Buffering);
        return ac != null ? ac.Get<int>() : 0;
    }

    public void SetFuelBuffering(PropertyContainer bs, int seconds)
    {
        SetAC(bs, SaveProp.ACInt_Fuel_Buffering, seconds);
    }

    /// <summary>
    /// Seconds already worked towards the next output item; 0 when unset.
    /// </summary>
    public int GetProductionOutputAccumTime(PropertyContainer bs)
    {
        ACValue2 ac = GetAC(bs, SaveProp.ACInt_OutputAccumTime);
        return ac != null ? ac.Get<int>() : 0;
    }

    public void SetProductionOutputAccumTime(PropertyContainer bs, int seconds)
    {
        SetAC(bs, SaveProp.ACInt_OutputAccumTime, seconds);
    }

    /// <summary>
    /// The recipe last produced; null when none.
    /// </summary>
    public Recipe GetProductionRecipe(PropertyContainer bs)
    {
        return GetObject<Recipe>(bs, SaveProp.LastRecipe);
    }

    public void SetProductionRecipe(PropertyContainer bs, Recipe recipe)
    {
        bs.AddUnique(SaveProp.LastRecipe.ToString(), recipe);
    }

    /// <summary>
    /// The fuel burning now; ObjID.None when unset.
    /// </summary>
    public ObjID GetProductionFuelID(PropertyContainer bs)
    {
        return bs.Get(SaveProp.Enum_FuelID.ToString(), ObjID.None);
    }

    public void SetProductionFuelID(PropertyContainer bs, ObjID fuelID)
    {
        bs.AddUnique(SaveProp.Enum_FuelID.ToString(), fuelID);
    }

    /// <summary>
    /// Net time (seconds) of the last production update; 0 when unset.
    /// </summary>
    public long GetLastTime(PropertyContainer bs)
    {
        ACValue2 ac = GetAC(bs, SaveProp.ACLong_LastTime);
        return ac != null ? ac.Get<long>() : 0;
    }

    public void SetLastTime(PropertyContainer bs, long time)
    {
        SetAC(bs, SaveProp.ACLong_LastTime, time);
    }

    #endregion

    #region Finalize, vehicle

    /// <summary>
    /// On first read: one slot per build material of the finished object
    /// (DetailInfoCfg(FinalizeCfg.finalizeID).listBuildMaterials), holding that material with
    /// amount 0 and marked non-empty, so materials can be merged into it.
    /// </summary>
    public List<SlotSave> GetListFinalizedSlot(BaseSave bs)
    {
        List<SlotSave> list = GetObject<List<SlotSave>>(bs, SaveProp.List_FinalizeSlot);
        if (list != null)
        {
            return list;
        }
        list = new List<SlotSave>();
        FinalizeCfg fCfg = GetCfg<FinalizeCfg>(bs);
        DetailInfoCfg detailCfg = fCfg != null ? Config.Get<DetailInfoCfg>(fCfg.finalizeID) : null;
        if (detailCfg != null && detailCfg.listBuildMaterials != null)
        {
            foreach (ResourcePack mat in detailCfg.listBuildMaterials)
            {
                SlotSave slot = SlotSave.Create();
                slot.ContentSave = new BaseSave(mat.objID);
                // Set directly as well: the ContentSave setter skips it while a save is parsed.
                slot.isEmpty = false;
                slot.SetAmount(0);
                list.Add(slot);
            }
        }
        bs.AddUnique(SaveProp.List_FinalizeSlot.ToString(), list);
        return list;
    }

    /// <summary>
    /// The vehicle's fuel slot, created empty on first read.
    /// </summary>
    public SlotSave GetVehicleSlot(PropertyContainer bs)
    {
        return GetOrCreateSlot(bs, SaveProp.VehicleSlot);
    }

    /// <summary>
    /// Fuel in the tank; 0 (empty) when unset.
    /// </summary>
    public int GetVehicleFuel(PropertyContainer bs)
    {
        ACValue2 ac = GetAC(bs, SaveProp.ACInt_VehicleFuel);
        return ac != null ? ac.Get<int>() : 0;
    }

    public void SetVehicleFuel(PropertyContainer bs, int fuel)
    {
        SetAC(bs, SaveProp.ACInt_VehicleFuel, fuel);
    }

    #endregion

    #region Storage forms

    /// <summary>
    /// Same lookup as GameUtil.GetCfg(BaseSave) (the save's own configs first, then the static
    /// config of its objID), without needing the GameUtil scene object.
    /// </summary>
    private T GetCfg<T>(BaseSave bs) where T : class
    {
        foreach (ConfigProperty cfg in GetListCfg(bs))
        {
            T found = cfg as T;
            if (found != null)
            {
                return found;
            }
        }
        return Config.Get<T>(bs.objID);
    }

    /// <summary>
    /// The stored ACValue2, or null when the key is unset. A value that comes back from JSON
    /// without its type name (a bare number or text, or an object with encryptedValue) is turned
    /// into an ACValue2 and stored back.
    /// </summary>
    private ACValue2 GetAC(PropertyContainer pc, SaveProp prop)
    {
        string key = prop.ToString();
        object val;
        if (!pc.dic.TryGetValue(key, out val) || val == null)
        {
            return null;
        }
        ACValue2 ac = val as ACValue2;
        if (ac != null)
        {
            return ac;
        }
        JObject jo = val as JObject;
        if (jo != null)
        {
            ac = new ACValue2();
            ac.encryptedValue = (string)jo["encryptedValue"];
        }
        else
        {
            ac = ACValue2.Create(val.ToString());
        }
        pc.Set(key, ac);
        return ac;
    }

    private void SetAC<T>(PropertyContainer pc, SaveProp prop, T value)
    {
        pc.AddUnique(prop.ToString(), ACValue2.Create(value));
    }

    /// <summary>
    /// The stored object, or null. A value read back as plain JSON (no type name) is converted
    /// with the save's settings and stored back, so later reads return the same object.
    /// </summary>
    private T GetObject<T>(PropertyContainer pc, SaveProp prop) where T : class
    {
        string key = prop.ToString();
        object val;
        if (!pc.dic.TryGetValue(key, out val) || val == null)
        {
            return null;
        }
        T obj = val as T;
        if (obj != null)
        {
            return obj;
        }
        JToken token = val as JToken;
        if (token == null || token.Type == JTokenType.Null)
        {
            return null;
        }
        JsonSerializer serializer = GlobalController.jsonSettings != null
            ? JsonSerializer.Create(GlobalController.jsonSettings)
            : JsonSerializer.CreateDefault();
        obj = token.ToObject<T>(serializer);
        pc.Set(key, obj);
        return obj;
    }

    private List<SlotSave> GetStoredList(PropertyContainer pc, SaveProp prop)
    {
        List<SlotSave> list = GetObject<List<SlotSave>>(pc, prop);
        if (list == null)
        {
            list = new List<SlotSave>();
            pc.AddUnique(prop.ToString(), list);
        }
        return list;
    }

    private SlotSave GetOrCreateSlot(PropertyContainer pc, SaveProp prop)
    {
        string key = prop.ToString();
        if (pc.ContainKey(key) && pc.dic[key] != null)
        {
            // PropertyContainer.Get upgrades an old-format slot and stores it back.
            return pc.Get<SlotSave>(key);
        }
        SlotSave slot = SlotSave.Create();
        pc.AddUnique(key, slot);
        return slot;
    }

    private void AddEmptySlots(List<SlotSave> list, int size)
    {
        while (list.Count < size)
        {
            list.Add(SlotSave.Create());
        }
    }

    #endregion
}
