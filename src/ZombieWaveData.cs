/// <summary>
/// One row of ZombieWave: a zombie ObjID name and how many attack at each wave level. Only ObjID
/// and the Level_N columns may be properties here: SpawnSettings.GetMaxZombieWaveLv counts the
/// properties minus one.
/// </summary>
[System.Serializable]
public class ZombieWaveData
{
    public string ObjID { get; set; }
    public string Level_1 { get; set; }
    public string Level_2 { get; set; }
    public string Level_3 { get; set; }
    public string Level_4 { get; set; }
    public string Level_5 { get; set; }
    public string Level_6 { get; set; }
    public string Level_7 { get; set; }
    public string Level_8 { get; set; }
    public string Level_9 { get; set; }
    public string Level_10 { get; set; }
}
