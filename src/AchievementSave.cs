using UnityEngine;

/// <summary>
/// Progress and claimed count for one achievement; the field is named missionID but holds an
/// achievement ID.
/// </summary>
public class AchievementSave
{
  public CydaFen.AchievementID missionID;
  public ACValue2 count;
  public ACValue2 receiveCount;
  /// <summary>
  /// Leaves count fields null; the deserializer is expected to fill them.
  /// </summary>
  public AchievementSave() { }
  public AchievementSave(CydaFen.AchievementID id)
  {
    this.missionID = id;
    this.count = ACValue2.Create(0);
    this.receiveCount = ACValue2.Create(0);
  }
  
  public int GetCount()
  {
    return this.count.Get<int>();
  }
  /// <summary>
  ///  Pass negative number to decrease it
  /// </summary>
  /// <param name="by"></param>
  public void IncreaseCount(int by)
  {
    this.count.Set(this.count.Get<int>()+by);
  }

  public int GetReceiveCount()
  {
    return this.receiveCount.Get<int>();
  }
  /// <summary>
  ///  Pass negative number to decrease it
  /// </summary>
  /// <param name="by"></param>
  public void IncreaseReceiveCount(int by)
  {
    this.receiveCount.Set(this.receiveCount.Get<int>()+by);
  }

}
