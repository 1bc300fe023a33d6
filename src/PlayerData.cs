/*
 * Defines the player's save data behind an abstract interface with versioned implementations.
 * Callers read fields by SaveField key through GetField and write the few scalar settings through
 * SetField. SetDefaultNewData fills every missing reference field, so a new or partly loaded save
 * becomes usable. PlayerDataVersion1 holds all fields, and PlayerDataVersion2 adds only an Upgrade
 * step that moves backpack slots out of the main inventory list into their own list. The version
 * field records which layout the data uses.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
///   The Class to Save Data
/// </summary>

public abstract class PlayerData
{
  /// <summary>
  /// Both shown implementations ignore the argument: Version1 returns a new empty instance, and
  /// Version2 converts itself in place and returns itself.
  /// </summary>
  public abstract PlayerData Upgrade(PlayerData prevData);
  public abstract System.Object GetField(CydaFen.SaveField saveField);
  public abstract void SetField(CydaFen.SaveField saveField,params System.Object[] values);
  public abstract void SetDefaultNewData();
}

/// <summary>
/// First data layout; version stays 1 unless a subclass changes it.
/// </summary>
[Serializable]
public class PlayerDataVersion1 : PlayerData
{
  public int version = 1;
  [Newtonsoft.Json.JsonProperty(ItemConverterType = typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
  public List<CydaFen.ObjID> listBluePrintLearned;
  public InventorySave inventory;
  public PlayerJourney playerJourney ;
  public TimeMarker timeMarker;
  public ACValue2 coin;
  public List<MapSave> listMapSave;
  public ACValue2 firstPay;
  public List<InboxItemSave> listInboxItems;
  public List<AchievementSave> listAchievement;
  public List<MissionSave> listMissision;
  public SurvialStatSave survialStat;
  public ACValue2 curEnergy;
  public ACValue2 remainSP;
  public bool isMuteSound;
  public bool isMuteMusic;
  public bool isGraphicHigh = true;
  public float lookSensitive = 1f;

  public long zombieHordArriveTime;
  public int offlineZombieAtkCount;
  public CydaFen.LanguageID curLanID;

  //A/C Data
  public ACValue2 videoViewed;
  public ACValue2 videoViewDay;
  public ACValue2 spSpent;
  public Dictionary<string, string> pushNotfIDs;
  public ACValue2 currentZombieWave;
  public List<string> listTurialComplete;
  public ACValue2 rewardSurviorBoxCount;

  public PlayerDataVersion1() { }
  
  /// <summary>
  /// Returns a new instance with every field unset, so call SetDefaultNewData on it before reading
  /// fields that have no lazy default.
  /// </summary>
  public override PlayerData Upgrade(PlayerData prevPlayerData)
  { 
    return new PlayerDataVersion1();
  }
  /// <summary>
  /// Four keys create a default on demand: PlayerJourney, TimeMarker, Coin and List_MapSave. Every
  /// other key returns the stored value as it is, which is null for reference fields until
  /// SetDefaultNewData runs. Scalar fields come back boxed, and unknown keys return null.
  /// </summary>
  public override System.Object GetField(CydaFen.SaveField saveField)
  {
    if(saveField == CydaFen.SaveField.List_BluePrint) {
      return this.listBluePrintLearned;
    } else if(saveField == CydaFen.SaveField.Inventory) {
      return this.inventory;
    } else if(saveField == CydaFen.SaveField.PlayerJourney) {
      // This lazy default departs from None, while SetDefaultNewData uses PlayerHome for both
      // ends; both use -1 times, so the journey counts as inactive.
      if(playerJourney == null) {
        playerJourney = new PlayerJourney(-1,-1,CydaFen.ObjID.None,CydaFen.ObjID.PlayerHome);
      }
      return this.playerJourney;
    } else if(saveField == CydaFen.SaveField.TimeMarker) {
      if(this.timeMarker == null) {
        this.timeMarker = new TimeMarker();
      }
      return this.timeMarker;
    } else if(saveField == CydaFen.SaveField.Coin) {
      if(this.coin == null) {
        this.coin = ACValue2.Create(Config.startCoin);
      }
      return this.coin;
    } else if(saveField == CydaFen.SaveField.List_MapSave) {
      if(this.listMapSave == null) {
        this.listMapSave = new List<MapSave>();
      }
      return this.listMapSave;
    } else if(saveField == CydaFen.SaveField.FirstPayComplete) {
      return this.firstPay;
    } else if(saveField == CydaFen.SaveField.List_InboxItems) {
      return this.listInboxItems;
    } else if(saveField == CydaFen.SaveField.List_Achievement) {
      return this.listAchievement;
    } else if(saveField == CydaFen.SaveField.List_Mission) {
      return this.listMissision;
    } else if(saveField == CydaFen.SaveField.SurvialStat) {
      return this.survialStat;
    } else if(saveField == CydaFen.SaveField.PlayerEnergy) {
      return this.curEnergy;
    } else if(saveField == CydaFen.SaveField.SkillPoint) {
      return this.remainSP;
    } else if(saveField == CydaFen.SaveField.Bool_IsMuteMusic) {
      return this.isMuteMusic;
    } else if(saveField == CydaFen.SaveField.Bool_IsMuteSound) {
      return this.isMuteSound;
    } else if(saveField == CydaFen.SaveField.Float_LookSensitive) {
      return this.lookSensitive;
    } else if(saveField == CydaFen.SaveField.Long_ZombieHordArriveTime) {
      return this.zombieHordArriveTime;
    } else if(saveField == CydaFen.SaveField.Int_OfflineZombieAtkCount) {
      return this.offlineZombieAtkCount;
    } else if(saveField == CydaFen.SaveField.Bool_IsGraphicHigh) {
      return this.isGraphicHigh;
    } else if(saveField == CydaFen.SaveField.LanguageID) {
      return this.curLanID;
    } else if(saveField == CydaFen.SaveField.AC_VideoWatched) {
      return this.videoViewed;
    } else if(saveField == CydaFen.SaveField.AC_VideoViewedDay) {
      return this.videoViewDay;
    } else if(saveField == CydaFen.SaveField.AC_SkillPointSpent) {
      return this.spSpent;
    }else if(saveField == CydaFen.SaveField.Dic_PushNotificationID) {
      return this.pushNotfIDs;
    }else if(saveField == CydaFen.SaveField.AC_CurrentZombieWave) {
      return this.currentZombieWave;
    }else if(saveField == CydaFen.SaveField.List_TutorialCompleted) {
      return this.listTurialComplete;
    }else if(saveField == CydaFen.SaveField.AC_SurGiftBoxRewardedCount) {
      return this.rewardSurviorBoxCount;
    }
    return null;
  }
  /// <summary>
  /// Only the seven scalar settings are written; any other key is ignored without error. values[0]
  /// is unboxed with an exact cast, so its boxed type must match the field: a double passed for
  /// Float_LookSensitive, or an int for Long_ZombieHordArriveTime, throws InvalidCastException.
  /// </summary>
  public override void SetField(CydaFen.SaveField saveField,params System.Object[] values)
  {
    if(saveField == CydaFen.SaveField.Bool_IsMuteMusic) {
      this.isMuteMusic = (bool)values[0];
    } else if(saveField == CydaFen.SaveField.Bool_IsMuteSound) {
      this.isMuteSound = (bool)values[0];
    } else if(saveField == CydaFen.SaveField.Float_LookSensitive) {
      this.lookSensitive = (float)values[0];
    } else if(saveField == CydaFen.SaveField.Long_ZombieHordArriveTime) {
      this.zombieHordArriveTime = (long)values[0];
    } else if(saveField == CydaFen.SaveField.Int_OfflineZombieAtkCount) {
      this.offlineZombieAtkCount = (int)values[0];
    } else if(saveField == CydaFen.SaveField.Bool_IsGraphicHigh) {
      this.isGraphicHigh = (bool)values[0];
    } else if(saveField == CydaFen.SaveField.LanguageID) {
      this.curLanID = (CydaFen.LanguageID)(values[0]);
    }


  }
  /// <summary>
  /// Fills only fields that are still null, so it can run on a loaded save to add defaults without
  /// overwriting stored values. Value-type fields such as the mute flags and lookSensitive are not
  /// touched.
  /// </summary>
  public override void SetDefaultNewData()
  {
    if(this.inventory == null) {
      this.inventory = InventorySave.Create(Config.initInvSize);
    }
    if(this.listBluePrintLearned == null) {
      this.listBluePrintLearned = new List<CydaFen.ObjID>
        {
          CydaFen.ObjID.StoneHatchet,
          CydaFen.ObjID.StonePickaxe,
          CydaFen.ObjID.StoneSpear,
          CydaFen.ObjID.CampFire
        };
    }
    if(this.playerJourney == null) {
      this.playerJourney = new PlayerJourney(-1,-1,CydaFen.ObjID.PlayerHome,CydaFen.ObjID.PlayerHome);
    }
    if(this.coin == null) {
      this.coin = ACValue2.Create(Config.startCoin);
    }
    // Looked up on every call but used only when survialStat has to be created, to start hunger,
    // thirst and HP at their maximums.
    CharacterCfg charCfg = Config.Get<CharacterCfg>(CydaFen.ObjID.MainPlayer);

    if(this.firstPay == null) {
      this.firstPay = ACValue2.Create(false);
    }
    if(this.listInboxItems == null) {
      this.listInboxItems = new List<InboxItemSave>();
    }
    if(this.listAchievement == null) {
      this.listAchievement = new List<AchievementSave>();
    }
    if(this.listMissision == null) {
      this.listMissision = new List<MissionSave>();
    }
    if(this.survialStat == null) {
     
      survialStat = new SurvialStatSave(charCfg.maxHunger,charCfg.maxThirst,charCfg.maxHP);
    }
    if(this.curEnergy == null) {
      // New saves start with 100 energy and 10 skill points.
      this.curEnergy = ACValue2.Create(100);
    }
    if(this.remainSP == null) {
      this.remainSP = ACValue2.Create(10);
    }

    if(this.videoViewed == null) {
      this.videoViewed = ACValue2.Create(0);
    }
    if(this.videoViewDay == null) {
      // The video day starts at -1 rather than at a real day.
      this.videoViewDay = ACValue2.Create(-1);
    }
    if(this.spSpent == null) {
      this.spSpent = ACValue2.Create(0);
    }
    if(this.pushNotfIDs == null) {
      this.pushNotfIDs = new Dictionary<string, string>();
    }
    if(this.currentZombieWave == null) {
      // Zombie waves count from 1.
      this.currentZombieWave = ACValue2.Create(1);
    }
    if(this.listTurialComplete == null) {
      this.listTurialComplete = new List<string>();
    }
    if(this.rewardSurviorBoxCount == null) {
      this.rewardSurviorBoxCount = ACValue2.Create(0);
    }
  }
}


/// <summary>
/// Second data layout: the constructor stamps version 2, and Upgrade converts this object's
/// inventory from the first layout.
/// </summary>
[Serializable]
public class PlayerDataVersion2 : PlayerDataVersion1
{
  public PlayerDataVersion2() { version = 2; }

  /// <summary>
  /// Rebuilds listBackpackSlots from scratch. If the backpack slot holds a backpack, the last
  /// addSlot unconstrained slots of the main list are moved into it. Example: 10 unconstrained
  /// slots and addSlot 4 give firstIndex 6, so indices 9, 8, 7 and 6 move, and listBackpackSlots
  /// holds them in that reverse order. With an empty backpack slot the backpack list stays empty.
  /// </summary>
  public override PlayerData Upgrade(PlayerData prevPlayerData)
  {
    this.version = 2;
    this.inventory.listBackpackSlots = new List<SlotSave>();
    SlotSave backPackSlot = this.inventory.GetBackpackSlot();
    if(backPackSlot!=null && backPackSlot.IsEmpty()==false ) {
      // Indexes come from this separate snapshot, so removing slots from listInventorySlot inside
      // the loop does not shift them.
      List<SlotSave> listUnconstrainedSlots = new List<SlotSave>();
      foreach(SlotSave slot in this.inventory.listInventorySlot) {
        SlotConstraints cons = SavePropUtil.Ins.GetSlotConstraints(slot);
        if(cons == null) {
          listUnconstrainedSlots.Add(slot);
        }
      }
      BackpackCfg cfg = Config.Get<BackpackCfg>(backPackSlot.ContentSave.objID);
      int lastElementIndex = listUnconstrainedSlots.Count - 1;
      for(int firstIndex = listUnconstrainedSlots.Count- cfg.addSlot, index = lastElementIndex;index >= firstIndex ;index--) {
        SlotSave  slot = listUnconstrainedSlots[index];
        this.inventory.listBackpackSlots.Add(slot);
        this.inventory.listInventorySlot.Remove(slot);
      }
    }
    // Returns the same object, now in the second layout.
    return this;
  }
}
