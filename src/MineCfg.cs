/*
 * Mining config: the tool type needed, a main drop list, and an extra drop list granted with a
 * given chance. GetDrops rolls once per call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

[Serializable]
public class MineCfg : ConfigProperty
{
    [JsonProperty (ItemConverterType = typeof (Newtonsoft.Json.Converters.StringEnumConverter))]
    public CydaFen.ToolType mineType;

    List<ResourcePack> dropList;
    List<ResourcePack> addDropList;
    float addDropChance;

    public MineCfg ()
    {

    }
    public MineCfg (
        CydaFen.ToolType mineToolType,
        List<ResourcePack> dropList,
        List<ResourcePack> additionDropList = null,
        float additionChance = 0
        )
    {
        this.mineType = mineToolType;
        this.dropList = dropList;
        this.addDropList = additionDropList;
        this.addDropChance = additionChance;
    }

    public List<ResourcePack> GetDrops ()
    {
        // UnityEngine.Random.Range for floats includes both ends, so the roll lies in [0, 1].
        float randomVal = UnityEngine.Random.Range (0.0f, 1.0f);
        // At or below the chance, the result combines copies of both lists. A chance of 1 always
        // passes, and a chance of 0 passes only on a roll of exactly 0.
        if (randomVal <= this.addDropChance)
        {
            return ResourcePack.CombineRef (GetImMainDropList (), GetImAdditionDropList ());
        }
        // Unlike the other branch, this returns the config's own list rather than a copy, so
        // callers that change it change the config.
        return this.dropList;
    }
    public List<ResourcePack> GetImMainDropList ()
    {
        return Utils.GetImmuatableList (this.dropList);
    }
    public List<ResourcePack> GetImAdditionDropList ()
    {
        return Utils.GetImmuatableList (this.addDropList);
    }
}
