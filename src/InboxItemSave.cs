/*
 * Saved inbox entry pairing an object ID with an ACValue2 amount and an expiry time; the JSON
 * constructor leaves amount to deserialization.
 */
using UnityEngine;

public class InboxItemSave : BaseSave{
  public ACValue2 amount;
  public long expiratedTime;
  [Newtonsoft.Json.JsonConstructor]
  public InboxItemSave(CydaFen.ObjID id):base(id) { }
  public InboxItemSave(CydaFen.ObjID id,int amount):base(id){
    this.amount = ACValue2.Create(amount);
  }
}
