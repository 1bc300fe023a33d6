/*
 * Tool config giving the tool type, a player action ID and a mining damage. The damage's default
 * of 5 is overwritten by the only constructor.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

[Serializable]
public class ToolCfg : ConfigProperty
{
    public CydaFen.ToolType toolType;
    public CydaFen.ActID playerActID;
    public float mineDmg = 5;
    public ToolCfg (CydaFen.ToolType toolType, float mineDmg, CydaFen.ActID playerActID)
    {
        this.toolType = toolType;
        this.mineDmg = mineDmg;
        this.playerActID = playerActID;
    }
}
