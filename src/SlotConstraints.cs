/*
 * Lists the item kinds a slot accepts, with any-of and all-of membership tests.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class SlotConstraints
{
  public List<CydaFen.SlotConstraintsID> listConstraints;

  public SlotConstraints() { }
  /// <summary>
  /// Copies the given array, so later changes to that array don't affect the constraints.
  /// </summary>
  public SlotConstraints(params CydaFen.SlotConstraintsID[] list) {
    this.listConstraints = new List<CydaFen.SlotConstraintsID>(list);
  }
  /// <summary>
  /// just one of list is true--> true
  /// </summary>
  /// <param name="list"></param>
  /// <returns></returns>
  public bool Contain(params CydaFen.SlotConstraintsID[] list)
  {
    // Any-of test: true as soon as one ID is in the list; an empty argument gives false.
    foreach(CydaFen.SlotConstraintsID cons in list) {
      if(listConstraints.Contains(cons)) {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// All-of test: an empty argument gives true.
  /// </summary>
  public bool ContainAll(CydaFen.SlotConstraintsID[] list)
  {
    foreach(CydaFen.SlotConstraintsID cons in list) {
      if(!listConstraints.Contains(cons)) {
        return false;
      }
    }
    return true;
  }


}
