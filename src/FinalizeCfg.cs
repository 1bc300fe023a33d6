/*
 * Config property naming a finalize object ID. The parameterless constructor is marked for
 * Json.NET to use when deserializing.
 */
using Newtonsoft.Json;
using System;

[JsonObject (MemberSerialization.OptIn)]
[Serializable]
public class FinalizeCfg : ConfigProperty {

    public CydaFen.ObjID finalizeID;

    [JsonConstructor] public FinalizeCfg () { }

    public FinalizeCfg (CydaFen.ObjID finalizeID) {
        this.finalizeID = finalizeID;
    }

}
