/*
 * Material config keyed by object ID, with a stackable flag and a burn time that defaults to 0.
 */
using System;

[Serializable]
public class MaterialCfg : BaseCfg
{
    public bool stackable = true;

    public float burnTime;

    public MaterialCfg (CydaFen.ObjID id, bool stackable, float burnTime = 0)
        : base (id)
    {
        this.stackable = stackable;
        this.burnTime = burnTime;
    }
}
