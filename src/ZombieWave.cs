using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The zombie wave sheet: how many of each zombie attack the base at each wave level.
/// Held by SpawnSettings.zombieWave and read through Utils.GetTableValue(s). Its rows ship as
/// Data/ZombieWave.json (a JSON array of rows, one property per column; cells are text).
/// </summary>
public class ZombieWave : ScriptableObject
{
    public ZombieWaveData[] dataArray;

    public static ZombieWave FromJson(string json)
    {
        ZombieWave table = ScriptableObject.CreateInstance<ZombieWave>();
        table.dataArray = JsonConvert.DeserializeObject<ZombieWaveData[]>(json);
        return table;
    }
}
