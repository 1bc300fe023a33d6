/*
 * Sets up the game's long-lived controller: it builds two shared Newtonsoft JSON settings, then on
 * Begin waits for network time before loading config and the player save once each. It then starts
 * a one-second tick, runs queued bootstrap callbacks and, from the bootstrap scene, sends the
 * player to the home or world map scene. In Start it subscribes to many game events and routes
 * player actions (interacting with land objects, building, crafting, learning blueprints, eating,
 * changing scenes) to the inventory, land, view and save singletons. Most of these changes end
 * with PlayerSave.Ins.ScheduleSave. The flags isConfigLoaded, loadRequisiteData and
 * IsBootStrapLoaded gate the one-time startup steps. Energy regeneration and the zombie horde
 * schedule are both computed each second from the cached network time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using CydaFen;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class GlobalController : MonoBehaviour
{
    /// <summary>
    /// Static access point that other code uses to reach this component; it is assigned in Awake.
    /// </summary>
    public static GlobalController Ins;

    /// <summary>
    /// Callbacks queued by AddOnBootStrapLoaded. OnBootStraped runs them in order and clears the
    /// list half a second after each Begin callback, so a callback added after the clear only runs
    /// if Begin is called again.
    /// </summary>
    private List<Action> listBootStrapLoadedCB = new List<Action>();
    private CharacterStat mainCharStat;

    /// <summary>
    /// Both settings write $type names and indented output, skip unknown JSON members, and replace
    /// existing collections instead of appending to them; jsonSettings differs only by the extra
    /// SlotSaveConverter.
    /// </summary>
    public static JsonSerializerSettings baseJsonSettings;
    public static JsonSerializerSettings jsonSettings;

    /// <summary>
    /// Startup guards. isConfigLoaded makes Config.LoadFromDisk run at most once, and
    /// loadRequisiteData does the same for the save load and the tick. IsBootStrapLoaded turns true
    /// at the end of the Begin callback and holds back OnSceneLoad until then.
    /// </summary>
    public bool isConfigLoaded = false;
    public bool loadRequisiteData = false;
    public bool reloadCfg = false;
    public bool IsBootStrapLoaded = false;

    public static string aboutToLoadScene;

    /// <summary>
    /// The routine leave for world map.
    /// when player stand out of Boundary for a period, then automatic leave for the world map.
    /// </summary>
    private Coroutine routineLeaveForWorldMap;

    void Awake()
    {
        // GetComponent returns this same component, so Ins points at the controller whose Awake
        // ran most recently.
        Ins = GetComponent<GlobalController>();

        baseJsonSettings = new JsonSerializerSettings();
        baseJsonSettings.TypeNameHandling = TypeNameHandling.All;
        baseJsonSettings.Formatting = Formatting.Indented;
        baseJsonSettings.Converters.Add(new Vector3Converter());
        baseJsonSettings.Converters.Add(new StringEnumConverter());
        baseJsonSettings.MissingMemberHandling = MissingMemberHandling.Ignore;
        // With Replace, a list that a constructor fills with defaults is overwritten by the JSON
        // list rather than merged into it.
        baseJsonSettings.ObjectCreationHandling = ObjectCreationHandling.Replace;

        jsonSettings = new JsonSerializerSettings();
        jsonSettings.TypeNameHandling = TypeNameHandling.All;
        jsonSettings.Formatting = Formatting.Indented;
        jsonSettings.Converters.Add(new Vector3Converter());
        jsonSettings.Converters.Add(new StringEnumConverter());
		// Only this settings object can handle SlotSave values through the custom converter;
		// baseJsonSettings leaves them to default serialization.
		jsonSettings.Converters.Add(new SlotSaveConverter ());
        jsonSettings.MissingMemberHandling = MissingMemberHandling.Ignore;
        jsonSettings.ObjectCreationHandling = ObjectCreationHandling.Replace;

        // Unsubscribed again in OnDestroy, so a destroyed controller is not called on later scene
        // loads.
        SceneManager.sceneLoaded += OnSceneLoad;

        // Keeps the device screen from dimming while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    /// <summary>
    /// Queue an action to run once bootstrap has finished; see OnBootStraped for when it runs.
    /// </summary>
    public void AddOnBootStrapLoaded(Action act)
    {
        listBootStrapLoadedCB.Add(act);
    }

    /// <summary>
    /// Until bootstrap completes, this handler re-queues itself for the end of each frame with the
    /// same scene and mode. Listeners of OnSceneLoaded therefore never see a load that happened
    /// before the save data was ready.
    /// </summary>
    private void OnSceneLoad(Scene scene,LoadSceneMode arg1)
    {
        if (!IsBootStrapLoaded)
        {
            StartCoroutine (Utils.WaitForEndOfFrame(delegate {
                    OnSceneLoad (scene, arg1);
                }));
            //when there is a ad run, which call unloadscene, then this function will be call again.
            //At this point the mapdata of previous level has been unload.
            //Which cause error to save function.
            return;
        }
        // The scene name is the only payload listeners receive.
        Evt.Ins.Fire(GameEvent.OnSceneLoaded.ToString(), scene.name);
    }

    /// <summary>
    /// All of the work runs inside the network time callback, so nothing is initialised until a
    /// time value arrives. Config comes before the save, and the save load comes before the restart
    /// check and the daily mission refresh, because both of those read PlayerSave.
    /// </summary>
    public void Begin(string sceneName)
    {
        GameUtil.Ins.GetNetworkTime(delegate(DateTime dt) {
            AutoGenManagers<GPGHandler>.Ins.Init();
            AutoGenManagers<PushNotfCrl>.Ins.Init();
            // When Begin starts from the config scene the flag stays false, so a later Begin from
            // any other scene still loads the config from disk.
            if(!this.isConfigLoaded&&sceneName!=Const.SCENENAME_CONFIG)
            {
                isConfigLoaded=true;
                Config.LoadFromDisk();
            }
            if(!this.loadRequisiteData)
            {
                // FindObjectsOfTypeAll also returns inactive objects, which is why a disabled
                // MDebug can be found and switched on; an empty result makes the [0] index throw.
                MDebug mDebug = Resources.FindObjectsOfTypeAll<MDebug>()[0];
                mDebug.gameObject.SetActive(true);
                loadRequisiteData=true;
                // IsParsingJson is raised only while PlayerSave.Ins.Begin runs and is lowered
                // straight after it, with no try/finally around the call.
                SlotSave.IsParsingJson=true;
                PlayerSave.Ins.Begin();
                SlotSave.IsParsingJson=false;
                GlobalEnv.Ins.Cache();
                // First tick after one second, then once every second; the surrounding guard keeps
                // repeated Begin calls from stacking several ticks.
                InvokeRepeating("On1Sec",1,1);
                CheckForPlayerRestart();
                TakeDailyMission();
            }
            // Scheduled on every Begin call, unlike the guarded block above, so each call flushes
            // whatever callbacks are queued at that time.
            Invoke("OnBootStraped",0.5f);

            // Only a start from the bootstrap scene moves on by itself. After the end of the frame
            // and the silent sign-in callback, a first play in the session goes to the player home
            // and any other case goes to the world map.
            if(sceneName==Const.SCENENAME_BOOTSTRAP)
            {
                StartCoroutine(Utils.WaitForEndOfFrame(delegate {
                    AutoGenManagers<GPGHandler>.Ins.SilentConnect(delegate {
                        if(PlayerSave.Ins.IsFirstTimePlayOnSession())
                        {
                            SceneManager.LoadScene(Const.SCENENAME_PLAYERHOME);
                        }
                        else
                        {
                            SceneManager.LoadScene(Const.SCENENAME_WORLDMAP);
                        }
                    });
                }));
            }
            // Set last, after the Invoke is scheduled; OnSceneLoad keeps retrying until this
            // becomes true.
            IsBootStrapLoaded=true;
        });
	}

    /// <summary>
    /// A save that holds a dead main player (HP at or below 0) at startup is revived to full stats.
    /// The inventory is cleared with a null keep list, where OnPlayerRestart may pass slots to
    /// keep.
    /// </summary>
    void CheckForPlayerRestart()
    {
        var survialStat = PlayerSave.Ins.GetMainPlayerSurvialStat();
        if(survialStat.GetHP()<=0)
        {
            FillSurvialStat(survialStat,ObjID.MainPlayer);
            InventoryCrl.Ins.ClearInventory(null);
            PlayerSave.Ins.ScheduleSave();
        }
    }

	/// <summary>
	/// Resets HP, hunger and thirst to the maxima in the character config for charID; energy and
	/// level are not touched.
	/// </summary>
	private void FillSurvialStat(SurvialStatSave stateToFill,ObjID charID)
	{
		CharacterCfg characterCfg = GameUtil.Ins.GetCfg<CharacterCfg> (charID);
		stateToFill.SetHP (characterCfg.maxHP);
		stateToFill.SetHunger (characterCfg.maxHunger);
		stateToFill.SetThirst (characterCfg.maxThirst);
	}

    /// <summary>
    /// Refreshes every mission whose take day differs from today's day of year, worked out from the
    /// cached network time. Example: a mission taken on day 40, checked on day 41, gets Retake(41).
    /// Only the day number is compared, so day 40 of any year counts as the same day.
    /// </summary>
    void TakeDailyMission()
    {
        List<MissionSave> listMission = PlayerSave.Ins.GetListMissions();
        long time = GameUtil.Ins.GetCachedNetTime();
        int currentDayOfYear = Utils.GetCurrentDayOfYear(time);
        foreach (var item in listMission)
        {
            if (item.GetTakeDay() != currentDayOfYear)
            {
                item.Retake(currentDayOfYear);
            }
        }
    }

    /// <summary>
    /// Runs every queued callback in the order it was added, then empties the queue so none of them
    /// runs twice.
    /// </summary>
    void OnBootStraped()
    {
        foreach(var item in listBootStrapLoadedCB)
        {
            item();
        }
        listBootStrapLoadedCB.Clear();
    }

	/// <summary>
	/// The six EventManager registrations are the ones OnDestroy removes explicitly. The Evt
	/// registrations are given this gameObject and are not removed here.
	/// </summary>
	void Start () {
		EventManager.registerIfNotRegister(GameEvent.Input_CloseBluePrintView.ToString(), new Action<object>(OnCloseBluePrintView));
		EventManager.registerIfNotRegister (GameEvent.Input_AddResource.ToString(),new Action<object>(OnAddResource));
		EventManager.registerIfNotRegister(GameEvent.Input_TouchConfig.ToString(),new Action<object>(OnTouchConfig));
		EventManager.registerIfNotRegister(GameEvent.Input_FinishConfig.ToString(),new Action<object>(OnFinishConfig));
		EventManager.registerIfNotRegister(GameEvent.Input_EnterMap.ToString(),new Action<object>(OnEnterMap));
		EventManager.registerIfNotRegister(GameEvent.Input_EnterWorldMap.ToString(),new Action<object>(OnEnterWorldMap));
        Evt.Ins.AutoRegister(GameEvent.Input_OpenBluePrint.ToString(),new Action<object>(this.OnOpenBluePrint),gameObject);
        Evt.Ins.AutoRegister(GameEvent.Input_ModifyHome.ToString(),new Action<object>(this.OnPressModify),gameObject);
        Evt.Ins.AutoRegister(GameEvent.Input_OpenInventory.ToString(),new Action<object>(this.OnOpenInventory),gameObject);
        Evt.Ins.AutoRegister(GameEvent.Input_CloseBuilMode.ToString(),new Action<object>(this.OnCloseBuilMenu),gameObject);
        Evt.Ins.AutoRegister(GameEvent.Input_CloseBasicView.ToString(),new Action<object>(this.OnCloseBaseView),gameObject);
		Evt.Ins.AutoRegister (GameEvent.OnCharacterLevelChange.ToString(), new Action<object>(this.OnCharacterLevelChange),gameObject);
		Evt.Ins.AutoRegister (GameEvent.OnFinalizeComplete.ToString(), new Action<object>(OnFinalizeComplete), gameObject);
		Evt.Ins.AutoRegister (GameEvent.Input_Interact.ToString (), new Action<object>(OnPlayerInteract), gameObject);
		Evt.Ins.AutoRegister (GameEvent.OnPlayerMoveToMap.ToString (), new Action<object>(OnPlayerMoveToMap), gameObject);
		// The optional payload is cast straight to StoreTab to pick a tab; a null payload just
		// opens the store on its current tab.
		Evt.Ins.AutoRegister (GameEvent.Input_OpenShop.ToString (), new Action<object>(delegate(object data) {
			Crl<StoreView>.Ins.gameObject.SetActive(true);
            if(data!=null)
            {
                StoreTab tab=(StoreTab)data;
                Crl<StoreView>.Ins.ShowTab(tab);
            }
		}), gameObject);
		Evt.Ins.AutoRegister (GameEvent.Input_Achievement.ToString(), new Action<object>(delegate (object data) {
			AchievementView.Ins.gameObject.SetActive(true);
		}),gameObject);
		Evt.Ins.AutoRegister (GameEvent.OnPlayerAtHome.ToString(), new Action<object>(OnPlayerAtHome), gameObject);
		Evt.Ins.AutoRegister (GameEvent.OnTriggerEnter.ToString(), new Action<object>(OnTriggerEnter_), gameObject);
		Evt.Ins.AutoRegister (GameEvent.OnTriggerExit.ToString(), new Action<object>(OnTriggerExit_), gameObject);
        Evt.Ins.AutoRegister(GameEvent.Input_AddSP.ToString(), new Action<object>(OnAddSP), gameObject);
	}

    /// <summary>
    /// Removes the stored map saves for both ends of a journey, so only the player home keeps its
    /// map data between trips.
    /// </summary>
    void OnPlayerMoveToMap(object obj)
    {
        var pj = PlayerSave.Ins.GetPlayerJourney();
        if (pj.departureMapID != ObjID.PlayerHome)
        {
            CheckForDeleteMapData(pj.departureMapID);
        }
        if (pj.arriveMapID != ObjID.PlayerHome)
        {
            CheckForDeleteMapData(pj.arriveMapID);
        }
    }

    /// <summary>
    /// Grants exactly one skill point per event and persists it.
    /// </summary>
    void OnAddSP(object obj)
    {
        int sp = PlayerSave.Ins.GetSkillPoint();
        sp++;
        PlayerSave.Ins.SetSkillPoint(sp);
        PlayerSave.Ins.ScheduleSave();
    }

    /// <summary>
    /// Waits the given number of seconds, then runs the same leave flow that the world map button
    /// uses.
    /// </summary>
    IEnumerator RoutineLeaveForWorldMap(float inverval)
    {
        yield return new WaitForSeconds(inverval);
        OnLeaveForWorldMap();
    }

    /// <summary>
    /// Only the trigger named "Boundary" touching the main character counts. Any running countdown
    /// is stopped and a new one started, so touching the boundary again restarts the full
    /// Config.leaveForWorldMapSec wait instead of adding a second timer.
    /// </summary>
    void OnTriggerEnter_(object obj)
    {
        Transform localTF, targetTF;
        Parser.GetTriggerEnter(obj, out localTF, out targetTF);
        if (localTF.gameObject.name == "Boundary" && targetTF == LandCrl.Ins.mainCharTF)
        {
            if (routineLeaveForWorldMap != null)
            {
                StopCoroutine(routineLeaveForWorldMap);
            }
            routineLeaveForWorldMap = StartCoroutine(RoutineLeaveForWorldMap(Config.leaveForWorldMapSec));
            Evt.Ins.Fire(GameEvent.OnPlayerWillLeaveForWorldMap.ToString(), null);
        }
    }

    /// <summary>
    /// Leaving the boundary trigger cancels the pending automatic departure and tells listeners the
    /// player is staying on this map.
    /// </summary>
    void OnTriggerExit_(object obj)
    {
        Transform localTF, targetTF;
        Parser.GetTriggerEnter(obj, out localTF, out targetTF);
        if (localTF.gameObject.name == "Boundary" && targetTF == LandCrl.Ins.mainCharTF)
        {
            StopCoroutine(routineLeaveForWorldMap);
            Evt.Ins.Fire(GameEvent.OnPlayerStayAtMap.ToString(), null);
        }
    }

	/// <summary>
	/// Adds Config.skillPointAddPerLevel once per event, whatever level the payload carries.
	/// Example: with 2 per level and 5 SP, the player ends with 7. The payload must be a boxed int
	/// or the cast throws.
	/// </summary>
	void OnCharacterLevelChange(object obj)
	{
		int level = (int)obj;
        int currentSP = PlayerSave.Ins.GetSkillPoint();
        currentSP += Config.skillPointAddPerLevel.Get<int>();
        PlayerSave.Ins.SetSkillPoint(currentSP);
        PlayerSave.Ins.ScheduleSave();
	}

    /// <summary>
    /// First the offline attacks counted by CheckForZombieArrivalTime are replayed as a single
    /// event carrying their count, and the count is reset to 0. Then an online attack starts if the
    /// current time lies within half the attack duration on either side of the scheduled arrival.
    /// </summary>
    void OnPlayerAtHome(object obj)
    {
        int waitingAtkCount = PlayerSave.Ins.GetOfflineZombieAtkCount();
        if (waitingAtkCount > 0)
        {
            Evt.Ins.Fire(GameEvent.OnZombieOfflineAtk.ToString(), waitingAtkCount);
            PlayerSave.Ins.SetOfflineZombieAtkCount(0);
        }
        long time = GameUtil.Ins.GetCachedNetTime();
        long arriveTime = PlayerSave.Ins.GetZombieHordArriveTime();
        // Example: arrival at 1000 with a duration of 600 gives a window of 300. Time 1250 gives a
        // diff of 250, so the attack fires and the next arrival is set to 1250 plus
        // zombieHordAtkInterval.
        int diff = Mathf.Abs((int)(time - arriveTime));
        float failAtkTime = Config.zombieHordAtkDuration*0.5f;
        if (diff <= failAtkTime)
        {
            Evt.Ins.Fire(GameEvent.OnZombieOnlineAtk.ToString(), null);
            arriveTime = time + Config.zombieHordAtkInterval;
            PlayerSave.Ins.SetZombieHordArriveTime(arriveTime);
            PlayerSave.Ins.ScheduleSave();
        }
    }

    /// <summary>
    /// The payload is [ObjID, BaseSave]. The finalized object replaces the old one: a new save and
    /// GameObject are created, registered in the current map save, and placed at the old object's
    /// position and rotation. Its cells are then marked occupied, and only after that are the old
    /// save and GameObject removed.
    /// </summary>
    void OnFinalizeComplete(object obj)
    {
        OnCloseBaseView(null);
        object[] param=(object[])obj;
        ObjID finalizeObjID=(ObjID)param[0];
        BaseSave beforeFinalizeBaseSave=param[1] as BaseSave;
        var beforeFinalizeGO = LandView.Ins.GetGOOnLand(beforeFinalizeBaseSave);
        BaseSave afterFinalizeBaseSave = GameUtil.Ins.CreateEmptyBS(finalizeObjID);
        var afterFinalizeGO = LandView.Ins.CreateGO(afterFinalizeBaseSave);
        LandCrl.Ins.GetCurrentMapSave().AddSave(afterFinalizeBaseSave);
        // Position and rotation have to be copied here, while the old GameObject still exists; it
        // is destroyed at the end of this method.
        afterFinalizeGO.transform.position=beforeFinalizeGO.transform.position;
        afterFinalizeGO.transform.rotation=beforeFinalizeGO.transform.rotation;
        LandView.Ins.NotifyLandObjCrl(afterFinalizeGO,afterFinalizeBaseSave,true);
        LandCrl.Ins.AddOccupiedCells(LandCrl.Ins.GetCells(afterFinalizeBaseSave));
        LandCrl.Ins.Delete(beforeFinalizeBaseSave);
        LandView.Ins.RemoveGOFromList(beforeFinalizeGO);
        Destroy(beforeFinalizeGO);

    }

    /// <summary>
    /// New delegate instances still match the registered ones, because C# delegate equality
    /// compares target and method.
    /// </summary>
    void OnDestroy()
    {
        EventManager.removeListener(GameEvent.Input_CloseBluePrintView.ToString(), new Action<object>(OnCloseBluePrintView));
        EventManager.removeListener(GameEvent.Input_AddResource.ToString(),new Action<object>(OnAddResource));
        EventManager.removeListener(GameEvent.Input_TouchConfig.ToString(),new Action<object>(OnTouchConfig));
        EventManager.removeListener(GameEvent.Input_FinishConfig.ToString(),new Action<object>(OnFinishConfig));
        EventManager.removeListener(GameEvent.Input_EnterMap.ToString(),new Action<object>(OnEnterMap));
        EventManager.removeListener(GameEvent.Input_EnterWorldMap.ToString(),new Action<object>(OnEnterWorldMap));
        SceneManager.sceneLoaded -= OnSceneLoad;
    }

	/// <summary>
	/// Clears the inventory except keepSlots, and coins are charged only when at least one slot is
	/// kept. The journey is reset so both ends are the player home and both times are -1.
	/// </summary>
	public void OnPlayerRestart(List<SlotSave> keepSlots,int keepPrice)
	{
        InventoryCrl.Ins.ClearInventory(keepSlots);
        if (keepSlots != null&&keepSlots.Count>0)
        {
            PlayerSave.Ins.MinusCoin(keepPrice);
        }
        long time=GameUtil.Ins.GetCachedNetTime();
        var playerJourney = PlayerSave.Ins.GetPlayerJourney();
        playerJourney.depatureTime = playerJourney.arriveTime = -1;
        playerJourney.departureMapID = ObjID.PlayerHome;
        playerJourney.arriveMapID = ObjID.PlayerHome;
        PlayerSave.Ins.ScheduleSave();
		// The stat refill is passed to ChangeSceneCrl.LoadScene as a callback instead of being
		// done here.
		Crl<ChangeSceneCrl>.Ins.LoadScene (Const.SCENENAME_PLAYERHOME, null, delegate() {
			SurvialStatSave survialStat = PlayerSave.Ins.GetMainPlayerSurvialStat ();
			FillSurvialStat (survialStat, ObjID.MainPlayer);
		});
	}

	/// <summary>
	/// Works inside the callback given to Req.Ins.Notify. Each build material costs its amount
	/// times the fraction of HP lost, truncated, with a minimum of 1. Example: max HP 200 and
	/// current 150 give 0.25, so 10 wood costs 2 and 3 nails cost 0.75, which becomes 0 and then 1.
	/// Objects at HP 0 or with no save are not repaired.
	/// </summary>
	void OnPlayerInteractRepair(Transform masterTF,Vector3 interactPoint)
	{
		BaseSave bs = LandView.Ins.GetBaseSaveOnLand (masterTF.gameObject);
        Req.Ins.Notify(LandCrl.Ins.mainCharTF.gameObject, GameEvent.Input_Repair.ToString(), masterTF, interactPoint, new Action(delegate {
			if(bs==null)
				return;
			int currentHP=SavePropUtil.Ins.GetHP(bs);
			if(currentHP==0)
				return;
			HPConfig hpCfg=GameUtil.Ins.GetCfg<HPConfig>(bs);
			float percHpLost=(float)(hpCfg.maxHP-currentHP)/(float)hpCfg.maxHP;
			DetailInfoCfg detailCfg=GameUtil.Ins.GetCfg<DetailInfoCfg>(bs.objID);
			List<ResourcePack> listCosts=new List<ResourcePack>();
			foreach(var rpack in detailCfg.listBuildMaterials)
			{
				int cost=(int)(rpack.amount*percHpLost);
				if(cost==0)
				{
					cost=1;
				}
				listCosts.Add(new ResourcePack(rpack.objID,cost));
			}
			ResourcePack[] listCostsArr=listCosts.ToArray();
			if(InventoryCrl.Ins.IsSufficient(listCostsArr))
			{
				InventoryCrl.Ins.Minus(listCostsArr);
				SavePropUtil.Ins.SetHP(bs, hpCfg.maxHP);
				// listSlotEffected is read straight after Minus, so the update events cover the
				// slots that Minus changed.
				foreach(var slot in InventoryCrl.Ins.listSlotEffected)
				{
					Evt.Ins.Fire(GameEvent.OnUpdateSlotSave.ToString(),slot);
				}
                TPSView.Ins.ShowHarvestResource(listCosts, false);
				LandObjCrl land=masterTF.GetComponent<LandObjCrl>();
                land.RenderDmg_(0);
			}
			else
			{
                Crl<Notice>.Ins.ShowNotice("Insufficient resources to repair");
			}
		}));
    }

    /// <summary>
    /// On player salvage a rubble.
    /// </summary>
    /// <param name="masterTF">Master TF.</param>
    /// <param name="interactPoint">Interact point.</param>
	void OnPlayerSalvage(Transform masterTF,Vector3 interactPoint)
	{
        // Inside the Notify callback, the player gets back a random share of the build materials
        // of the object this rubble stands for. Random.Range on ints excludes the upper bound, so
        // the share runs from 20% up to MAXPERC_SALVAGE minus one percent. Example: 10 planks at
        // 35% gives 3, and any material that rounds to 0 is left out.
        BaseSave rubbleBS = LandView.Ins.GetBaseSaveOnLand(masterTF.gameObject);
        Req.Ins.Notify(LandCrl.Ins.mainCharTF.gameObject, GameEvent.Input_Salvage.ToString(), masterTF, interactPoint, new Action(delegate
        {
			if(rubbleBS==null)
				return;
			ObjID replaceObjID=SavePropUtil.Ins.GetReplaceObjID(rubbleBS);
			DetailInfoCfg detailCfg=GameUtil.Ins.GetCfg<DetailInfoCfg>(replaceObjID);
			float percFreeMat=UnityEngine.Random.Range(20,Const.MAXPERC_SALVAGE)/100f;
			List<ResourcePack> listMats=new List<ResourcePack>();
			foreach(var rpack in detailCfg.listBuildMaterials)
			{
				int cost=(int)(rpack.amount*percFreeMat);
				if(cost>0)
				{
					ResourcePack newRpack=new ResourcePack(rpack.objID,cost);
					listMats.Add(newRpack);
				}
			}
            foreach (var item in listMats)
            {
				int overflow = InventoryCrl.Ins.AddToInventory(GameUtil.Ins.CreateEmptyBS(item.objID), item.amount);
				// Amounts are cut by the overflow the inventory could not take, so the harvest
				// display shows only what was actually added.
				item.amount-=overflow;
            }
            TPSView.Ins.ShowHarvestResource(listMats, true);
            Rubble rubble=masterTF.GetComponent<Rubble>();
			rubble.RenderDestroyFx_();
			// Interaction is turned off, then the rubble is removed from the view list and the map
			// save.
			Req.Ins.Notify(masterTF.gameObject, GameEvent.EnableInteraction.ToString(), false);
			LandView.Ins.RemoveGOFromList(masterTF.gameObject);
			LandCrl.Ins.Delete(rubbleBS);
		}));
    }

	/// <summary>
	/// Opens the base, inventory and finalize panels, with the finalize view bound to the save
	/// behind the clicked object.
	/// </summary>
	void OnPlayerFinalize(Transform interactMasterTF,Vector3 interactPoint)
	{
		Crl<BasicView>.Ins.gameObject.SetActive(true);
		Crl<InventoryView>.Ins.gameObject.SetActive(true);
		BaseSave bs=LandView.Ins.GetBaseSaveOnLand(interactMasterTF.gameObject);
		FinalizeView.Ins.Init(bs);
		FinalizeView.Ins.gameObject.SetActive(true);
	}

	void OnPlayerInteractVehicle(Transform interactMasterTF,Vector3 interactPoint)
	{
		Crl<BasicView>.Ins.gameObject.SetActive(true);
		Crl<InventoryView>.Ins.gameObject.SetActive(true);
		BaseSave bs=LandView.Ins.GetBaseSaveOnLand(interactMasterTF.gameObject);
		VehicleView.Ins.Init(bs);
		VehicleView.Ins.gameObject.SetActive(true);
	}

    /// <summary>
    /// Objects without a StorageCfg are ignored. Otherwise the storage controller gets the save,
    /// its display name and its storage slots before the views open.
    /// </summary>
    void OnPlayerInteractStorage(Transform interactMasterTF,Vector3 interactPoint)
    {
        BaseSave bs=LandView.Ins.GetBaseSaveOnLand(interactMasterTF.gameObject);
        StorageCfg cfg = GameUtil.Ins.GetCfg<StorageCfg>(bs);
        if (cfg != null)
        {
			StorageCrl.Ins.Init(bs,AutoGenManagers<Mapping>.Ins.GetNameOfObjID(bs.objID,BuildVarID.None),SavePropUtil.Ins.GetListStorageSlot(bs));
			Crl<BasicView>.Ins.gameObject.SetActive(true);
			Crl<InventoryView>.Ins.gameObject.SetActive(true);
			Crl<StorageView>.Ins.gameObject.SetActive (true);
        }
    }

    /// <summary>
    /// A container with item requirements charges them only on its first opening; later visits skip
    /// the charge because IsLootOpened is then true. If the player is short, the notice names only
    /// the first required item.
    /// </summary>
    void OnPlayerInteractLoot(Transform masterTF,Vector3 interactPoint)
    {
		var bs=LandView.Ins.GetBaseSaveOnLand(masterTF.gameObject);
        List<ResourcePack> listReq=SpawnSettings.Ins.GetContainerRequirement(bs.objID);
        if(listReq!=null&&listReq.Count>0&&!SavePropUtil.Ins.IsLootOpened(bs))
        {
            ResourcePack[] arrReq=listReq.ToArray();
            if(!InventoryCrl.Ins.IsSufficient(arrReq))
            {
                DetailInfoCfg cfg=GameUtil.Ins.GetCfg<DetailInfoCfg>(arrReq[0].objID);
                Crl<Notice>.Ins.ShowNotice(Language.Ins.GetFormat("Need {0} to open this container",cfg.name));
                return;
            }
            InventoryCrl.Ins.Minus(arrReq);
            PlayerSave.Ins.ScheduleSave();
        }
        // The looting action only plays on containers that are configured for it and have not been
        // opened yet; otherwise the storage views open at once.
        bool needPerformLoot=SpawnSettings.Ins.IsContainerRequirePerformLoot(bs.objID);
        bool hasOpened=SavePropUtil.Ins.IsLootOpened(bs);
        if(hasOpened)
        {
            needPerformLoot=false;
        }
		// The controller is set up with the loot slots before any view is shown, so the storage
		// view has content to show when it opens.
		StorageCrl.Ins.Init(bs,AutoGenManagers<Mapping>.Ins.GetNameOfObjID(bs.objID,BuildVarID.None),SavePropUtil.Ins.GetListLootSlot(bs));
        if(needPerformLoot)
        {
            Transform lootingMTF=masterTF;
            // Inside the callback, the save is fetched again and the opened flag checked again. A
            // second callback for the same container therefore finds it already opened and returns
            // without reopening the views. The null checks use Unity's equality, which also treats
            // destroyed objects as null.
            Req.Ins.Notify(LandCrl.Ins.mainCharTF.gameObject, GameEvent.Input_Harvest.ToString(), masterTF, bs.objID, ObjID.Hand, interactPoint,
                new Action(delegate {
                    if(lootingMTF==null)
                        return;

                    var baseSave=LandView.Ins.GetBaseSaveOnLand(masterTF.gameObject);
                    if(baseSave==null)
                        return;
                    if(SavePropUtil.Ins.IsLootOpened(baseSave))
                        return;
                    SavePropUtil.Ins.SetLootOpened(baseSave,true);
                    PlayerSave.Ins.ScheduleSave();
        			Crl<BasicView>.Ins.gameObject.SetActive(true);
        			Crl<InventoryView>.Ins.gameObject.SetActive(true);
        			Crl<StorageView>.Ins.gameObject.SetActive(true);

                    Req.Ins.Notify(masterTF.gameObject, GameEvent.OnFinishOpenLoot.ToString());
            }));
        }
        else
        {
            Crl<BasicView>.Ins.gameObject.SetActive(true);
            Crl<InventoryView>.Ins.gameObject.SetActive(true);
            Crl<StorageView>.Ins.gameObject.SetActive (true);
        }
    }

    void OnPlayerInteractProduction(Transform interactMasterTF,Vector3 interactPoint)
    {
        var bs = LandView.Ins.GetBaseSaveOnLand(interactMasterTF.gameObject);
        ProductionCfg cfg=GameUtil.Ins.GetCfg<ProductionCfg>(bs);
        if(cfg!=null)
        {
            Crl<BasicView>.Ins.gameObject.SetActive(true);
            Crl<InventoryView>.Ins.gameObject.SetActive(true);
            Crl<ProductionView>.Ins.Init(bs);
            Crl<ProductionView>.Ins.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Fails early with a notice when the inventory cannot hold the main drops, or when a required
    /// tool is missing. Tool types None and Pick use the bare hand. For any other type the notice
    /// names a pickaxe for Mining and a hatchet otherwise.
    /// </summary>
    void OnPlayerMine(Transform masterTF, Vector3 interactPoint)
    {
        var bs = LandView.Ins.GetBaseSaveOnLand(masterTF.gameObject);
        if (bs == null)
            return;
        MineCfg mineCfg = GameUtil.Ins.GetCfg<MineCfg>(bs);
        if (mineCfg != null)
        {
            var imItem = mineCfg.GetImMainDropList();
            if (!InventoryCrl.Ins.CanContainEnough(imItem))
            {
                Crl<Notice>.Ins.ShowNotice(Const.CSTR_INV_FULL);
                return;
            }
            ToolType toolType = mineCfg.mineType;
            SlotSave toolSlot = null;
            if (toolType != ToolType.None && toolType != ToolType.Pick)
            {
                toolSlot = GameUtil.Ins.GetToolFromInventory(toolType);
                if (toolSlot == null)
                {
                    string toolName = "Hatchet";
                    if (toolType == ToolType.Mining)
                    {
                        toolName = "Pickaxe";
                    }
                    Crl<Notice>.Ins.ShowNotice(Language.Ins.GetFormatTranslate("Require {0} to harvest", toolName));
                    return;
                }
            }
            ObjID toolObjID = ObjID.Hand;
            if (toolSlot != null)
            {
                toolObjID = toolSlot.ContentSave.objID;
            }
            // Each completed swing wears the tool, if one is used, and takes the tool config's
            // mineDmg from the object's HP. The hand uses the ToolCfg of ObjID.Hand. Example: HP
            // 30 with mineDmg 12 goes 18, 6, then -6, and the third swing depletes it.
            Req.Ins.Notify(LandCrl.Ins.mainCharTF.gameObject, GameEvent.Input_Harvest.ToString(), masterTF, bs.objID, toolObjID, interactPoint, new Action(delegate
            {
                if (toolObjID != ObjID.Hand)
                {
                    DecreaseDuration(toolSlot.ContentSave);
                    Evt.Ins.Fire(GameEvent.OnToolBeingDmgByHarvest.ToString(), null);
                }
                ToolCfg toolCfg = GameUtil.Ins.GetCfg<ToolCfg>(toolObjID);
                int newHP = SavePropUtil.Ins.GetHP(bs);
                newHP = (int)(newHP - toolCfg.mineDmg);
                SavePropUtil.Ins.SetHP(bs, newHP);
                Req.Ins.Notify(masterTF.gameObject, ReqID.PlayMine_HarvestSound.ToString());
                // A depleted object gives its drops, minus overflow, and experience when it has an
                // ExpPoint config. Its save and view entry are removed right away; the destroy
                // effect is delayed.
                if (newHP <= 0)
                {
                    Req.Ins.Notify(masterTF.gameObject, ReqID.PlayMine_DepleteSound.ToString());
                    List<ResourcePack> listDrops = mineCfg.GetDrops();
                    List<ResourcePack> listHarvestValue = new List<ResourcePack>();
                    foreach (var rpack in listDrops)
                    {
                        int overflow = InventoryCrl.Ins.AddToInventory(GameUtil.Ins.CreateEmptyBS(rpack.objID), rpack.amount);
                        ResourcePack newRPack = new ResourcePack(rpack.objID, rpack.amount - overflow);
                        listHarvestValue.Add(newRPack);
                        TPSView.Ins.ShowHarvestResource(listHarvestValue, true);
                        Evt.Ins.Fire(GameEvent.OnPlayerHarvest.ToString(), rpack);
                    }
                    Req.Ins.Notify(masterTF.gameObject, GameEvent.EnableInteraction.ToString(), false);
                    ExpPoint expCfg = GameUtil.Ins.GetCfg<ExpPoint>(bs.objID);
                    if (expCfg != null)
                    {
                        PlayerSave.Ins.GetMainPlayerSurvialStat().AddExp(expCfg.point);
                        PlayerSave.Ins.ScheduleSave();
                    }
                    LandCrl.Ins.Delete(bs);
                    LandView.Ins.RemoveGOFromList(masterTF.gameObject);
                    // The delayed effect checks masterTF again because the object may already be
                    // destroyed when the invoke fires.
                    Invoker.invoke((Action)delegate
                    {
                        if (masterTF == null)
                            return;
                        Req.Ins.Notify(masterTF.gameObject, GameEvent.RenderDestroyFx.ToString());
                    }, 1);
                }
                PlayerSave.Ins.ScheduleSave();
            }));
        }
    }

    /// <summary>
    /// Takes durationCostPerAction off the item's stored duration. At zero or below, the slot is
    /// emptied and an out-of-duration event goes out with the main weapon and sub slots; otherwise
    /// the new value is stored. Example: duration 5 with cost 2 gives 3, then 1, and the third use
    /// empties the slot.
    /// </summary>
    public void DecreaseDuration(BaseSave itemBS)
    {
        DurationCfg durationCfg = Config.Get<DurationCfg>(itemBS.objID);
        float duration = SavePropUtil.Ins.GetItemDuration(itemBS);
        duration -= durationCfg.durationCostPerAction;
        SlotSave slot=InventoryCrl.Ins.GetSlot(itemBS);
        if (duration <= 0)
        {
            
            slot.SetEmpty();
            Evt.Ins.Fire(GameEvent.OnItemOutOfDuration.ToString(), itemBS,InventoryCrl.Ins.GetMainWeaponSlot(),InventoryCrl.Ins.GetSubSlot());
        }
        else
        {
            SavePropUtil.Ins.SetItemDuration(itemBS, duration);
        }

        // Fired in both branches, so the UI refreshes for either a worn or an emptied slot.
        Evt.Ins.Fire(GameEvent.OnUpdateSlotSave.ToString(),slot);
        PlayerSave.Ins.ScheduleSave();
    }

	void OnEnterWorldMap(object obj)
	{
		OnLeaveForWorldMap ();
	}

	/// <summary>
	/// The payload is [ObjID] or [ObjID, Action]. The map ID is turned into a scene name, and the
	/// optional action goes to LoadScene as its second argument.
	/// </summary>
	void OnEnterMap(object obj)
	{
		object[] args = obj as object[];
		ObjID mapID=(ObjID)args[0];
		Action cb=null;
		if (args.Length > 1) {
			cb = args [1] as Action;
		}
		Crl<ChangeSceneCrl>.Ins.LoadScene (AutoGenManagers<Mapping>.Ins.GetSceneNameOfObjID(mapID),cb,null);
	}

	/// <summary>
	/// ProductionView is the only panel checked for null first; it gets a close event before being
	/// hidden.
	/// </summary>
	void OnCloseBaseView(object obj)
	{
		Crl<InventoryView>.Ins.gameObject.SetActive (false);
        Crl<CharacterView>.Ins.gameObject.SetActive(false);
        if (Crl<ProductionView>.Ins != null)
        {
            Evt.Ins.Fire(GameEvent.OnCloseProductionView.ToString(), null);
            Crl<ProductionView>.Ins.gameObject.SetActive(false);
        }
		Crl<StorageView>.Ins.gameObject.SetActive (false);
		Crl<BasicView>.Ins.gameObject.SetActive (false);
	}

	/// <summary>
	/// Returns from the config scene to bootstrap and shows the master canvas again, which
	/// OnTouchConfig had hidden.
	/// </summary>
	void OnFinishConfig(object obj)
	{
		SceneManager.LoadScene (Const.SCENENAME_BOOTSTRAP);
		GlobalEnv.Ins.masterCanvas.gameObject.SetActive (true);
	}
	void OnTouchConfig(object obj)
	{
		GlobalEnv.Ins.masterCanvas.gameObject.SetActive (false);
		SceneManager.LoadScene (Const.SCENENAME_CONFIG);
	}

	/// <summary>
	/// Runs every second once Begin has finished loading: energy first, then the horde schedule,
	/// then the generic tick event.
	/// </summary>
	void On1Sec()
	{
        RestoreEnergyLost();
        CheckForZombieArrivalTime();
        Evt.Ins.Fire(GameEvent.One1Second.ToString(), null);
	}

	/// <summary>
	/// energyMileStone set to -1 means energy is not regenerating. Otherwise one unit comes back
	/// per full energyRestoreTimePerUnit since the milestone. Example: unit 60, milestone 1000 and
	/// now 1130 give 2 units, and the milestone moves to 1120 so the 10 left over carry into the
	/// next unit. Reaching the maximum sets the milestone back to -1.
	/// </summary>
	void RestoreEnergyLost()
	{
        TimeMarker marker = PlayerSave.Ins.GetTimeMaker();
        if (marker.energyMileStone != -1)
        {
            int currentEnergy = PlayerSave.Ins.GetCurrentEnergy();
            int oldEnergy=currentEnergy;
			CharacterCfg mainCharacterCfg=Config.Get<CharacterCfg>(ObjID.MainPlayer);
			if(currentEnergy<mainCharacterCfg.maxEnergy)
			{
				int timeDiff = (int)(GameUtil.Ins.GetCachedNetTime()-marker.energyMileStone);
				int currentPass = timeDiff/Config.energyRestoreTimePerUnit;
				currentEnergy = Mathf.Min(currentEnergy + currentPass, mainCharacterCfg.maxEnergy);
				if(currentEnergy>=mainCharacterCfg.maxEnergy)
				{
					marker.energyMileStone=-1;
				}
				else
				{
					marker.energyMileStone+=currentPass*Config.energyRestoreTimePerUnit;
				}
			}
			else
			{
				marker.energyMileStone=-1;
			}
			if(oldEnergy!=currentEnergy)
			{
				PlayerSave.Ins.SetCurrentEnergy(currentEnergy);
                PlayerSave.Ins.ScheduleSave();
			}
        }
	}

	/// <summary>
	/// The payload is an ObjID name parsed with Enum.Parse, which throws on a name that does not
	/// exist; exactly one unit is added.
	/// </summary>
	void OnAddResource (object obj)
	{
		string objIDStr = obj as string;
		ObjID objID = (ObjID)Enum.Parse (typeof(ObjID), objIDStr);
		AddRawResource (objID);
	}

	void OnOpenInventory(object obj)
	{
        Crl<BasicView>.Ins.gameObject.SetActive (true);
		Crl<InventoryView>.Ins.gameObject.SetActive (true);
		Crl<CharacterView>.Ins.gameObject.SetActive (true);
	}

	/// <summary>
	/// Undoes the build-mode switch made by OnPressModify and OnPressBuild. It restores the
	/// third-person view, camera and character, moves the sound player back onto the character and
	/// turns fog back on.
	/// </summary>
	void OnCloseBuilMenu(object obj)
	{
        LandBuilder.Ins.End();
		TPSView.Ins.Show ();
		LandCrl.Ins.tpsCamTF.gameObject.SetActive (true);
		LandCrl.Ins.mainCharTF.gameObject.SetActive (true);
		Crl<SoundPlayer>.Ins.AttachTo (LandCrl.Ins.mainCharTF);
        RenderSettings.fog = true;
	}

	void OnCloseBluePrintView(object obj)
	{
		Crl<BluePrintView>.Ins.Hide ();
	}

	void OnOpenBluePrint(object obj)
    {
        Crl<BluePrintView>.Ins.Show();
    }

	float zSpeed=1;
	bool zoom=false;
	void SimulateInputZoom()
	{
		float finalSpeed = 3;
		if (Input.GetKeyDown (KeyCode.Z)) {
			zSpeed = finalSpeed;
			Crl<BuildView>.Ins.worldDrag.PrepareZoom (Input.mousePosition);
			zoom = true;
		} else if (Input.GetKeyUp (KeyCode.Z)) {
			zoom = false;
		}
		if (Input.GetKeyDown (KeyCode.X)) {
			zoom = true;
			Crl<BuildView>.Ins.worldDrag.PrepareZoom (Input.mousePosition);
			zSpeed = -finalSpeed;
		}

		if (Input.GetKeyUp (KeyCode.X)) {
			zoom = false;
			Crl<BuildView>.Ins.worldDrag.OnEndZoom ();
		}

		if (zoom) {
			Crl<BuildView>.Ins.worldDrag.isOverrideZoom = true;
			int tilt = (int)(Time.deltaTime * Screen.height / zSpeed);
		} else {
			Crl<BuildView>.Ins.worldDrag.isOverrideZoom = false;
		}

	}

	/// <summary>
	/// Adds a single unit of the item and schedules a save.
	/// </summary>
	public void AddRawResource(ObjID objID)
	{
		InventoryCrl.Ins.AddToInventory (GameUtil.Ins.CreateEmptyBS(objID),1);
        PlayerSave.Ins.ScheduleSave();
	}

	/// <summary>
	/// The milestone is set only when energy is at or above the maximum before the loss, so
	/// regeneration counts from the first drop below max. Later losses keep whatever partial
	/// progress has built up. Example: at max 100, losing 10 at time t sets the milestone to t and
	/// leaves 90.
	/// </summary>
	public void LostEnergy(int energyLost)
	{
		CharacterCfg mainCharacterCfg=Config.Get<CharacterCfg>(ObjID.MainPlayer);
		int currentEnergy = PlayerSave.Ins.GetCurrentEnergy();
		if (currentEnergy >= mainCharacterCfg.maxEnergy)
        {
            TimeMarker marker = PlayerSave.Ins.GetTimeMaker();
            marker.energyMileStone = GameUtil.Ins.GetCachedNetTime();
        }
		currentEnergy -= energyLost;
		PlayerSave.Ins.SetCurrentEnergy (currentEnergy);
        PlayerSave.Ins.ScheduleSave();
	}

	/// <summary>
	/// Empty slots are ignored, and so are backpack slots while no backpack is equipped. Items with
	/// a ContainerCfg open a dialog; food is eaten directly. Other items do nothing.
	/// </summary>
	public void OnPlayerPressUse(SlotSave slot)
	{
		if (slot.IsEmpty ())
			return;
        if(!InventoryCrl.Ins.IsEquipingBackpack()&&InventoryCrl.Ins.IsBackpackSlotsContain(slot))
        {
            return;
        }
        var containerCfg=GameUtil.Ins.GetCfg<ContainerCfg>(slot.ContentSave);
        if (containerCfg != null)
        {
            var box = DialogController.Ins.CreateDialogContainer();
            DialogController.Ins.Show(box.transform);
            var detailCfg=GameUtil.Ins.GetCfg<DetailInfoCfg>(slot.ContentSave);
            box.SetTitle(Language.Ins.Get(containerCfg.containerTitle));
            box.SetDesc(Language.Ins.Get(detailCfg.desc));
            box.SetItems(containerCfg.listLoot);
            box.btnClose.SetAction(delegate(object w) {
                DialogController.Ins.Hide(box.transform);
            },null);
            // Opening takes one container item and adds all of its loot, but only if the inventory
            // can hold the loot; anything that still overflows goes to the inbox. Every slot
            // touched by the removal or the addition gets an update event.
            box.btnOpen.SetAction(delegate(object w) {
                List<ResourcePack> listOverflow=null;
                if(InventoryCrl.Ins.CanContainEnough(containerCfg.listLoot))
                {
                    List<SlotSave> listConSumed=new List<SlotSave>();
                    listConSumed.AddRange(InventoryCrl.Ins.Minus(slot,new ResourcePack(slot.ContentSave.objID,1)));
                    listConSumed.AddRange(InventoryCrl.Ins.AddToInventory(containerCfg.listLoot,out listOverflow));
                    foreach(var tmpSlot in listConSumed)
                    {
                        Evt.Ins.Fire(GameEvent.OnUpdateSlotSave.ToString(),tmpSlot);
                    }
                    if(listOverflow!=null&&listOverflow.Count>0)
                    {
                        PlayerSave.Ins.SendToInbox(listOverflow);
                    }
                }
                else
                {
                    Crl<Notice>.Ins.ShowNotice(Const.CSTR_INV_FULL);
                }
                DialogController.Ins.Hide(box.transform);
            },null);

            return;
        }
		FoodCfg foodCfg = Config.Get<FoodCfg> (slot.ContentSave.objID);
		// Eating one unit adds its fills, each capped at the character maximum. Example: HP 80,
		// hpFill 30 and max 100 give 100. Food with a SubContentCfg also adds subObjID times
		// amount to the inventory.
		if (foodCfg != null) {
			CharacterCfg mainCharacterCfg=Config.Get<CharacterCfg>(ObjID.MainPlayer);
			if (InventoryCrl.Ins.IsSufficient(new ResourcePack(slot.ContentSave.objID,1))) {
				InventoryCrl.Ins.Minus (slot,new ResourcePack(slot.ContentSave.objID,1));
				Evt.Ins.Fire(GameEvent.OnPlayerUseSomeThingFromInventory.ToString(),slot.ContentSave.objID);
				SurvialStatSave savedStat = PlayerSave.Ins.GetMainPlayerSurvialStat();
				int newHP = savedStat.GetHP ();
				newHP = Mathf.Min (newHP + foodCfg.hpFill, mainCharacterCfg.maxHP);
				savedStat.SetHP (newHP);
				int newHunger=savedStat.GetHunger();
				newHunger=Math.Min(foodCfg.hungerFill+newHunger,mainCharacterCfg.maxHunger);
				savedStat.SetHunger(newHunger);
				int newThirst=savedStat.GetThirst();
				newThirst=Math.Min(foodCfg.thirstFill+newThirst,mainCharacterCfg.maxThirst);
				savedStat.SetThirst(newThirst);
				SubContentCfg subContentCfg=GameUtil.Ins.GetCfg<SubContentCfg>(slot.ContentSave);
				if(subContentCfg!=null)
				{
					BaseSave empty=GameUtil.Ins.CreateEmptyBS(subContentCfg.subObjID);
					InventoryCrl.Ins.AddToInventory(empty,subContentCfg.amount);
			        List<SlotSave> listSlotEffected=InventoryCrl.Ins.listSlotEffected;
			        foreach(var item in listSlotEffected)
			        {
						Evt.Ins.Fire(GameEvent.OnUpdateSlotSave.ToString(),item);
			        }
				}
				Evt.Ins.Fire (GameEvent.OnUpdateSlotSave.ToString (), slot);
                PlayerSave.Ins.ScheduleSave();
			} 
		}
	}


    /// <summary>
    /// The payload is [Transform, InteractionType, Vector3]. Chop, Mine and PickUp all take the
    /// mining path, and types not listed here are ignored.
    /// </summary>
    void OnPlayerInteract(object obj)
    {
        object[] param = obj as object[];
        Transform masterTF = param[0] as Transform;
        InteractionType type = (InteractionType)param[1];
        Vector3 interactPoint = (Vector3)param[2];
        if (type == InteractionType.Chop || type == InteractionType.Mine||type==InteractionType.PickUp)
        {
            OnPlayerMine(masterTF, interactPoint);
        }
        else if (type == InteractionType.Loot)
        {
            OnPlayerInteractLoot(masterTF, interactPoint);
        }
        else if (type == InteractionType.Production)
        {
            OnPlayerInteractProduction(masterTF, interactPoint);
        }
        else if (type == InteractionType.Repair)
        {
            OnPlayerInteractRepair(masterTF, interactPoint);
        }
        else if (type == InteractionType.Salvage)
        {
            OnPlayerSalvage(masterTF, interactPoint);
        }
        else if (type == InteractionType.Finalize)
        {
            OnPlayerFinalize(masterTF, interactPoint);
        }
        else if (type == InteractionType.Vehicle)
        {
            OnPlayerInteractVehicle(masterTF, interactPoint);
        }
        else if(type==InteractionType.Storage)
        {
            OnPlayerInteractStorage(masterTF,interactPoint);
        }
    }

    /// <summary>
    /// The leave event fires first. On a map other than the player home, every zombie still alive
    /// is healed to full, while dead ones stay dead. When the base is under attack, a confirm
    /// dialog decides whether the world map loads. The event and the HP resets have already
    /// happened by the time the dialog appears.
    /// </summary>
    void OnLeaveForWorldMap()
    {
        Evt.Ins.Fire(GameEvent.OnPlayerLeaveForWorldMap.ToString(), null);
        MapSave mapSave = LandCrl.Ins.GetCurrentMapSave();
        if (mapSave.objID != ObjID.PlayerHome)
        {
            foreach (var baseSave in mapSave.listBaseSave)
            {
                TagCfg tagCfg = GameUtil.Ins.GetCfg<TagCfg>(baseSave);
                if (tagCfg != null && tagCfg.IsTag<ObjTag>(ObjTag.Zombie))
                {
                    int hp = SavePropUtil.Ins.GetHP(baseSave);
                    if (hp > 0)
                    {
                        //if this zombie hasn't been killed
                        //just reset its hp
                        HPConfig hpCfg = GameUtil.Ins.GetCfg<HPConfig>(baseSave);
                        SavePropUtil.Ins.SetHP(baseSave, hpCfg.maxHP);
                    }
                }
            }
            PlayerSave.Ins.ScheduleSave();
        }
        if (CombatCrl.Ins.IsBaseUnderAtk())
        {
            var dialog=DialogController.Ins.CreateConfirm();
            DialogController.Ins.Show(dialog.transform);
            dialog.SetText(Language.Ins.Get("Your base is under attack. Are you sure to leave now ?"));
            dialog.AddYesAction(delegate {
                Evt.Ins.Fire(GameEvent.OnPlayerFleeDefenseBase.ToString(), null);
                DialogController.Ins.Hide(dialog.transform);
                Crl<ChangeSceneCrl>.Ins.LoadScene(Const.SCENENAME_WORLDMAP,null,null);
            },false);
            dialog.AddNoAction(delegate {
                DialogController.Ins.Hide(dialog.transform);
            },false);
        }
        else
        {
            Crl<ChangeSceneCrl>.Ins.LoadScene(Const.SCENENAME_WORLDMAP,null,null);
        }
    }

    /// <summary>
    /// Scans from the end and removes only the first match it finds, then stops; walking backwards
    /// keeps the indexes valid as the entry is removed.
    /// </summary>
    private void CheckForDeleteMapData(ObjID mapID)
    {
        if (mapID != ObjID.PlayerHome)
        {
            var listMapSave = PlayerSave.Ins.GetListMapSave();
            for (int i = listMapSave.Count - 1; i >= 0; i--)
            {
                if (listMapSave[i].objID == mapID)
                {
                    listMapSave.RemoveAt(i);
                    PlayerSave.Ins.ScheduleSave();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Asks through Req whether the base is under attack, with false as the default answer, and
    /// refuses build mode while it is. Otherwise it hides the third-person UI and camera and puts
    /// the sound player on the top-view camera.
    /// </summary>
    public void OnPressModify(object wasted)
    {
        bool isBaseAtk=(bool)Req.Ins.GetDefaut(GameEvent.AskForBaseBeingAtk.ToString(), null,false);
        if(isBaseAtk)
        {
            Crl<Notice>.Ins.ShowNotice(Const.CSTR_CANTBUILD_BASEATKED);
            return;
        }
        Crl<BluePrintView>.Ins.Hide();
        TPSView.Ins.Hide();
        LandCrl.Ins.tpsCamTF.gameObject.SetActive(false);
        LandBuilder.Ins.OnPressModify();
		Crl<SoundPlayer>.Ins.AttachTo (LandBuilder.Ins.topViewCam.transform);
        RenderSettings.fog = false;
        Evt.Ins.Fire(GameEvent.OnPlayerInBuildMode.ToString(), null);
    }

    /// <summary>
    /// Only checks that the materials are there, or that the cheat cost flag is on; nothing is
    /// taken from the inventory in this method. It then switches to the top-view build mode for
    /// objID.
    /// </summary>
    public void OnPressBuild(ObjID objID)
    {
        DetailInfoCfg cfg=Config.Get<DetailInfoCfg>(objID);
        if (InventoryCrl.Ins.IsSufficient(cfg.listBuildMaterials.ToArray())||Cheater.isCheatCostOn)
        {
            Crl<BluePrintView>.Ins.Hide();
            TPSView.Ins.Hide();
            LandCrl.Ins.tpsCamTF.gameObject.SetActive(false);
            Crl<BuildView>.Ins.Show(objID);
            LandBuilder.Ins.OnPressBuild(objID);
            Crl<SoundPlayer>.Ins.AttachTo(LandBuilder.Ins.topViewCam.transform);
            RenderSettings.fog = false;
            Evt.Ins.Fire(GameEvent.OnPlayerInBuildMode.ToString(), null);
        } else
        {
            Crl<Notice>.Ins.ShowNotice(Language.Ins.Get(Const.CSTR_INSUF_RESOURCES));
			return;
        }
    }

    /// <summary>A learned item blueprint: its build materials leave the inventory and one item goes in.</summary>
    public void OnPressCraft(ObjID objID)
    {
        ResourcePack[] materials = Config.Get<DetailInfoCfg>(objID).listBuildMaterials.ToArray();
        List<ResourcePack> listCrafted = new List<ResourcePack>() { new ResourcePack(objID, 1) };
        // Both checks happen before anything changes: enough materials, then room for one crafted
        // item. This way a failed craft never takes the materials.
        if (!InventoryCrl.Ins.IsSufficient(materials))
        {
            Crl<Notice>.Ins.ShowNotice(Language.Ins.Get(Const.CSTR_INSUF_RESOURCES));
            return;
        }
        if (!InventoryCrl.Ins.CanContainEnough(listCrafted))
        {
            Crl<Notice>.Ins.ShowNotice(Const.CSTR_INV_FULL);
            return;
        }
        InventoryCrl.Ins.Minus(materials);
        // The slots changed by Minus are copied into a new list so they stay next to the slots
        // that AddToInventory returns; all of them get update events.
        List<SlotSave> listSlot = new List<SlotSave>(InventoryCrl.Ins.listSlotEffected);
        List<ResourcePack> listOverflow;
        listSlot.AddRange(InventoryCrl.Ins.AddToInventory(listCrafted, out listOverflow));
        foreach (var slot in listSlot)
        {
            Evt.Ins.Fire(GameEvent.OnUpdateSlotSave.ToString(), slot);
        }
        PlayerSave.Ins.ScheduleSave();
    }

    /// <summary>Learns a blueprint for skill points once the player's level reaches the one it asks.</summary>
    public void OnPressLearn(ObjID objID)
    {
        // The level requirement is checked before skill points. Example: 5 SP with a cost of 3
        // leaves 2, the spent-SP counter grows by 3 and the blueprint is added.
        BluePrintCfg bpCfg = Config.Get<BluePrintCfg>(objID);
        int sp = PlayerSave.Ins.GetSkillPoint();
        int lvReq = bpCfg.GetLvReqToUnlock();
        int spReq = bpCfg.GetSPRequired();
        if (PlayerSave.Ins.GetMainPlayerSurvialStat().GetLevel() < lvReq)
        {
            Crl<Notice>.Ins.ShowNotice(Language.Ins.GetFormat("Require level {0}", lvReq.ToString()), false);
            return;
        }
        if (sp < spReq)
        {
            Crl<Notice>.Ins.ShowNotice("Insufficient skill point");
            return;
        }
        ACValue2 spSpent = PlayerSave.Ins.GetSPSpent();
        spSpent.Set(spSpent.Get<int>() + spReq);
        PlayerSave.Ins.SetSkillPoint(sp - spReq);
        PlayerSave.Ins.AddBluePrint(objID);
    }

    /// <summary>
    /// An arrival time of 0 means no horde is scheduled yet, so one is set a full interval from
    /// now. Once now is past arrival plus duration, the missed attacks are counted as 1 plus each
    /// whole interval since then. Example: interval 3600, duration 600 and arrival 10000 give a
    /// fail time of 10600. At now 18000 the count is 1 + 7400/3600 = 3, and the next arrival
    /// becomes 21600.
    /// </summary>
    void CheckForZombieArrivalTime()
	{
        long time = GameUtil.Ins.GetCachedNetTime();
        long arriveTime = PlayerSave.Ins.GetZombieHordArriveTime();
		if(arriveTime==0)
		{
			arriveTime=time+Config.zombieHordAtkInterval;
			PlayerSave.Ins.SetZombieHordArriveTime(arriveTime);
            PlayerSave.Ins.ScheduleSave();
		}
        long failAtkTime = arriveTime + Config.zombieHordAtkDuration;
        if (time > failAtkTime)
        {
            //missed zombie attack
            int waitingAtkCount = 1;
            int missAtkCount = (int)((time - failAtkTime) / Config.zombieHordAtkInterval);
            waitingAtkCount += missAtkCount;
            // Missed attacks add to any count not yet replayed; OnPlayerAtHome replays that total
            // and resets it.
            int saveAtkCount=PlayerSave.Ins.GetOfflineZombieAtkCount();
            saveAtkCount += waitingAtkCount;
            PlayerSave.Ins.SetOfflineZombieAtkCount(saveAtkCount);
            arriveTime = time + Config.zombieHordAtkInterval;
            PlayerSave.Ins.SetZombieHordArriveTime(arriveTime);
        }
    }



	public void LoadScene(string sceneName)
	{
	}
}
