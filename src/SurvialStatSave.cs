/*
 * Holds the player's survival stats, name and experience, with each numeric value wrapped in
 * ACValue2. Each setter stores its value and then fires the matching change event with it. AddExp
 * fires events for gained experience and for a rise in level, with levels looked up from ExpCfg.
 */
using UnityEngine;

public class SurvialStatSave
{
  public string charName;
  public ACValue2 hunger;
  public ACValue2 thirst;
  public ACValue2 hp;
  public ACValue2 exp;

  [Newtonsoft.Json.JsonConstructor]
  public SurvialStatSave() { }

  /// <summary>
  /// New characters are named "Survivor" and start with 0 experience.
  /// </summary>
  public SurvialStatSave(int hunger , int thirst , int hp) {
    this.hp = ACValue2.Create(hp);
    this.hunger = ACValue2.Create(hunger);
    this.thirst = ACValue2.Create(thirst);
    this.charName = "Survivor";
    this.exp = ACValue2.Create(0);
  }

  /// <summary>
  ///   returnType: bool .True : be ready to loose hp
  ///               
  /// </summary>
  /// <returns></returns>
  public bool IsStartToLooseHP()
  {
    // True when hunger or thirst has reached 0 or below; HP itself is not checked.
    if(this.hunger.Get<int>() <= 0 || this.thirst.Get<int>() <= 0) {
      return true;
    }
    return false;
  }

  public int GetHunger()
  {
    return this.hunger.Get<int>();
  }

  public int GetThirst()
  {
    return this.thirst.Get<int>();
  }
  public int GetHP()
  {
    return this.hp.Get<int>();
  }
  public void SetHunger(int hunger)
  {
    // The event fires even when the value did not change.
    this.hunger.Set(hunger);
    Evt.Ins.Fire(CydaFen.GameEvent.OnCharacterHungerChange.ToString(),hunger);
  }
  public void SetThirst(int thirst)
  {
    this.thirst.Set(thirst);
    Evt.Ins.Fire(CydaFen.GameEvent.OnCharacterThirstChange.ToString(),thirst);
  }
  public void SetHP(int hp)
  {
    this.hp.Set(hp);
    Evt.Ins.Fire(CydaFen.GameEvent.OnCharacterHPChange.ToString(),hp);

  }



  public string GetName()
  {
    return this.charName;
  }
  public void SetName(string newName)
  {
    this.charName = newName;
    Evt.Ins.Fire(CydaFen.GameEvent.OnCharacterNameChange.ToString(),newName);
  }

  //EXP
  #region EXP
  public int GetLevel()
  {
    int curExp = this.exp.Get<int>();

    return ExpCfg.Ins.GetLevel(curExp);
  }

  public int GetExp()
  {
    return this.exp.Get<int>();
  }
  /// <summary>
  /// Compares the level before and after adding, so a gain that crosses several levels fires one
  /// level event carrying the final level. A zero or negative amount fires no experience event, and
  /// a drop in level fires nothing.
  /// </summary>
  public void AddExp(int expAdd)
  {
    int curLevel = GetLevel();
    int curExp = GetExp();
    curExp += expAdd;
    exp.Set(curExp);
    if(expAdd > 0) {
      Evt.Ins.Fire(CydaFen.GameEvent.OnPlayerAddExp.ToString(),expAdd);
    }
    int newLevel = GetLevel();

    if(newLevel > curLevel) {
      Evt.Ins.Fire(CydaFen.GameEvent.OnCharacterLevelChange.ToString(),newLevel);
    }

  }
  #endregion EXP
}
