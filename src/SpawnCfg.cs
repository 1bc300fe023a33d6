/*
 * Spawn config made of SpawnInfo groups, each with a total amount, a fixed-or-random flag and a
 * weight per object ID. CreateBS gets the ID list from CreateSpawnID and makes an empty save per
 * ID through GameUtil.Ins.CreateEmptyBS. Saves whose TagCfg carries the Zombie tag get the passive
 * zombie AI type.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;

[Serializable]
[JsonObject (MemberSerialization.OptIn)]
public class SpawnInfo
{
    [JsonProperty]
    public int totalAmount;
    [JsonProperty]
    public bool isFixSpawn;
    [JsonProperty]
    public Dictionary<CydaFen.ObjID, float> dicPercent;

    [JsonConstructor]
    public SpawnInfo ()
    {

    }

    public SpawnInfo (int totalAmount, bool isFixSpawn, Dictionary<CydaFen.ObjID, float> dicPercent)
    {
        this.totalAmount = totalAmount;
        this.isFixSpawn = isFixSpawn;
        this.dicPercent = dicPercent;
    }
}

[Serializable]
[JsonObject (MemberSerialization.OptIn)]
public class SpawnCfg : ConfigProperty
{
    public List<SpawnInfo> listSpawnInfo;

    [JsonConstructor]
    public SpawnCfg () { }
    public SpawnCfg (List<SpawnInfo> listSpawnInfo) {
        this.listSpawnInfo = listSpawnInfo;
    }

    public List<BaseSave> CreateBS () {
        List<BaseSave> listSpawnSave = new List<BaseSave> ();
        List<CydaFen.ObjID> listMonsterObjID = CreateSpawnID ();
        foreach (CydaFen.ObjID objID in listMonsterObjID) {
            BaseSave bs = GameUtil.Ins.CreateEmptyBS (objID);
            TagCfg tag = GameUtil.Ins.GetCfg<TagCfg> (objID);
            // An object without a TagCfg counts as not a zombie and keeps its default AI.
            bool isZombie = tag != null && tag.IsTag (CydaFen.ObjTag.Zombie);
            if (isZombie) {
                SavePropUtil.Ins.SetZombieAIType (bs, CydaFen.ZombieAIType.Passive);
            }
            listSpawnSave.Add (bs);
        }

        return listSpawnSave;
    }

    /// <summary>
    /// Walks the groups in list order and appends their IDs. Fixed groups place counts derived from
    /// their weights; random groups draw IDs at random.
    /// </summary>
    private List<CydaFen.ObjID> CreateSpawnID () {
        List<CydaFen.ObjID> listUseObjID = new List<CydaFen.ObjID> ();
        foreach (SpawnInfo item in listSpawnInfo) {
            if (item.isFixSpawn) {
                foreach (KeyValuePair<CydaFen.ObjID, float> pair in item.dicPercent) {
                    CydaFen.ObjID objID = pair.Key;
                    float percent = pair.Value;
                    // With totalAmount 10 and weights 0.5 and 0.25, this adds 5 and 2 of those
                    // IDs; truncation means a weight of 0.05 gives none.
                    int amount = (int)(percent * item.totalAmount);
                    for (int a = 0; a < amount; a++) {
                        listUseObjID.Add (objID);
                    }
                }
            } else {

                // A random group draws as many IDs as it has entries, not totalAmount. Three
                // entries give three draws, and repeats are possible.
                int spawnCount = item.dicPercent.Count;
                List<float> listPercent = new List<float> ();
                List<CydaFen.ObjID> listObjID = new List<CydaFen.ObjID> ();
                float length = 0;
                List<CydaFen.ObjID> listSpawnId = new List<CydaFen.ObjID> ();
                foreach (KeyValuePair<CydaFen.ObjID, float> pair in item.dicPercent) {
                    // Running sums mark segment ends: weights 0.5, 0.3, 0.2 give 0.5, 0.8, 1.0.
                    // listObjID keeps each ID at the matching index.
                    length += pair.Value;
                    listPercent.Add (length);
                    listObjID.Add (pair.Key);
                }

                for (int a = 0; a < spawnCount; a++) {
                    // The index returned by Utils.RandomIdxInSegment for the cumulative list maps
                    // straight back to listObjID.
                    int idx = Utils.RandomIdxInSegment (listPercent);
                    listSpawnId.Add (listObjID [idx]);
                }

                foreach (CydaFen.ObjID objID in listSpawnId)
                {
                    listUseObjID.Add(objID);
                }
            }
        }

        return listUseObjID;
    }
}
