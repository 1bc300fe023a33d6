/*
 * An object ID with an amount, with value comparison, merging of pack lists by ID, and shallow
 * cloning.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ResourcePack:ICloneable {
  [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
  public CydaFen.ObjID objID;
  public int amount;
  public ResourcePack() { }

  public ResourcePack(CydaFen.ObjID objID, int amount) {
    this.objID = objID;
    this.amount = amount;
  }

  /// <summary>
  /// Equal when both ID and amount match; a null argument throws.
  /// </summary>
  public bool Is(ResourcePack other) {
    if(this.objID == other.objID && this.amount == other.amount) {
      return true;
    }
    return false;
  }


  /// <summary>
  /// Merges packs with the same ID into the first one found, changing that pack object's amount in
  /// place, so packs in listA or listB are altered too. Example: A [Wood 2] and B [Wood 3, Stone 1]
  /// give [Wood 5, Stone 1], and the Wood pack in A now holds 5.
  /// </summary>
  public static List<ResourcePack> CombineRef(List<ResourcePack> listA,List<ResourcePack> listB) {
    List<ResourcePack> allInput = new List<ResourcePack>(listA);
    allInput.AddRange(listB);
    List<ResourcePack> listToRemove = new List<ResourcePack>();
    if(allInput.Count>1) {
      for(int index = 0;index<allInput.Count-1;index++) {
        ResourcePack currentItem = allInput[index];
        // A pack already folded into an earlier one is skipped, so its amount is not added twice.
        if(listToRemove.Contains(currentItem)) {
          continue;
        }
        for(int index2 = index+1;index2< allInput.Count;index2++) {
          ResourcePack otherItem = allInput[index2];
          if(currentItem.objID==otherItem.objID) {
            currentItem.amount+=otherItem.amount;
            listToRemove.Add(otherItem);
          }
        }
      }
    }
    // Removal matches by reference, so only the merged-away pack objects are dropped.
    allInput.RemoveAll((item)=> {
      return ((listToRemove.Contains(item)));
    });
    return allInput;
  }

  /// <summary>
  /// Both fields are value types, so the copy is fully independent.
  /// </summary>
  public object Clone()
  {
      return this.MemberwiseClone();
  }
}
