/*
 * Build limits per object tag. Each Limit pairs a tag with a count, and LimitBuildCfg keeps a list
 * of them. The parameterless constructors are marked for Json.NET deserialization.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

[Serializable]
[JsonObject (MemberSerialization.OptIn)]
public class Limit
{
    [JsonProperty]
    public int limitCount;

    [JsonProperty]
    public CydaFen.ObjTag limitTag;

    [JsonConstructor]
    public Limit ()
    {

    }

    public Limit (int limitCount, CydaFen.ObjTag limitTag)
    {
        this.limitCount = limitCount;
        this.limitTag = limitTag;
    }
}

[Serializable]
[JsonObject (MemberSerialization.OptIn)]
public class LimitBuildCfg : ConfigProperty
{

    ///limit build
    public List<Limit> listLimit = new List<Limit> ();

    [JsonConstructor]
    public LimitBuildCfg ()
    {

    }
    /// <summary>
    /// Params lets callers pass limits inline. They are appended to the list the field initializer
    /// already created.
    /// </summary>
    public LimitBuildCfg (params Limit[] listLimit)
    {
        this.listLimit.AddRange (listLimit);
    }

    public int GetLimitBuildCountFor (CydaFen.ObjTag tag)
    {
        // Finds the first Limit with this tag, and -1 signals that no limit is set for the tag.
        Limit limitData = listLimit.Find (item=>item.limitTag == tag);
        if (limitData == null)
        {
            return -1;
        }

        return limitData.limitCount;
    }
}
