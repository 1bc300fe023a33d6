/*
 * Config property holding a maximum HP, set from the constructor's hp argument.
 */
using System;

[Serializable]
public class HPConfig : ConfigProperty
{
    public int maxHP;
    public HPConfig ()
    {
    }

    public HPConfig (int hp)
    {
        maxHP = hp;
    }
}
