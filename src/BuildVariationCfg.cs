/*
 * Config property listing an object's build variation IDs. IsContinuousBuild returns true whatever
 * the list holds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class BuildVariationCfg : ConfigProperty
{
    public List<CydaFen.BuildVarID> listBuildVarID;

    public BuildVariationCfg ()
    {

    }

    public BuildVariationCfg (List<CydaFen.BuildVarID> listBuildVarID)
    {
        this.listBuildVarID = listBuildVarID;
    }
    internal bool IsContinuousBuild ()
    {
        return true;
    }
}
