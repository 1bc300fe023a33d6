/*
 * Updates mission and achievement counters in PlayerSave from game events and reports whether
 * anything is ready to claim. Start subscribes handlers by event name and answers a notification
 * request. Each counting handler maps the event's payload to mission and achievement IDs,
 * increments the matching saves, then calls CheckNotifyToClaim. That method fires OnUpdateNotify
 * with two flags, computed by scanning every configured mission and achievement against the
 * player's saved counts.
 */
using UnityEngine;
using ZCFrame;

public class MissionCrl : MonoBehaviour {

	void Start () {
		Evt.Ins.AutoRegister(CydaFen.GameEvent.OnFinishWatchVideo.ToString(), OnFinishWatchVideo, gameObject);
		Evt.Ins.AutoRegister(CydaFen.GameEvent.OnPlayerHarvest.ToString(), OnPlayerHarvest, gameObject);
		Evt.Ins.AutoRegister(CydaFen.GameEvent.OnClaimedMission.ToString(), OnClaimMission, gameObject);
		Evt.Ins.AutoRegister(CydaFen.GameEvent.OnClaimedAchievement.ToString(), OnClaimedAchievement, gameObject);
		Evt.Ins.AutoRegister(CydaFen.GameEvent.OnPlayerUseSomeThingFromInventory.ToString(), OnPlayerUseSomeThingFromInventory, gameObject);
		Evt.Ins.AutoRegister(CydaFen.GameEvent.OnPlayerBoughtSomeThingFromStore.ToString(), OnPlayerBoughtSomeThingFromStore, gameObject);
		// Answers the notification request with the same two flags as CheckNotifyToClaim,
		// achievement first, then mission.
		Req.Ins.RegisterHandle(CydaFen.GameEvent.AskForNotification.ToString(), AskForAchievementNotify, gameObject);
	}

	void OnPlayerBoughtSomeThingFromStore(object obj)
	{
		MissionSave missionSave = PlayerSave.Ins.GetPlayerMission(CydaFen.MissionID.BuyAnyFromShop);
		// The mission count always rises, while the achievement count rises only while IsFinish
		// still reports it open for the current count.
		missionSave.IncreaseCount(1);
		//Achieve
		AchievementCfg achieveCfg = GameUtil.Ins.GetCfg<AchievementCfg>(CydaFen.ObjID.AchievementCfg);
		Achievement achieve = achieveCfg.GetAchievement(CydaFen.AchievementID.BuyAnyFromShop);
		AchievementSave achieveSave = PlayerSave.Ins.GetPlayerAchievement(CydaFen.AchievementID.BuyAnyFromShop);
		if (!achieve.IsFinish(achieveSave.GetCount()))
        {
			achieveSave.IncreaseCount(1);
		}
		PlayerSave.Ins.ScheduleSave();

		CheckNotifyToClaim();
	}

	void OnPlayerUseSomeThingFromInventory(object obj)
    {
		bool check = false;
		// The payload must be a boxed ObjID. Only WaterBottle and CookedMeat map to missions.
		CydaFen.ObjID objID = (CydaFen.ObjID)obj;
		CydaFen.MissionID missionID = CydaFen.MissionID.None;
		if (objID == CydaFen.ObjID.WaterBottle)
			missionID = CydaFen.MissionID.DrinkingWater;
		if (objID == CydaFen.ObjID.CookedMeat)
			missionID = CydaFen.MissionID.UseCookedMeat;
		if(missionID != CydaFen.MissionID.None)
        {
			MissionSave misSave = PlayerSave.Ins.GetPlayerMission(missionID);
			misSave.IncreaseCount(1);
			check = true;
		}

		//Achieve
		FoodCfg foodInvenCfg = GameUtil.Ins.GetCfg<FoodCfg>(objID);
		// Any item that has a FoodCfg counts toward UseAnyFood, with no IsFinish check here. The
		// notification runs only when a mission or an achievement was counted.
		if(foodInvenCfg != null)
        {
			AchievementSave achieveSave = PlayerSave.Ins.GetPlayerAchievement(CydaFen.AchievementID.UseAnyFood);
			achieveSave.IncreaseCount(1);
			check = true;
		}

		if(check)
			CheckNotifyToClaim();
	}

	void OnClaimedAchievement(object obj)
	{
		CheckNotifyToClaim();
	}

	void OnClaimMission(object obj)
	{
		CheckNotifyToClaim();
    }

	object AskForAchievementNotify(object[] data)
    {
		return new object[] { IsAnyAchievementCompleteAndNotClaim(),IsAnyMissionCompleteAndNotClaim() };
	}

