/*
 * Weapon config extending DmgCfg's damage, attack rate and range with a hold type, a melee flag,
 * an attack action and a shoot sound name. Field defaults make it melee with a Punch attack and an
 * empty sound name.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

[JsonObject (MemberSerialization.OptIn)]
[Serializable]
public class WeaponCfg : DmgCfg
{
    public CydaFen.WeaponHoldID holdType;

    public bool isMeleeWP = true;

    public CydaFen.ActID atkType = CydaFen.ActID.Punch;
    public string shootSoundName = string.Empty;

    public WeaponCfg ()
    {

    }

    /// <summary>
    /// Passes the first three values to DmgCfg and sets the other four here; isMeleeWP defaults to
    /// true and shootSoundName to empty.
    /// </summary>
    public WeaponCfg (int dmg, float atkRate, float range, CydaFen.ActID atkID, 
        CydaFen.WeaponHoldID holdType, bool isMeleeWP = true, string shootSoundName = "") : base (dmg, atkRate, range)
    {
        this.atkType = atkID;
        this.holdType = holdType;
        this.isMeleeWP = isMeleeWP;
        this.shootSoundName = shootSoundName;
    }
}
