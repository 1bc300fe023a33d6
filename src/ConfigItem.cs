/*
 * Groups the config properties of one object ID in a list and looks them up by exact runtime type.
 * Because the match is exact, asking for DmgCfg does not return a WeaponCfg.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

[Serializable]
public class ConfigItem {

    [JsonConverter(typeof(StringEnumConverter))]
    public CydaFen.ObjID objID;

    public List<ConfigProperty> listProperties;
    public ConfigItem(CydaFen.ObjID objID)
    {
        this.objID =  objID;
        this.listProperties = new List<ConfigProperty>();
    }

    /// <summary>
    /// Returns the first property of exactly that type, or null when none matches.
    /// </summary>
    public ConfigProperty GetConfigProperty (Type configType) {
        foreach (ConfigProperty cfg in listProperties) {
            if (cfg.GetType () == configType) {
                return cfg;
            }
        }

        return null;
    }

    public void RemoveCfgProperty (Type configType) {
        if (listProperties.Count == 0) {
            return;
        }

        // Walks backwards and stops after one removal, so when duplicates exist only the last
        // property of that type is removed.
        for (int a = this.listProperties.Count - 1; a >= 0; a--)
        {
            ConfigProperty cfgProp = this.listProperties[a];
            if (cfgProp.GetType() == configType) {
                this.listProperties.RemoveAt (a);
                break;
            }
        }
    }
}
