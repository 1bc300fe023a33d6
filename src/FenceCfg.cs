/*
 * Fence stats keyed by object ID through BaseCfg: damage, HP and attack rate. The attack rate's
 * default of 1 is overwritten by the only constructor.
 */
using UnityEngine;

public class FenceCfg : BaseCfg {
    //dmg
    public float dmg;
    //hp
    public float hp;
    //atkRate
    public float atkRate = 1f;
    public FenceCfg (CydaFen.ObjID id, float dmg, float hp, float atkRate) : base (id) {
        this.dmg = dmg;
        this.hp = hp;
        this.atkRate = atkRate;
    }

}
