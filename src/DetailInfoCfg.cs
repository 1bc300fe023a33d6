/*
 * Descriptive config for an object: a name, a description key, build materials and a localLimit
 * count that is 2 by default. GetDesc hands desc to Language.Ins.Get for lookup. GetMaterialReq
 * finds a material by object ID.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class DetailInfoCfg : ConfigProperty
{
    public string name;
    public string desc = "Do not defind in config yet";
    public List<ResourcePack> listBuildMaterials;
    public int localLimit = 2;
    public DetailInfoCfg () { }
    public DetailInfoCfg (
        string name,
        string desc,
        List<ResourcePack> buildMaterial = null,
        int localLimit = 2
        ) {
        this.name = name;
        this.desc = desc;
        this.listBuildMaterials = buildMaterial;
        this.localLimit = localLimit;
    }
    public string GetDesc () {
        return Language.Ins.Get (desc);
    }
    /// <summary>
    /// Returns the first pack with the given ID, or null when none matches.
    /// </summary>
    public ResourcePack GetMaterialReq (CydaFen.ObjID objID) {
        foreach (ResourcePack rP in listBuildMaterials) {
            if (rP.objID == objID) {
                return rP;
            }
        }
        return null;
    }

    /// <summary>
    /// Each pack is cloned and cast back to ResourcePack. Callers can therefore change the returned
    /// list and its items without altering the config's own packs.
    /// </summary>
    public List<ResourcePack> GetImListBuildMaterials () {
        List<ResourcePack> list = new List<ResourcePack> ();
        foreach (ResourcePack rsPack in listBuildMaterials) {
            list.Add (rsPack.Clone () as ResourcePack);
        }

        return list;
    }
}
