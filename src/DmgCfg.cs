/*
 * Damage config with damage per hit, attack rate and range; WeaponCfg extends it with hold and
 * attack details.
 */
using UnityEngine;
using System;

[Serializable]
public class DmgCfg : ConfigProperty
{
    public int dmg;
    public float atkRate;
    public float range;
    public DmgCfg ()
    {
    }
    public DmgCfg (int dmg, float atkRate, float range)
    {
        this.dmg = dmg;
        this.atkRate = atkRate;
        this.range = range;
    }
}
