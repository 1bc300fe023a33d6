/*
 * Config property naming a contained object ID and its amount, both set together by the
 * constructor.
 */
using System;

[Serializable]
public class SubContentCfg : ConfigProperty
{
    public CydaFen.ObjID subObjID;
    public int amount;
    public SubContentCfg ()
    {
    }
    public SubContentCfg (CydaFen.ObjID subObjID, int amount)
    {
        this.subObjID = subObjID;
        this.amount = amount;
    }
}
