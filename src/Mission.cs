/*
 * One mission: an ID, a description, a target count and the resource packs given as reward. The
 * constructor takes the target before the rewards.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Mission
{
    public CydaFen.MissionID missionID;
    public string desc;
    public List<ResourcePack> listReward;
    public int target; //Target count to finish this mission

    public Mission (CydaFen.MissionID id, string desc, int target, List<ResourcePack> listReward)
    {
        this.missionID = id;
        this.desc = desc;
        this.target = target;
        this.listReward = listReward;
    }
}
