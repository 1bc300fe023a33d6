/*
 * Holds a single energy milestone time, which is -1 until one is set.
 */
using UnityEngine;
public class TimeMarker
{
  public long energyMileStone;

  public TimeMarker()
  {
    this.energyMileStone = -1;
  }

 
}
