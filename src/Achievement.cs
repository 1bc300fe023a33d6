/*
 * Describes one achievement as tiers of count thresholds, each a Vector2Int whose x is the count
 * needed. Every check takes the player's current count and how many tiers are already claimed.
 * GetAchiedIdx finds the reached tier, and IsCanClaim compares that tier with the claimed count.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Achievement
{
    public CydaFen.AchievementID achieveID;
    public string desc;
    public List<Vector2Int> listBonusGold;

    public Achievement (CydaFen.AchievementID achieveID, string desc, List<Vector2Int> listBonusGold)
    {
        this.achieveID = achieveID;
        this.desc = desc;
        this.listBonusGold = listBonusGold;
    }

    /// <summary>
    /// Scans from the last tier back, so with x rising the highest reached tier wins. For example,
    /// x values 5, 10, 20 and count 12 give 1, and a count below every x gives -1.
    /// </summary>
    public int GetAchiedIdx (int count)
    {
        for (int a = listBonusGold.Count - 1; a >= 0; a--)
        {
            if (count >= listBonusGold [a].x)
            {
                return a;
            }
        }
        return -1;
    }
    public bool IsFinish (int curCount)
    {
        return curCount >= listBonusGold [listBonusGold.Count - 1].x;
    }

    public bool IsCanClaim (int count, int receivedCount)
    {
        int curIdx = GetAchiedIdx (count);
        if (curIdx == -1)
        {
            return false;
        }
        // A claim is open when the reached index is at least the number claimed. For example,
        // index 1 with 1 claimed leaves tier 1 open.
        if (curIdx >= receivedCount)
        {
            return true;
        }

        return false;
    }

    public bool IsClaimedAll (int receivedCount)
    {
        return receivedCount >= listBonusGold.Count;
    }
}
