/*
 * Character base stats as a config property: caps for HP, hunger, thirst and energy, plus base
 * damage, attack speed, armor and move speed. The parameterless constructor leaves every field
 * zero.
 */
using Newtonsoft.Json;
using System;

[Serializable]
public class CharacterCfg : ConfigProperty {
    public int maxHP;
    public int maxHunger;
    public int maxThirst;
    public int maxEnergy;
    public float baseDmg;
    public float baseAtkSpeed;
    public float baseArmor;
    public float baseMoveSpeed;
    public CharacterCfg () { }
    /// <summary>
    /// Requires the first three caps and defaults damage to 6, attack speed to 1, armor to 0, move
    /// speed to 1 and energy to 100. maxEnergy comes last, after the four floats.
    /// </summary>
    public CharacterCfg (
        int maxHP,
        int maxHunger,
        int maxThirst,
        float baseDmg = 6f,
        float baseAtkSpeed = 1f,
        float baseArmor = 0f,
        float baseMoveSpeed = 1f,
        int maxEnergy = 100
        ) {
        this.maxHP = maxHP;
        this.maxHunger = maxHunger;
        this.maxThirst = maxThirst;
        this.baseDmg = baseDmg;
        this.baseAtkSpeed = baseAtkSpeed;
        this.baseArmor = baseArmor;
        this.baseMoveSpeed = baseMoveSpeed;
        this.maxEnergy = maxEnergy;
    }
}
