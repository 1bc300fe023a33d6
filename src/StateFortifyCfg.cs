/*
 * Fortify state config giving an armor value and a move speed value; the constructor defaults the
 * speed to 0.
 */
using UnityEngine;
using System;

[Serializable]
public class StateFortifyCfg : ConfigProperty
{

    public int armor;
    public int moveSpeed;

    public StateFortifyCfg ()
    {

    }

    public StateFortifyCfg (int armor, int moveSpeed = 0)
    {
        this.armor = armor;
        this.moveSpeed = moveSpeed;
    }
}
