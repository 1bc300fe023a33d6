/*
 * Records a trip between two maps, with departure and arrival times in ticks and a walking flag;
 * IsActive and SetFinish use -1 as the no-time marker.
 */
using UnityEngine;

public class PlayerJourney:PropertyContainer
{
  public CydaFen.ObjID departureMapID;
  public CydaFen.ObjID arriveMapID;
  public long depatureTime = -1; //Ticks time
  public long arriveTime = -1; //Ticks time
  public bool isWalking = false;

  public PlayerJourney() { }
  public PlayerJourney(long depatureTime,long desTime,CydaFen.ObjID depMapID,CydaFen.ObjID desMapID) {
    this.depatureTime = depatureTime;
    this.arriveTime = desTime;
    this.departureMapID = depMapID;
    this.arriveMapID =desMapID;
  }

  /// <summary>
  /// Active only when both times are set; either one at -1 makes the journey inactive.
  /// </summary>
  public bool IsActive()
  {
    if(this.arriveTime == -1 || this.depatureTime ==-1) {
      return false ;
    }
    return true ;

  }

  /// <summary>
  /// Clearing only arriveTime is enough to make IsActive false; the departure time and both map IDs
  /// are kept.
  /// </summary>
  public void SetFinish() {
    this.arriveTime = -1;
  }



}
