/*
 * Holds the player's save data in memory and persists it as JSON in PlayerPrefs, also firing an
 * event that carries the JSON for a cloud save. Begin loads or creates the data and upgrades older
 * versions step by step. It then starts a periodic check that writes only when ScheduleSave has
 * set a dirty flag, and runs the actions queued before loading. The getters and setters reach into
 * latestData by save field and return live objects, whose changes are written on the next save;
 * some setters also fire change events. Quitting and pausing write immediately.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZCFrame;
using Newtonsoft.Json;

public class PlayerSave : MonoBehaviour {
	/// <summary>
	/// When set, all PlayerPrefs are wiped at load, so a fresh save is created.
	/// </summary>
	public bool eraseData = false;
	/// <summary>
	/// Once true, ScheduleSave and SaveDataToDiskAndClound do nothing.
	/// </summary>
	public bool disableSave = false;
	public TextAsset jsonVer1;
	public static PlayerSave Ins;

	/// <summary>
	/// Static so actions can be queued before this component exists; Begin runs them and clears the
	/// list.
	/// </summary>
	static List<System.Action> listActionOnLoaded = new List<System.Action>();
	private bool saveData;
	bool flagDataExistOnServ = false;
	bool flagDataExistOnLocal = false;
	PlayerData latestData;

	/// <summary>
	/// Seconds between dirty-flag checks, and also the delay before the first check.
	/// </summary>
	private float saveIntervalSec = 30;
	/// <summary>
	/// The save format that loaded data is upgraded to. CreatePlayerData and DeserializePlayerData
	/// handle only versions 1 and 2.
	/// </summary>
	private int latestVersionID = 2;

	public void SetGPGDataExist(bool dataGPExist)
    {
		flagDataExistOnServ = dataGPExist;
	}

	public ACValue2 GetRewardGiftBoxCount()
    {
		return latestData.GetField(CydaFen.SaveField.AC_SurGiftBoxRewardedCount) as ACValue2;
	}
	public void SendToInbox(List<ResourcePack> listResPack)
    {
		// Appends to the live inbox list inside latestData, so the next save includes the new
		// items.
		List<InboxItemSave> listIB = Ins.GetListInboxItems();
		foreach (ResourcePack resPack in listResPack)
        {
			listIB.Add(new InboxItemSave(resPack.objID, resPack.amount));
		}
		ScheduleSave();
	}


	public List<string> GetListTurialCompleted()
    {
		return latestData.GetField(CydaFen.SaveField.List_TutorialCompleted) as List<string>;
	}

	public bool IsFirstPayCompleted()
    {
		return (latestData.GetField(CydaFen.SaveField.FirstPayComplete) as ACValue2).Get<bool>();
    }

	public void SetFirstPayComplete(bool complete)
    {
		(latestData.GetField(CydaFen.SaveField.FirstPayComplete) as ACValue2).Set(complete);
	}

	public void ClearDataBeforeQuit()
    {
		// Wipes local prefs and disables saving, so the quit and pause handlers do not write the
		// data back.
		PlayerPrefs.DeleteAll();
		disableSave = true;
	}

	public int GetCurrentZombieWave()
    {
		return (latestData.GetField(CydaFen.SaveField.AC_CurrentZombieWave) as ACValue2).Get<int>();
    }
	public void SetCurrentZombieWave(int val)
    {
		(latestData.GetField(CydaFen.SaveField.AC_CurrentZombieWave) as ACValue2).Set(val);
		ScheduleSave();
	}

	public List<MissionSave> GetListMissions()
    {
		MissionCfg missionCfg = GameUtil.Ins.GetCfg<MissionCfg>(CydaFen.ObjID.MissionCfg);
		List<MissionSave> listResult = new List<MissionSave>();
		foreach (Mission missionCf in missionCfg.listMission)
		{
			listResult.Add(GetPlayerMission(missionCf.missionID));
		}
		return listResult;

	}
	public MissionSave GetPlayerMission(CydaFen.MissionID missionID)
    {
		// Returns the stored entry for the mission, or adds a new one to the saved list and
		// schedules a save, so callers never get null for a mission ID.
		var list = latestData.GetField(CydaFen.SaveField.List_Mission) as List<MissionSave>;
		foreach(MissionSave obj in list)
        {
			if(obj.missionID == missionID)
            {
				return obj;
            }
        }
		MissionSave newMission = new MissionSave(missionID);
		list.Add(newMission);
		ScheduleSave();
		return newMission;
	}

	public Dictionary<string,string> GetPushNotfID()
	{
		return (Dictionary<string,string>)latestData.GetField(CydaFen.SaveField.Dic_PushNotificationID);
	}

	public AchievementSave GetPlayerAchievement(CydaFen.AchievementID achieveID)
    {
		var list = latestData.GetField(CydaFen.SaveField.List_Achievement) as List<AchievementSave>;
		foreach (AchievementSave obj in list)
		{
			if (obj.missionID == achieveID)
			{
				return obj;
			}
		}
		AchievementSave newAchievement = new AchievementSave(achieveID);
		list.Add(newAchievement);
		ScheduleSave();
		return newAchievement;
	}

	public MapSave GetMapSave(CydaFen.ObjID mapID)
	{
		var listMapSave = GetListMapSave();
		foreach(MapSave mapSave in listMapSave)
        {
			if (mapSave.objID == mapID)
				return mapSave;
		}
		// Unlike missions and achievements, an unknown map returns null instead of being created.
		return null;		
	}
	public List<MapSave> GetListMapSave()
	{
		return latestData.GetField(CydaFen.SaveField.List_MapSave) as List<MapSave>;
	}
	public ACValue2 GetPlayerCoin()
    {
		return latestData.GetField(CydaFen.SaveField.Coin) as ACValue2;
	}

	public string GetJsonString()
    {
		return JsonConvert.SerializeObject(latestData, GlobalController.jsonSettings);
    }

	public bool IsSufficentCoin(int amount)
    {
		var playerCoin = GetPlayerCoin();
		return playerCoin.Get<int>() >= amount;
	}

	public void ForceLoadData(PlayerData newData)
    {
		latestData = newData;
		ScheduleSave();
	}

	public void MinusCoin(int amount)
    {
		var playerCoin = GetPlayerCoin();
		var curCoin = playerCoin.Get<int>();
		// With too few coins nothing changes and no event fires. For example, 50 coins minus 30
		// leaves 20 and fires the change event with 20, while 50 minus 80 returns early.
		if (curCoin < amount)
			return;
		curCoin -= amount;
		playerCoin.Set(curCoin);
		Evt.Ins.Fire(CydaFen.GameEvent.OnPlayerCoinChange.ToString(), curCoin);
	}

	public void AddCoin(int amount)
    {
		var playerCoin = GetPlayerCoin();
		var curCoin = playerCoin.Get<int>();
		curCoin += amount;
		playerCoin.Set(curCoin);
		Evt.Ins.Fire(CydaFen.GameEvent.OnPlayerCoinChange.ToString(), curCoin);
	}

	public PlayerData UpgradePlayerData(string json)
	{
		// Converts a JSON string to the latest format without replacing latestData.
		int previousVersion = GetVersion(json);
		PlayerData plaData = LoadPlayerData(json, previousVersion);
		if (previousVersion < latestVersionID)
		{
			plaData = UpgradePlayerData(previousVersion, latestVersionID, plaData);
		}
		return plaData;
	}

	public int GetCurrentEnergy()
    {
		ACValue2 energyValue = latestData.GetField(CydaFen.SaveField.PlayerEnergy) as ACValue2;
		return energyValue.Get<int>();
    }

	public void SetCurrentEnergy(int curEnegery)
    {
		ACValue2 energyValue = latestData.GetField(CydaFen.SaveField.PlayerEnergy) as ACValue2;
		energyValue.Set(curEnegery);
		Evt.Ins.Fire(CydaFen.GameEvent.OnEngeryChange.ToString(), curEnegery);
	}

	public int GetSkillPoint()
    {
		return (latestData.GetField(CydaFen.SaveField.SkillPoint) as ACValue2).Get<int>();
    }

	public void SetSkillPoint(int sp)
    {
		(latestData.GetField(CydaFen.SaveField.SkillPoint) as ACValue2).Set(sp);
		Evt.Ins.Fire(CydaFen.GameEvent.OnUpdateSkillPoint.ToString(), sp);
	}

	public List<CydaFen.ObjID> GetListBluePrints()
    {
		return latestData.GetField(CydaFen.SaveField.List_BluePrint) as List<CydaFen.ObjID>;
	}

	public void AddBluePrint(CydaFen.ObjID bpLearn)
    {
		List<CydaFen.ObjID> listBp = GetListBluePrints();
		// Adding a blueprint that is already known does nothing. The change event carries the live
		// list itself.
		if (listBp.Contains(bpLearn))
			return;
		listBp.Add(bpLearn);
		ScheduleSave();
		Evt.Ins.Fire(CydaFen.GameEvent.OnUpdateListBluePrint.ToString(), listBp);
	}

	public void RemoveBluePrint(CydaFen.ObjID bpRemove)
	{
		List<CydaFen.ObjID> listBp = GetListBluePrints();
		if (!listBp.Contains(bpRemove))
			return;
		listBp.Remove(bpRemove);
		ScheduleSave();
		Evt.Ins.Fire(CydaFen.GameEvent.OnUpdateListBluePrint.ToString(), listBp);
	}

	public CydaFen.LanguageID GetLanguageID()
    {
		return (CydaFen.LanguageID)latestData.GetField(CydaFen.SaveField.LanguageID);
	}

	public void SetLanguageID(CydaFen.LanguageID lanID)
    {
		// Setters like this change only memory. The value reaches disk with the next save that
		// something else triggers, such as a scheduled save, a pause or a quit.
		latestData.SetField(CydaFen.SaveField.LanguageID, lanID);
	}

	public bool GetIsGraphicHigh()
	{
		// A direct cast throws if the stored object is not a bool, whereas the getters using 'as'
		// yield null instead.
		return (bool)latestData.GetField(CydaFen.SaveField.Bool_IsGraphicHigh);
	}

	public void SetIsGraphicHigh(bool isHigh)
	{
		latestData.SetField(CydaFen.SaveField.Bool_IsGraphicHigh, isHigh);
	}


	public bool GetIsMuteSound()
	{
		return (bool)latestData.GetField(CydaFen.SaveField.Bool_IsMuteSound);
	}

	public ACValue2 GetSPSpent()
	{
		return latestData.GetField(CydaFen.SaveField.AC_SkillPointSpent) as ACValue2;
	}

	public void SetMuteSound(bool isMute)
	{
		latestData.SetField(CydaFen.SaveField.Bool_IsMuteSound, isMute);
	}

	public bool GetIsMuteMusic()
	{
		return (bool)latestData.GetField(CydaFen.SaveField.Bool_IsMuteMusic);
	}

	public void SetMuteMusic(bool isMute)
	{
		latestData.SetField(CydaFen.SaveField.Bool_IsMuteMusic, isMute);
	}

	public float GetLookSensitive()
	{
		return (float)latestData.GetField(CydaFen.SaveField.Float_LookSensitive);
	}

	public void SetLookSensitive(float val)
	{
		latestData.SetField(CydaFen.SaveField.Float_LookSensitive, val);
	}

	public int GetOfflineZombieAtkCount()
	{
		return (int)latestData.GetField(CydaFen.SaveField.Int_OfflineZombieAtkCount);
	}

	public void SetOfflineZombieAtkCount(int value)
	{
		latestData.SetField(CydaFen.SaveField.Int_OfflineZombieAtkCount, value);
		ScheduleSave();
	}

	public long GetZombieHordArriveTime()
	{
		return (long)latestData.GetField(CydaFen.SaveField.Long_ZombieHordArriveTime);
	}

	public void SetZombieHordArriveTime(long value)
	{
		latestData.SetField(CydaFen.SaveField.Long_ZombieHordArriveTime, value);
	}

	public SurvialStatSave GetMainPlayerSurvialStat()
    {
		return latestData.GetField(CydaFen.SaveField.SurvialStat) as SurvialStatSave;
	}

	public TimeMarker GetTimeMaker()
    {
		return latestData.GetField(CydaFen.SaveField.TimeMarker) as TimeMarker;
    }

	public List<InboxItemSave> GetListInboxItems()
    {
		return latestData.GetField(CydaFen.SaveField.List_InboxItems) as List<InboxItemSave>;
    }

	public PlayerJourney GetPlayerJourney()
    {
		return latestData.GetField(CydaFen.SaveField.PlayerJourney) as PlayerJourney;
	}

	public InventorySave GetInventory()
	{
		return latestData.GetField(CydaFen.SaveField.Inventory) as InventorySave;
	}

	void Awake()
	{
		Ins = GetComponent<PlayerSave>();
	}

	public void Begin()
	{
		LoadLastestData();
		//Start check save
		InvokeRepeating("CheckForSave", saveIntervalSec, saveIntervalSec);
		// Queued actions run once, in the order they were added, after the data exists; then the
		// queue is emptied.
		foreach(Action act in listActionOnLoaded)
        {
			act();
        }
		listActionOnLoaded.Clear();
	}

	public static void AddActionOnLoad(System.Action act)
    {
		listActionOnLoaded.Add(act);
    }

	void LoadLastestData()
    {
		if (eraseData)
		{
			//Erase all data 
			PlayerPrefs.DeleteAll();
		}
		bool dataExist = false;
		//Check player data existed in local data ?
		string playerJsonSaved = PlayerPrefs.GetString(CydaFen.SaveKey.String_PlayerDataJson.ToString(), string.Empty);
		if(playerJsonSaved != string.Empty)
        {
			dataExist = true;
			flagDataExistOnLocal = true;
		}
		if(dataExist)
        {
			int previousVersion = GetVersion(playerJsonSaved);

			latestData = LoadPlayerData(playerJsonSaved, previousVersion);
			if (previousVersion < latestVersionID)
			{
				latestData = UpgradePlayerData(previousVersion, latestVersionID, latestData);
			}
		}
		else
        {
			//Create new data 
			latestData = CreatePlayerData(latestVersionID);
			latestData.SetDefaultNewData();
		}

		// The freshly loaded, upgraded or created data is written straight away.
		SaveDataToDiskAndClound();
	}

	public bool IsFirstTimePlayOnSession()
    {
		// True only when no local data was found at load and SetGPGDataExist(true) was never
		// called.
		if (!flagDataExistOnServ && !flagDataExistOnLocal)
			return true;
		return false;
    }
	PlayerData UpgradePlayerData(int fromVersion, int toVersion, PlayerData fromPlayerData)
	{
		PlayerData plaData = fromPlayerData;
		// Each step creates the next version's class, copies the previous data into it by matching
		// JSON names, then lets that class's Upgrade adjust it. Going from 1 to 2 runs once, with
		// i = 2. SetDefaultNewData runs once more after the last step.
		for (int i = fromVersion + 1; i <= toVersion; i++)
		{
			//First we create plaData first
			var pla = CreatePlayerData(i);
			var beforUpgradeJson = JsonConvert.SerializeObject(plaData, GlobalController.jsonSettings);

			//Datasave from previous data (same in tag only)
			JsonConvert.PopulateObject(beforUpgradeJson, pla, GlobalController.jsonSettings);
			plaData = pla.Upgrade(plaData);		
		}
		plaData.SetDefaultNewData();
		return plaData;
	}

	PlayerData LoadPlayerData(string jsonStr, int version)
	{
		return DeserializePlayerData(jsonStr, version);
	}

	PlayerData CreatePlayerData(int version)
	{
		// Any version other than 1 or 2 yields null.
		PlayerData plaData = null;
		if (version == 1)
		{
			plaData = new PlayerDataVersion1();
		}
		else if (version == 2)
		{
			plaData = new PlayerDataVersion2();
		}

		return plaData;
	}

	PlayerData DeserializePlayerData(string jsonStr, int version)
	{
		PlayerData plaData = null;
		if (version == 1)
		{
			plaData = JsonConvert.DeserializeObject<PlayerDataVersion1>(jsonStr, GlobalController.jsonSettings);
		}
		else if (version == 2)
		{
			plaData = JsonConvert.DeserializeObject<PlayerDataVersion2>(jsonStr, GlobalController.jsonSettings);
		}

		// SetDefaultNewData runs on every object that was built, including data loaded from JSON.
		if (plaData != null)
		{
			plaData.SetDefaultNewData();
		}
		return plaData;
	}

	public void SaveDataToDiskAndClound()
    {
		if (latestData == null)
			return;
		if (disableSave)
			return;
		string savedString = JsonConvert.SerializeObject(latestData, GlobalController.jsonSettings);
		Debug.Log("data save : " + savedString);
		// The same JSON is stored locally and sent with RequestSaveDataToClound to its listeners.
		PlayerPrefs.SetString(CydaFen.SaveKey.String_PlayerDataJson.ToString(), savedString);
		Evt.Ins.Fire(CydaFen.GameEvent.RequestSaveDataToClound.ToString(), savedString);
	}

	public ACValue2 GetVideoViewed()
    {
		return latestData.GetField(CydaFen.SaveField.AC_VideoWatched) as ACValue2;
    }

	public ACValue2 GetVideoViewedDay()
	{
		return latestData.GetField(CydaFen.SaveField.AC_VideoViewedDay) as ACValue2;
	}

	public void ScheduleSave()
    {
		if (disableSave)
			return;
		// Only marks the data dirty; CheckForSave writes it within saveIntervalSec.
		saveData = true;
    }

	void CheckForSave()
	{
		if (saveData)
		{
			saveData = false;
			SaveDataToDiskAndClound();
        }
    }

	int GetVersion(string jsonStr)
	{
		MinimalDataSave minData = new MinimalDataSave();
		// Fills only the version field; the rest of the JSON is not read here.
		JsonConvert.PopulateObject(jsonStr, minData);
		return minData.version;
	}

	void OnApplicationQuit()
    {
		SaveDataToDiskAndClound();
    }

	#region LogIn On Start
	public bool HaveBeenConnected()
	{
		return PlayerPrefs.GetInt(CydaFen.SaveKey.Connected.ToString(), 0) == 1;
	}

	public void SetHaveBeenConnected(bool connected)
	{
		PlayerPrefs.SetInt(CydaFen.SaveKey.Connected.ToString(), connected ? 1 : 0);
	}

	public void SetFirstTimeConnectGPG(bool firstTime)
	{
		// Stored inverted: true writes 0 and false writes 1. The getter treats 0, including the
		// unset default, as the first time.
		PlayerPrefs.SetInt(CydaFen.SaveKey.FirstTimeConnectGPG.ToString(), firstTime ? 0 : 1);
	}

	public bool FirstTimeConnectGPG()
	{
		return PlayerPrefs.GetInt(CydaFen.SaveKey.FirstTimeConnectGPG.ToString(), 0) == 0;
	}

	public void SetApplyGPGDataFirstTime(bool applyFirstTime)
	{
		// Uses the same inverted encoding under the DeleteGPGData key: unset or 0 means applying
		// for the first time.
		PlayerPrefs.SetInt(CydaFen.SaveKey.DeleteGPGData.ToString(), applyFirstTime ? 0 : 1);
	}

	public bool IsApplyGPGDataFirstTime()
	{
		return PlayerPrefs.GetInt(CydaFen.SaveKey.DeleteGPGData.ToString(), 0) == 0;
	}

	#endregion
	void OnApplicationPause(bool pause)
    {
		// Saves on both pausing and resuming, since the pause flag is not checked.
		SaveDataToDiskAndClound();
    }
}
