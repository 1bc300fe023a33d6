/*
 * HP and damage per attack; the only constructor takes no arguments, so both start at zero.
 */
using System;

[Serializable]
public class ZombieCfg : ConfigProperty
{
    public int hp;
    public float dmgPerAtk;

    public ZombieCfg()
    {
    }
}
