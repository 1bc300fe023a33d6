/*
 * Config property holding an addSlot count, 5 by default or the value passed to the constructor.
 */
using UnityEngine;
using System;

[Serializable]
public class BackpackCfg : ConfigProperty
{
    public int addSlot = 5;
    public BackpackCfg ()
    {
    }

    public BackpackCfg (int addSlot)
    {
        this.addSlot = addSlot;
    }
}
