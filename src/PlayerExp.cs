using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The level sheet asset held by ExpCfg.expData. Its rows ship as Data/PlayerExp.json.
/// </summary>
public class PlayerExp : ScriptableObject
{
    public PlayerExpData[] dataArray;

    public static PlayerExp FromJson(string json)
    {
        PlayerExp table = ScriptableObject.CreateInstance<PlayerExp>();
        table.dataArray = JsonConvert.DeserializeObject<PlayerExpData[]>(json);
        return table;
    }
}
