/*
 * Food config giving how much eating fills hunger, thirst and HP. The three integers are set
 * together by the constructor.
 */
using UnityEngine;
using System;

[Serializable]
public class FoodCfg : ConfigProperty
{
    public int hungerFill;
    public int thirstFill;
    public int hpFill;
    public FoodCfg ()
    {
    }
    public FoodCfg (int hungerFill, int thirstFill, int hpFill)
    {
        this.hungerFill = hungerFill;
        this.thirstFill = thirstFill;
        this.hpFill = hpFill;
    }

}
