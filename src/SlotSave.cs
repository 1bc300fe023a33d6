/*
 * Stores one inventory slot, with a Json.NET converter that upgrades old slot JSON. A slot holds
 * its content record, an amount held in ACValue2, an emptiness flag and a data version. Version-1
 * JSON kept the amount as a plain "amount" field; reading it copies that value into acAmount and
 * stamps version 2, so the slot is written back in the new layout. The caller sets the static
 * IsParsingJson flag around loading; it stops the ContentSave setter from touching isEmpty, so the
 * saved flag wins. Set, Clone and the Upgrade helpers create or refill slots from other slots or
 * raw JSON.
 */
using UnityEngine;
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

public class SlotSaveConverter : JsonConverter
{
  public SlotSaveConverter() { }
  /// <summary>
  /// Matches SlotSave exactly; subclasses are not handled.
  /// </summary>
  public override bool CanConvert(Type objectType)
  {
    if(typeof(SlotSave) == objectType) {
      return true;
    }
    return false;
  }

  public override object ReadJson(JsonReader reader,Type objectType,object existingValue,JsonSerializer serializer)
  {
    JObject jo = JObject.Load(reader);
    // JSON without a version field is treated as version 1.
    int version = 1 ;
    if(jo.GetValue("version")!=null) {
      version = jo.Value<int>("version");
    }
    SlotSave slotSave = new SlotSave();
    if(version == 1) {
      serializer.Populate(jo.CreateReader(),slotSave);
      JToken token ;
      // Populate has already filled the other fields, and the plain amount then goes through
      // SetAmount. Example: {"amount":5} yields GetAmount() 5 and version 2.
      if(jo.TryGetValue("amount",out token)) {
        slotSave.SetAmount(jo.Value<int>("amount"));
      }
      slotSave.SetVersion(2);
    } else {
      serializer.Populate(jo.CreateReader(),slotSave);
    }
    return slotSave;
  }

  private class SlotSaveVer1 : SlotSave
  {
    public int amount = -1;
    public SlotSaveVer1() { }
    /// <summary>
    /// Json.NET calls ShouldSerialize plus the member name, so returning false keeps amount out of
    /// the output.
    /// </summary>
    public bool ShouldSerializeamount()
    {
      return false;
    }
  }

  public override void WriteJson(JsonWriter writer,object value,JsonSerializer serializer)
  {
    // The slot is serialized on its own with GlobalController.baseJsonSettings and inserted as raw
    // JSON, so the outer serializer's settings do not apply to it.
    string slotJsonString = JsonConvert.SerializeObject(value,GlobalController.baseJsonSettings);
    writer.WriteRawValue(slotJsonString);
  }
}

public class SlotSave:PropertyContainer,ICloneable
{

  /// <summary>
  /// This private field is not serialized itself; the content goes to JSON through the public
  /// ContentSave property.
  /// </summary>
  private BaseSave contentSave;


  /// <summary>
  /// Property To save
  /// </summary>

  [JsonProperty]
  private ACValue2 acAmount;
  /// <summary>
  /// Static, so it applies to every slot at once. The caller must reset it after loading, or
  /// content assignments will not mark slots as filled.
  /// </summary>
  private static bool isParsingJson =false;
  //HACK: JSON Net will call set again when create new object,so just ignore when it 's parseing 
 
  private int cacheValue;

  /// <summary>
  /// Public, so it is saved with the slot; only ContentSave's setter and SetEmpty change it.
  /// </summary>
  public bool isEmpty = true;
  [JsonProperty]
  private int version = 1;

  /// <summary>
  /// For Deserialize
  /// </summary>
  [JsonConstructor]
  public SlotSave()
  {
    this.acAmount = ACValue2.Create(0);
  }

  /// <summary>
  /// Assigning null never marks the slot empty; only SetEmpty does.
  /// </summary>
  public BaseSave ContentSave {
    get { return contentSave; }
    set {
      contentSave = value;
      if(isParsingJson==false) {  
        if(value !=null) {
          this.isEmpty = false;
        }
      }
    }
  }


  public static bool IsParsingJson { set { isParsingJson = value; } }
  /// <summary>
  /// Create default new SlotSave:.
  /// </summary>
  /// <param name="listConstr"></param>
  /// <returns></returns>
  public static SlotSave Create(params CydaFen.SlotConstraintsID[] listConstr)
  {

    SlotSave slot = new SlotSave();
    // Constraints are stored as a property under the SlotConstraints key only when at least one ID
    // is given; with none, the slot gets no constraints.
    if(listConstr != null && listConstr.Length > 0) {
      slot.AddUnique(CydaFen.SaveProp.SlotConstraints.ToString(),new SlotConstraints(listConstr));
    }
    return slot;
  }

  /// <summary>
  /// Deep copy by a JSON round trip that fills this object in place, so references already held to
  /// it stay valid.
  /// </summary>
  public void Set(SlotSave other)
  {
    string jsonString = JsonConvert.SerializeObject(other,GlobalController.jsonSettings);
    JsonConvert.PopulateObject(jsonString,this,GlobalController.jsonSettings);
  }

  public bool IsEmpty()
  {
    return this.isEmpty;
  }

  //HACK: for only CraftMgr
  /// <summary>
  ///  Call when CraftMgr find out the bug
  /// </summary>
  internal void SetEmpty()
  {
    this.isEmpty = true;
  }
  public object Clone()
  {
    // MemberwiseClone shares contentSave and the other references with the original. Only the
    // amount gets its own ACValue2, so changing the amount on the copy leaves the original's
    // amount alone.
    SlotSave newSlot = this.MemberwiseClone() as SlotSave;
    newSlot.acAmount = ACValue2.Create(this.acAmount.Get<int>());
    return newSlot;
  }

  /// <summary>
  /// Returns 0 when there is no amount object.
  /// </summary>
  public int GetAmount() {
    if(this.acAmount != null) {
      return this.acAmount.Get<int>();
    }
    return 0;
  }
  public void SetAmount(int amount) {
    this.acAmount.Set(amount);
    this.cacheValue = this.acAmount.Get<int>();
  }

  public int GetVersion()
  {
    return this.version;
  }
  public void SetVersion(int ver)
  {
    this.version = ver;
  }


  #region NOTIFIED

  /// <summary>
  /// Same version-1 upgrade as ReadJson, driven by the caller's reader and serializer.
  /// </summary>
  public static SlotSave Upgrade(JsonReader reader,JsonSerializer serializer)
  {
    JObject jo = JObject.Load(reader);
    int version = 1;
    if(jo.GetValue("version")!=null) {
      version = jo.Value<int>("version");
    }
    SlotSave slotSave = new SlotSave();
    serializer.Populate(jo.CreateReader(),slotSave);
    if(version == 1) {
      slotSave.SetVersion(2);

      slotSave.SetAmount(jo.Value<int>("amount"));
    }
    return slotSave;
  }

  public static SlotSave Upgrade(System.Object obj)
  {
    // Version and amount come from a JObject built from obj, while the fields are filled by
    // parsing obj.ToString(). obj's string form must therefore be the slot's JSON, as it is for a
    // JObject.
    JObject jo = JObject.FromObject(obj);
    int version = 1;
    if(jo.GetValue("version")!=null) {
      version = jo.Value<int>("version");
    }
    SlotSave slotSave = new SlotSave();
    JsonConvert.PopulateObject(obj.ToString(),slotSave,GlobalController.jsonSettings);
    if(version == 1) {
      slotSave.SetVersion(2);

      slotSave.SetAmount(jo.Value<int>("amount"));
    }

    return slotSave;
  }
  #endregion NOTIFIED
}
