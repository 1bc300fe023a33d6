/*
 * Config property listing an object's slot constraint IDs. StringEnumConverter is set for each
 * item so the IDs map to enum names in JSON.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

[Serializable]
public class SlotConstraintsCfg : ConfigProperty
{
    [JsonProperty (ItemConverterType = typeof (StringEnumConverter))]
    public List<CydaFen.SlotConstraintsID> constraints;

    /// <summary>
    /// Starts with an empty list when built without arguments.
    /// </summary>
    public SlotConstraintsCfg ()
    {
        constraints = new List <CydaFen.SlotConstraintsID> ();
    }

    public SlotConstraintsCfg (params CydaFen.SlotConstraintsID[] constraints)
    {

        // Copies the params array into a new list, so later changes to the array don't reach the
        // config.
        this.constraints = new List <CydaFen.SlotConstraintsID> (constraints);
    }

}
