/*
 * Answers achievement and mission questions for the UI by combining the player's saved progress
 * from PlayerSave with tier data from the achievement and mission configs. Achievement tiers are
 * listBonusGold entries, where x is the count required and y is the gold reward. They are indexed
 * by receiveCount, the number of rewards already received. Missions instead compare a saved count
 * against a single target. Ins is only set in Awake, so callers must not use it before then.
 */
using UnityEngine;

public class AchievementCrl: MonoBehaviour
{
    public static AchievementCrl Ins;

    private void Awake()
    {
        Ins = GetComponent<AchievementCrl>();
    }

    /// <summary>
    /// Passes an arbitrary count to the achievement model's tier lookup and does not read the
    /// player save, unlike the methods below.
    /// </summary>
    public int GetCurrentAchiIdx(CydaFen.AchievementID achiID, int curCount)
    {
        var achiCfg = Config.Get<AchievementCfg>(CydaFen.ObjID.AchievementCfg);
        var archiMdl = achiCfg.GetAchievement(achiID);
        
        //Aim at the current achievementLevel
        return archiMdl.GetAchiedIdx(curCount);
    }

    public int GetCurAchiRewardCoin(CydaFen.AchievementID achieveID)
    {
        var achievement = PlayerSave.Ins.GetPlayerAchievement(achieveID);
        int receivedIdx = achievement.receiveCount.Get<int>();
        
        var cfg = GameUtil.Ins.GetCfg<AchievementCfg>(CydaFen.ObjID.AchievementCfg);
        var achieveMdl = cfg.GetAchievement(achieveID);

        // receiveCount is also the index of the next unclaimed tier. Once it reaches the list
        // length, every reward has been taken and -1 is returned instead of a coin amount.
        if (receivedIdx < achieveMdl.listBonusGold.Count)
        {
            return achieveMdl.listBonusGold[receivedIdx].y;
        }

        return -1;
    }

    public bool IsClaimable(CydaFen.MissionID missionID)
    {
        var save = PlayerSave.Ins.GetPlayerMission(missionID);
        var cfgobj = Config.Get<MissionCfg>(CydaFen.ObjID.MissionCfg);
        var curMission = cfgobj.GetMission(missionID);

        if(save.count.Get<int>() < curMission.target)
        {
            return false;
        }
        return true;
    }

    public float GetCompleteRatio(CydaFen.AchievementID achieveID)
    {
        var achievement = PlayerSave.Ins.GetPlayerAchievement(achieveID);
        var achiCfg = Config.Get<AchievementCfg>(CydaFen.ObjID.AchievementCfg);
        var archiMdl = achiCfg.GetAchievement(achieveID);
        
        int curIdx = achievement.receiveCount.Get<int>();
        // Clamping keeps the index on the last tier after all rewards are received, so the bar
        // keeps using that tier's requirement.
        curIdx = Mathf.Clamp(curIdx, 0, archiMdl.listBonusGold.Count - 1);
        
        int requirement = archiMdl.listBonusGold[curIdx].x;
        // Mathf.Min caps the ratio at 1. For example, count 30 against requirement 50 gives 0.6,
        // and count 80 gives 1.
        return Mathf.Min(achievement.count.Get<int>()/(float)requirement,1);
    }

    public Vector2Int GetAchievementProgress(CydaFen.AchievementID achieveID)
    {
        var achievement = PlayerSave.Ins.GetPlayerAchievement(achieveID);
        var achiCfg = Config.Get<AchievementCfg>(CydaFen.ObjID.AchievementCfg);
        var archiMdl = achiCfg.GetAchievement(achieveID);
        
        int curIdx = achievement.receiveCount.Get<int>();
        curIdx = Mathf.Clamp(curIdx, 0, archiMdl.listBonusGold.Count - 1);
        
        int requirement = archiMdl.listBonusGold[curIdx].x;
        // The raw count goes in x and the current tier requirement in y, for example (80, 50),
        // with no capping, unlike GetCompleteRatio.
        return new Vector2Int(achievement.count.Get<int>(), requirement);
    }

    internal float GetCompleteRatio(CydaFen.MissionID missionID)
    {
        var mission = PlayerSave.Ins.GetPlayerMission(missionID);
        var missionCfg = Config.Get<MissionCfg>(CydaFen.ObjID.MissionCfg);
        var missionMdl = missionCfg.GetMission(missionID);
        
        int curCount = mission.count.Get<int>();
        int requirement = missionMdl.target;
        // Capped at 1, so a mission counted past its target reports as exactly complete.
        return Mathf.Min(curCount / (float)requirement, 1);
    }
}
