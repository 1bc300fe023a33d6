/*
 * Production config listing recipes, the object IDs accepted as fuel, and an efficiency factor of
 * 1 by default. IsUseFuel is true only for a fuel list that is neither null nor empty.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

[JsonObject (MemberSerialization.OptIn)]
[Serializable]
public class ProductionCfg : ConfigProperty
{
    public List<Recipe> listRecipies;

    [JsonProperty (ItemConverterType = typeof (StringEnumConverter))]
    public List<CydaFen.ObjID> listFuel;

    public float efficency = 1;

    /// <summary>
    /// Starts both lists empty so GetMaxRecipeSlot and IsUseFuel work on a fresh object.
    /// </summary>
    public ProductionCfg ()
    {
        listRecipies = new List<Recipe> ();
        listFuel = new List<CydaFen.ObjID> ();
    }

    public ProductionCfg (List<Recipe> listRecipies, List<CydaFen.ObjID> listFuel, float efficency)
    {
        this.listRecipies = listRecipies;
        this.listFuel = listFuel;
        this.efficency = efficency;
    }

    /// <summary>
    /// Gives the number of input slots that fits every recipe.
    /// </summary>
    public int GetMaxRecipeSlot ()
    {
        // With recipes of 2 and 3 inputs this returns 3; with no recipes it returns 0.
        int maxInput = 0;
        foreach (Recipe r in listRecipies)
        {
            maxInput = Mathf.Max (r.listInput.Count, maxInput);
        }
        return maxInput;
    }

    public bool IsUseFuel ()
    {
        if (listFuel != null && listFuel.Count > 0)
        {
            return true;
        }

        return false;
    }
}
