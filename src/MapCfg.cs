/*
 * Map generation config: a mine total, a loot count, a loot box level range, a mine share per
 * object ID and named float properties. CreateMines turns the shares into empty saves built by
 * GameUtil.Ins.CreateEmptyBS.
 */
using System.Collections.Generic;
using System;
using Newtonsoft.Json;

[Serializable]
[JsonObject (MemberSerialization.OptIn)]
public class MapCfg : ConfigProperty
{
    public int totalMineCount = 10;
    public int lootCount = 3;
    public int minLootLevelBox = 1;
    public int maxLootLevelBox = 3;
    public Dictionary<CydaFen.ObjID, float> dicMinePercent;
    public Dictionary<string, float> mapProperties;

    /// <summary>
    /// Creates empty dictionaries, so CreateMines on a default map returns an empty list.
    /// </summary>
    public MapCfg ()
    {
        dicMinePercent = new Dictionary<CydaFen.ObjID, float> ();
        mapProperties = new Dictionary<string, float> ();
    }

    public MapCfg (
        int mineCount,
        int lootCount,
        int minLootLvBox,
        int maxLootLvBox,
        Dictionary<CydaFen.ObjID, float> minePercent,
        Dictionary<string, float> mapProperties
        )
    {

        this.totalMineCount = mineCount;
        this.lootCount = lootCount;
        this.minLootLevelBox = minLootLvBox;
        this.maxLootLevelBox = maxLootLvBox;
        this.dicMinePercent = minePercent;
        this.mapProperties = mapProperties;
    }

    public List<BaseSave> CreateMines ()
    {
        List<BaseSave> listMine = new List<BaseSave> ();
        foreach (KeyValuePair<CydaFen.ObjID, float> pair in dicMinePercent)
        {
            CydaFen.ObjID objID = pair.Key;
            float percent = pair.Value;
            // Truncation drops fractions. With totalMineCount 10, a share of 0.25 gives 2 mines,
            // so shares summing to 1 can still total fewer than 10.
            int amount = (int)(percent * this.totalMineCount);
            for (int a = 0; a < amount; a++)
            {
                BaseSave bs = GameUtil.Ins.CreateEmptyBS (objID);
                listMine.Add (bs);
            }
        }
        return listMine;
    }
}
