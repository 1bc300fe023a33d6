/*
 * Holds the mission list as a config property. GetMission scans it and returns the first mission
 * with the given ID, or null when none matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class MissionCfg : ConfigProperty
{
    public List<Mission> listMission;
    public MissionCfg ()
    {
    }

    public MissionCfg (List<Mission> listMission)
    {
        this.listMission = listMission;
    }

    public Mission GetMission (CydaFen.MissionID missionID)
    {
        foreach (Mission ms in listMission)
        {
            if (ms.missionID == missionID)
            {
                return ms;
            }
        }
        return null;
    }

}
