/*
 * Exposes the main player's damage, attack speed, armor and move speed through a scene singleton,
 * computed lazily from inventory slots. The nested StatQuery is built on the first stat read from
 * the slots InventoryCrl returns. It caches all four values and recomputes them together only
 * while its dirty flag is set. When the inventory-change event arrives, the handler marks the
 * cache dirty and fires OnCharacterPropChange, so listeners re-read and the next read triggers the
 * recompute. Awake must run before other code reads Ins.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
public class CharacterStat : MonoBehaviour
{
  public static CharacterStat Ins = null;

  /// <summary>
  /// Keeps the slot references it was built with. All four getters share one dirty flag, so reading
  /// any stat refreshes every cached value at once.
  /// </summary>
  private class StatQuery
  {
    private readonly List<SlotSave> listSlotToHandle;
    private readonly SlotSave weaponSlot;
    private readonly SlotSave subSlot;
    public StatQuery(List<SlotSave> slotsToHandle ,SlotSave weaponSlot,SlotSave subSlot)
    {
      listSlotToHandle = slotsToHandle;
      this.weaponSlot = weaponSlot;
      this.subSlot = subSlot;
    }
    #region CachedValue
    private int cachedAmor = 0;
    private int cachedDmg = 0;
    private int cachedMoveSpeed =0;
    private float cachedAtkSpd = 0f;
    #endregion CachedValue

    /// <summary>
    /// Starts true so the first read of any stat computes from the slots.
    /// </summary>
    private bool isDirty = true;
    public int Armor {
      get {
        if(isDirty) {
          ReCalAllStat();
          isDirty = false;
        }
        return cachedAmor;
      }
    }

    public int MoveSpd {
      get {
        if(isDirty) {
          ReCalAllStat();
          isDirty = false;
        }
        return cachedMoveSpeed;
      }
    }
    public int Dmg {
      get {
        if(isDirty) {
          ReCalAllStat();
          isDirty = false;
        }
        return cachedDmg;
      }
    }
    
    public float AtkSpd
    {
      get {
        if(isDirty) {
          ReCalAllStat();
          isDirty = false;
        }
        return cachedAtkSpd;
      }
    }
    void ReCalAllStat()
    {
      int totalAmor = 0;
      int totalMoveSpeed = 0;
      // Armor is summed over every non-empty slot whose content has a StateFortifyCfg; slots
      // without one add nothing.
      foreach(SlotSave slotToCal in listSlotToHandle)
      {
        if(slotToCal.IsEmpty()) {
          continue;
        }
        StateFortifyCfg fortifyCfg = Config.Get<StateFortifyCfg>(slotToCal.ContentSave.objID);
        if(fortifyCfg !=null) {
          totalAmor += fortifyCfg.armor;
          totalMoveSpeed = fortifyCfg.moveSpeed;
        }
      }
      cachedAmor = totalAmor;
      cachedMoveSpeed = totalMoveSpeed;

      // The weapon slot wins over the sub slot; with no weapon in either, damage and attack speed
      // are back to 0, as before any weapon.
      cachedDmg = 0;
      cachedAtkSpd = 0f;
      if(weaponSlot.IsEmpty() == false) {
        WeaponCfg primaryCfg = GameUtil.Ins.GetCfg<WeaponCfg>(weaponSlot.ContentSave);
        cachedDmg = primaryCfg.dmg;
        cachedAtkSpd = primaryCfg.atkRate;
      }
      else if(subSlot.IsEmpty() == false) {
        WeaponCfg subCfg = GameUtil.Ins.GetCfg<WeaponCfg>(subSlot.ContentSave);
        if(subCfg!=null) {
          cachedDmg = subCfg.dmg;
          cachedAtkSpd = subCfg.atkRate;
        }
      }
    }

    public bool IsDirty
    {
      get { return isDirty; }
      set { isDirty = value; }
    }
  }
  private StatQuery statQuery = null;
  private CharacterStat() { }
  void Awake()
  {
    CharacterStat.Ins = this.GetComponent<CharacterStat>();

  }
  void Start()
  {
    Evt.Ins.AutoRegister(CydaFen.GameEvent.OnMainPlayerInventoryChange.ToString(), OnMainPlayerInventoryChange, this.gameObject);
  }

  public int Dmg {
    get { return CharStatQuery.Dmg; }
  }
  public float AtkSpd {
    get { return CharStatQuery.AtkSpd; }
  }

  public int Armor {
    get { return CharStatQuery.Armor; }
  }

  public int MoveSpd {
    get { return CharStatQuery.MoveSpd; }
  }

  /// <summary>
  /// Created on first access and never rebuilt; later inventory changes reach the stats only
  /// through the dirty flag set below.
  /// </summary>
  StatQuery CharStatQuery {
    get {
      if(statQuery==null) {
        statQuery = new StatQuery(InventoryCrl.Ins.GetAllActiveSlots(),InventoryCrl.Ins.GetMainWeaponSlot(),InventoryCrl.Ins.GetSubSlot());
      }
      return statQuery;
    }
  }
  /// <summary>
  /// The recompute is deferred: this only flags the cache, and new values are computed on the next
  /// stat read, which may come from a listener of the fired event.
  /// </summary>
  void OnMainPlayerInventoryChange(System.Object obj)
  {
    CharStatQuery.IsDirty = true;
    EventManager.fire(CydaFen.GameEvent.OnCharacterPropChange.ToString());
    
  }
}
