/*
 * Saved state of one map: its ID plus a list of saved objects on it, with add and remove passing
 * straight to that list.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapSave :BaseSave
{
  public List<BaseSave> listBaseSave;

  public MapSave(CydaFen.ObjID id):base(id)
  {
  }

  /// <summary>
  /// Use this rather than the constructor, which leaves listBaseSave null so AddSave and Remove
  /// would throw.
  /// </summary>
  public static MapSave Create(CydaFen.ObjID id)
  {
    MapSave mapSave = new MapSave(id);
    mapSave.listBaseSave = new List<BaseSave>();
    return mapSave;
  }

  public void Remove(BaseSave baseSave)
  {
    this.listBaseSave.Remove(baseSave);
  }
  public void AddSave(BaseSave baseSave)
  {
    this.listBaseSave.Add(baseSave);
  }

}