	void OnPlayerHarvest(object obj)
	{
		ResourcePack resPack = obj as ResourcePack;
		// Empty or negative harvests change nothing and send no notification.
		if (resPack.amount <= 0)
			return;

		bool check = false;

		MissionCfg missionCfg = GameUtil.Ins.GetCfg<MissionCfg>(CydaFen.ObjID.MissionCfg);
		CydaFen.MissionID misTarget = CydaFen.MissionID.None;
		if(resPack.objID == CydaFen.ObjID.PineLog)
        {
			misTarget = CydaFen.MissionID.CollectPineLog;
        }
		if (resPack.objID == CydaFen.ObjID.LimeStone)
		{
			misTarget = CydaFen.MissionID.CollectLimeStone;
		}
		if (misTarget != CydaFen.MissionID.None)
		{
			MissionSave misSave = PlayerSave.Ins.GetPlayerMission(misTarget);
			misSave.IncreaseCount(resPack.amount);
			check = true;
		}


		//Achievement
		CydaFen.AchievementID achievementID = CydaFen.AchievementID.None;
		if (resPack.objID == CydaFen.ObjID.PineLog)
		{
			achievementID = CydaFen.AchievementID.CollectPineLogs;
		}
		if (resPack.objID == CydaFen.ObjID.LimeStone)
		{
			achievementID = CydaFen.AchievementID.CollectLimeStone;
		}
		if (achievementID != CydaFen.AchievementID.None)
		{
			AchievementSave achievementSave = PlayerSave.Ins.GetPlayerAchievement(achievementID);
			Achievement achiCfg = GameUtil.Ins.GetCfg<AchievementCfg>(CydaFen.ObjID.AchievementCfg).GetAchievement(achievementID);
			// IsFinish sees only the count before this harvest, so one large harvest adds its full
			// amount and can carry the count past the point IsFinish tests.
			if (!achiCfg.IsFinish(achievementSave.GetCount()))
			{
				achievementSave.IncreaseCount(resPack.amount);
				check = true;
			}
		}

		if (check)
			CheckNotifyToClaim();
	}

	void OnFinishWatchVideo(object obj)
	{
		MissionSave missionSave = PlayerSave.Ins.GetPlayerMission(CydaFen.MissionID.WatchVideo);
		missionSave.IncreaseCount(1);

		AchievementCfg achieveCfg = Config.Get<AchievementCfg>(CydaFen.ObjID.AchievementCfg);
		Achievement achieve = achieveCfg.GetAchievement(CydaFen.AchievementID.WatchVideo);
		AchievementSave achievementSave = PlayerSave.Ins.GetPlayerAchievement(CydaFen.AchievementID.WatchVideo);
		if (!achieve.IsFinish(achievementSave.GetCount()))
		{
			achievementSave.IncreaseCount(1);
		}

		// Saving is only scheduled; PlayerSave writes it on its next periodic check.
		PlayerSave.Ins.ScheduleSave();

		CheckNotifyToClaim();
	}

	void CheckNotifyToClaim()
    {
		bool achievementNotify = IsAnyAchievementCompleteAndNotClaim();
		bool missionNotify = IsAnyMissionCompleteAndNotClaim();
		Evt.Ins.Fire(CydaFen.GameEvent.OnUpdateNotify.ToString(), achievementNotify,missionNotify);
	}

	bool IsAnyMissionCompleteAndNotClaim()
    {
		MissionCfg missionCfg = GameUtil.Ins.GetCfg<MissionCfg>(CydaFen.ObjID.MissionCfg);
		foreach (Mission mission in missionCfg.listMission)
		{
			MissionSave missionSave = PlayerSave.Ins.GetPlayerMission(mission.missionID);
			// A mission is ready once its unclaimed count reaches the target, e.g. target 5 and
			// count 5. The first such mission ends the scan.
			if (!missionSave.IsClaim() && missionSave.GetCount() >= mission.target)
				return true;
		}
		return false;
	}

	bool IsAnyAchievementCompleteAndNotClaim()
    {
		AchievementCfg achieveCfg = GameUtil.Ins.GetCfg<AchievementCfg>(CydaFen.ObjID.AchievementCfg);
		foreach (Achievement achieveCf in achieveCfg.listAchievements)
		{
			AchievementSave achieveSave = PlayerSave.Ins.GetPlayerAchievement(achieveCf.achieveID);
			// Readiness is decided by IsCanClaim from the count and the number of rewards already
			// received.
			if (achieveCf.IsCanClaim(achieveSave.GetCount(), achieveSave.GetReceiveCount()))
				return true;
		}
		return false;
	}
}
