using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The map spawn sheet: how many of each object a map spawns on its first visit.
/// Held by SpawnSettings.mapSpawn and read through Utils.GetTableValue(s). Its rows ship as
/// Data/MapSpawn.json (a JSON array of rows, one property per column; cells are text).
/// </summary>
public class MapSpawn : ScriptableObject
{
    public MapSpawnData[] dataArray;

    public static MapSpawn FromJson(string json)
    {
        MapSpawn table = ScriptableObject.CreateInstance<MapSpawn>();
        table.dataArray = JsonConvert.DeserializeObject<MapSpawnData[]>(json);
        return table;
    }
}
