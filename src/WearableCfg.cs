/*
 * Config property with an integer wearType, 1 unless set otherwise.
 */
using System;

[Serializable]
public class WearableCfg : ConfigProperty
{
    public int wearType = 1;
    public WearableCfg ()
    {
    }
    public WearableCfg (int wearType = 1)
    {
        this.wearType = wearType;
    }
}
