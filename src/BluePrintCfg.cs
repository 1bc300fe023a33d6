/*
 * Blueprint config holding a category plus the level and skill point costs to unlock. The two
 * costs are stored as ACValue2 values built with ACValue2.Create and read back as int by the two
 * getters.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

[JsonObject (MemberSerialization.OptIn)]
public class BluePrintCfg : ConfigProperty
{
    [JsonConverter (typeof (StringEnumConverter))]
    public CydaFen.BluePrintCategory category;

    ACValue2 lvRequireToUnlock;
    ACValue2 skillPointToUnlock;

    public BluePrintCfg ()
    {

    }

    /// <summary>
    /// Only this constructor fills the two ACValue2 fields that the getters read.
    /// </summary>
    public BluePrintCfg (CydaFen.BluePrintCategory cGory, int lv, int sp)
    {
        category = cGory;
        lvRequireToUnlock = ACValue2.Create (lv);
        skillPointToUnlock = ACValue2.Create (sp);
    }

    public int GetSPRequired ()
    {
        return skillPointToUnlock.Get<int> ();
    }

    public int GetLvReqToUnlock ()
    {
        return lvRequireToUnlock.Get<int> ();
    }
}
