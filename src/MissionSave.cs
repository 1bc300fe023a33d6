/*
 * Saved progress of one mission: an ACValue2 progress count, the day it was taken and whether it
 * was claimed.
 */
using UnityEngine;

public class MissionSave
{
  public CydaFen.MissionID missionID;
  public ACValue2 count;
  public ACValue2 takeDay;//-1 means not taking
  public ACValue2 isClaim;
  public MissionSave() { }
  /// <summary>
  /// A new mission starts untaken, with count 0 and not claimed.
  /// </summary>
  public MissionSave(CydaFen.MissionID id)
  {
    this.missionID = id;
    this.count = ACValue2.Create(0);
    this.takeDay = ACValue2.Create(-1);
    this.isClaim = ACValue2.Create(false);
  }

  public int GetTakeDay()
  {
    return this.takeDay.Get<int>();
  }
  
  /// <summary>
  /// Taking a mission again resets progress and the claim flag, so a claimed mission can run again
  /// from zero on the new day.
  /// </summary>
  public void Retake(int takeDay)
  {
    this.count.Set(0);
    this.isClaim.Set(false);
    this.takeDay.Set(takeDay);
  }
  
//Count
  public int GetCount()
  {
    return this.count.Get<int>();
  }
  /// <summary>
  ///  Pass negative number to decrease it
  /// </summary>
  /// <param name="inrc"></param>
  public void IncreaseCount(int inrc)
  {
    this.count.Set(this.count.Get<int>()+ inrc);
  }

  //Claim
  public void SetIsClaim(bool isClaim) { this.isClaim.Set(isClaim); }
  /// <summary>
  /// The flag is stored in ACValue2 as a bool and read back with Get&lt;bool&gt;.
  /// </summary>
  public bool IsClaim() { return this.isClaim.Get<bool>(); }



}
