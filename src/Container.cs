using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The loot container sheet: one column per container ObjID. Rows 0-2 are Total (item count as
/// "min_max"), PerformLoot (1 = the player performs the open action first) and Requirement ("none"
/// or "count_ObjID,..." consumed to open); every later row is an item ObjID with its weight.
/// Held by SpawnSettings.container and read through Utils.GetTableValue(s). Its rows ship as
/// Data/Container.json (a JSON array of rows, one property per column; cells are text).
/// </summary>
public class Container : ScriptableObject
{
    public ContainerData[] dataArray;

    public static Container FromJson(string json)
    {
        Container table = ScriptableObject.CreateInstance<Container>();
        table.dataArray = JsonConvert.DeserializeObject<ContainerData[]>(json);
        return table;
    }
}
