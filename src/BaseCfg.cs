/*
 * Base for configs keyed by an object ID, which the constructor requires; FenceCfg and MaterialCfg
 * extend it.
 */
using UnityEngine;
using System;
[Serializable]
public class BaseCfg
{
    public CydaFen.ObjID objID;
    public BaseCfg (CydaFen.ObjID id)
    {
        this.objID = id;
    }
}
