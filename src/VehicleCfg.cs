/*
 * Vehicle config giving a fuel type and a maximum gasoline amount. The parameterless constructor
 * is marked for Json.NET deserialization.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

[JsonObject (MemberSerialization.OptIn)]
[Serializable]
public class VehicleCfg : ConfigProperty
{

    public CydaFen.FuelType fuelType;
    public int maxGasoline;
    [JsonConstructor]
    public VehicleCfg () { }
    public VehicleCfg (CydaFen.FuelType fuelType, int maxGasoline)
    {
        this.fuelType = fuelType;
        this.maxGasoline = maxGasoline;
    }
}
