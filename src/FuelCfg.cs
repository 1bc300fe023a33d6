/*
 * Fuel config pairing a fuel type with an integer value. StringEnumConverter is attached to the
 * type so it maps to its enum name in JSON.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

[JsonObject (MemberSerialization.OptIn)]
[Serializable]
public class FuelCfg : ConfigProperty
{

    [JsonConverter (typeof (StringEnumConverter))]
    public CydaFen.FuelType fuelType;
    public int value;
    public FuelCfg ()
    {
    }
    public FuelCfg (CydaFen.FuelType fuelType, int value)
    {
        this.fuelType = fuelType;
        this.value = value;
    }
}
