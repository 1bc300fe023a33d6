/*
 * Holds the achievement list as a config property. GetAchievement finds one by ID with a linear
 * scan that returns the first match, or null when none matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class AchievementCfg : ConfigProperty
{

    public List<Achievement> listAchievements;

    public AchievementCfg ()
    {
    }

    public AchievementCfg (List<Achievement> listAchievements)
    {
        this.listAchievements = listAchievements;
    }

    public Achievement GetAchievement (CydaFen.AchievementID achiID)
    {
        foreach (Achievement aChi in listAchievements)
        {
            if (aChi.achieveID == achiID)
            {
                return aChi;
            }
        }
        return null;
    }
}
