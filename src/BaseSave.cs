/*
 * Base record for a saved game object: it holds the object ID, written to JSON as the enum name,
 * and Clone returns a shallow member copy.
 */
using UnityEngine;
using System;

public class BaseSave : PropertyContainer, System.ICloneable
{
  [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
  public CydaFen.ObjID objID;

  public BaseSave(CydaFen.ObjID id)
  {
    // Passing None leaves objID unassigned.
    if(id == CydaFen.ObjID.None) {
      return;
    }
    this.objID = id;
  }
  public object Clone()
  {
      return this.MemberwiseClone();
  }
}
