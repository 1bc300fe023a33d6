using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The map indication sheet: one row per CydaFen.MapIndication, one column per map, value a 0-3 mark.
/// Held by SpawnSettings.mapIndicator and read through Utils.GetTableValue(s). Its rows ship as
/// Data/MapIndicator.json (a JSON array of rows, one property per column; cells are text).
/// </summary>
public class MapIndicator : ScriptableObject
{
    public MapIndicatorData[] dataArray;

    public static MapIndicator FromJson(string json)
    {
        MapIndicator table = ScriptableObject.CreateInstance<MapIndicator>();
        table.dataArray = JsonConvert.DeserializeObject<MapIndicatorData[]>(json);
        return table;
    }
}
