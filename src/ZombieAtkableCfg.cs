/*
 * Config pairing a rubble object ID with a priority that is 1 by default. The parameterless
 * constructor leaves the rubble ID at the enum's default value.
 */
using UnityEngine;
using System;

[Serializable]
public class ZombieAtkableCfg : ConfigProperty
{

    public CydaFen.ObjID rubbleID;

    public int priority = 1;

    public ZombieAtkableCfg () { }
    public ZombieAtkableCfg (CydaFen.ObjID rubbleID, int priority)
    {
        this.rubbleID = rubbleID;
        this.priority = priority;
    }
}
