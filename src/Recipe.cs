/*
 * Describes a crafting recipe as input packs, one output pack and a time in seconds, with a
 * structural equality check.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class Recipe {
  public List<ResourcePack> listInput;
  public ResourcePack output;
  public int secondNeed;

  public Recipe(List<ResourcePack> listInput,ResourcePack output,int timeSec) {
    this.listInput = listInput;
    this.output = output;
    this.secondNeed = timeSec;
  }

  /// <summary>
  /// Matches on the output object ID (its amount is not compared), the time, and the inputs
  /// pairwise by index. The same inputs listed in a different order therefore count as a different
  /// recipe.
  /// </summary>
  public bool Is(Recipe otherRecipe) {
    if(this.output.objID!=otherRecipe.output.objID) {
      return false;
    }
    if(this.secondNeed!=otherRecipe.secondNeed) {
      return false;
    }
    if(this.listInput.Count!=otherRecipe.listInput.Count) {
      return false;
    }
    for(int i =0;i< this.listInput.Count;i++) {
      if(!this.listInput[i].Is(otherRecipe.listInput[i])) {
        return false;
      }
    }
    return true;
  }
}
