/*
 * Runs a Unity world map screen. It places the player avatar and a zombie horde marker on a
 * scrollable map, starts walking, running or driving trips between map locations, and keeps the
 * stamina, fuel and coin readouts current. Start waits for the bootstrap, reparents the view,
 * wires the buttons and registers One1Second, which finishes trips that have arrived and refreshes
 * timers, costs and the horde line each second. Trip state lives in the PlayerJourney held by
 * PlayerSave; UpdateJourney writes it, and GuildLine2 clones move the markers between map anchors
 * over a start and end time. Costs come from distances between anchors, scaled by Config per-unit
 * factors.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WorldMapCrl2 : MonoBehaviour
{
	public GameObject resMapInfo;
	public Transform worldMapViewTF;
	public Transform staminaInfo;
	public Transform fuelInfo;
	public Transform coinInfo;
	public MButton btnSettings;
	public Transform bottomMenu;
	public MButton btnSpeedUp;

	public MButton btnEnter;
	public Transform playerAvatar;
	public GameObject sampleGuidLine;
	public Transform worldMapContainer;
	public RectTransform zombieHordAvatar;
	public RectTransform zombieStartPointRTF;
	public ScrollRect worldMapScrollRect;

	/// <summary>
	/// Cached in Start and used by One1Second and the player guide line's update callback, so Start
	/// must have finished before either runs.
	/// </summary>
	private RectTransform playerAvatarRTF;

	/// <summary>
	/// Created lazily by ShowGuildLineForPlayer, then destroyed and set to null by One1Second when
	/// the trip arrives.
	/// </summary>
	private GuildLine2 playerTravelGuidLine;
	/// <summary>
	/// Created once in Start; One1Second toggles its visibility and restarts its movement each
	/// tick.
	/// </summary>
	private GuildLine2 zombieHordGuildLine;

	void Start ()
	{
		// Until the bootstrap has loaded, Start only registers itself to run again and returns, so
		// none of the setup below happens on the first call.
		if (!GlobalController.Ins.IsBootStrapLoaded) {
			GlobalController.Ins.AddOnBootStrapLoaded(delegate {
				Start();
			});
			return;
		}

		// Change ref 2 in hierarchy
		GameObject sceneCanvasObj = worldMapViewTF.parent.parent.gameObject;
		// The view is moved out before its old canvas, two levels up, is destroyed; reversing
		// these steps would destroy the view together with the canvas.
		Utils.SetParentRecTransformIntact(worldMapViewTF, GlobalEnv.Ins.layer1);
		UnityEngine.Object.Destroy(sceneCanvasObj);
		
		resMapInfo.SetActive(false);
		sampleGuidLine.SetActive(false);
		
		playerAvatarRTF = playerAvatar.GetComponent<RectTransform>();

		// Map Scroll
		PlayerJourney jour = PlayerSave.Ins.GetPlayerJourney();
		// With no trip under way, the map scrolls to the current location. The position is divided
		// by the content size, so an anchor at x 600 in content 2000 wide gives a horizontal
		// position of 0.3.
		if (!jour.IsActive()) {
			Vector2 apos = GetMapAnchorPosition(jour.arriveMapID);
			RectTransform content = worldMapScrollRect.content;
			worldMapScrollRect.horizontalNormalizedPosition = apos.x / content.sizeDelta.x;
			worldMapScrollRect.verticalNormalizedPosition = apos.y / content.sizeDelta.y;
		} else {
			// While a trip is under way, the line is drawn again from the saved times; smooth is
			// the opposite of isWalking, so only run and drive trips animate smoothly.
			ShowGuildLineForPlayer(jour.departureMapID, jour.arriveMapID, jour.depatureTime, jour.arriveTime, !jour.isWalking);
		}

		// jour is fetched once here and shared by every handler; Enter does nothing during a trip.
		// The enterMap callback goes with the event, and calling it destroys this view.
		btnEnter.SetAction(delegate (object w) {
			if (jour.IsActive()) {
				return;
			}
			Action enterMap = delegate {
				Destroy(worldMapViewTF.gameObject);
			};
			EventManager.fire(CydaFen.GameEvent.Input_EnterMap.ToString(), new object[] { jour.arriveMapID, enterMap }, false);
		});

		// The cost covers only what is left of the trip. With departure 0, arrival 100 and now 40,
		// remainSecPc is 0.6, so a 500-unit trip leaves dst 300. Stamina costs at least 1, and
		// time is charged at the run rate.
		btnSpeedUp.SetAction(delegate (object w) {
			long cachedTime = GameUtil.Ins.GetCachedNetTime();

			float remainSec = jour.arriveTime - cachedTime;
			float allSec = (jour.arriveTime - jour.depatureTime);
			float remainSecPc = remainSec / allSec;

			float dst = GetDst(jour.arriveMapID, jour.departureMapID) * remainSecPc;
			int staminaCost = Mathf.Max(1, (int)(dst * Config.energyCostPerUnit));
			int timeCost = (int) (dst * Config.runTimeCostPerUnit);

			// With too little stamina the handler only shows a notice; the journey and the stamina
			// stay unchanged.
			if (PlayerSave.Ins.GetCurrentEnergy() < staminaCost) {
				Crl<Notice>.Ins.ShowNotice("Insufficient Stamina", false);
				return;
			}

			GlobalController.Ins.LostEnergy(staminaCost);
			btnSpeedUp.gameObject.SetActive(false);
			SetRemainingWalkTime(-1);

			// The new arrival time is counted from now using run speed for the remaining distance.
			// The departure time stays, so the avatar goes on from where it is.
			UpdateJourney(jour, jour.departureMapID, jour.arriveMapID, jour.depatureTime, cachedTime + timeCost, false);
			playerTravelGuidLine.EnableGuildLineMove(jour.depatureTime, jour.arriveTime, true);
			// Cancels the arrival push notification scheduled by PlayerWalkTo, since the arrival
			// time has now changed.
			AutoGenManagers<PushNotfCrl>.Ins.CancelArriveToMapPush(true);

			PlayerSave.Ins.ScheduleSave();
		});
		
		// The plus button under the coin readout opens the shop on its Coin tab.
		MButton btnBuyCoin = Utils.FindDeepChild(coinInfo, "btnPlus").GetComponent<MButton>();
		btnBuyCoin.SetAction(delegate (object w) {
			Evt.Ins.Fire(CydaFen.GameEvent.Input_OpenShop.ToString(), CydaFen.StoreTab.Coin);
		});

		btnSettings.SetAction(delegate(object w) {
			DialogSettings dlg = DialogController.Ins.CreateDialogSettings();
			DialogController.Ins.Show(dlg.transform);
		});

		MButton btnOpenInventory = Utils.FindDeepChild(bottomMenu, "btnInventory").GetComponent<MButton>();
		btnOpenInventory.SetAction(delegate (object w) {
			Evt.Ins.Fire(CydaFen.GameEvent.Input_OpenInventory.ToString(), null);
		});
		MButton btnOpenBluePrint = Utils.FindDeepChild(bottomMenu, "btnCraft").GetComponent<MButton>();
		btnOpenBluePrint.SetAction(delegate (object w) {
			Evt.Ins.Fire(CydaFen.GameEvent.Input_OpenBluePrint.ToString(), null);
		});
		MButton btnOpenShop = Utils.FindDeepChild(bottomMenu, "btnShop").GetComponent<MButton>();
		btnOpenShop.SetAction(delegate (object w) {
			Evt.Ins.Fire(CydaFen.GameEvent.Input_OpenShop.ToString(), null);
		});

		// One1Second is registered against this gameObject; it drives every timed update on this
		// screen.
		Evt.Ins.AutoRegister(CydaFen.GameEvent.One1Second.ToString(), One1Second, gameObject);
		ShowGuildLineForZombieHord();
		ShowCoinInfo();
		UpdateStaminaInfo();

		ShowLocationInfo(jour);

		// After 1.5 seconds the horde icon starts bobbing: its offset moves from 0 to 15 over 1
		// second and back, forever. The null check covers the avatar being gone by then.
		StartCoroutine(Utils.WaitFor(1.5f, delegate{
			if (zombieHordAvatar == null) {
				return;
			}
			RectTransform zombieHordIcon = Utils.FindDeepChild(zombieHordAvatar, "Icon").GetComponent<RectTransform>();
			Vector2 zombieHordPos = zombieHordIcon.anchoredPosition;
			LeanTween.value(zombieHordAvatar.gameObject, 0, 15, 1)
				.setLoopPingPong()
				.setOnUpdate((float newVal)=>{
					zombieHordIcon.anchoredPosition = zombieHordPos + new Vector2(0, newVal);
				});
		}));

		fuelInfo.gameObject.SetActive(false);
		// The fuel readout is shown only if PlayerHome holds a Chopper save; if several match, the
		// last one found is used.
		BaseSave chopper = null;
		MapSave ms = PlayerSave.Ins.GetMapSave(CydaFen.ObjID.PlayerHome);
		foreach (BaseSave bs in ms.listBaseSave) {
			if (bs.objID == CydaFen.ObjID.Chopper) {
				chopper = bs;
			}
		}
		if (chopper != null) {
			fuelInfo.gameObject.SetActive(true);
			UpdateFuelInfo();
		}
	}

	/// <summary>
	/// Looks up the Chopper again and shows its fuel as a share of maxGasoline: 30 of 120 gives a
	/// slider value of 0.25 and the text "30 / 120".
	/// </summary>
	void UpdateFuelInfo() {
		BaseSave chopper = null;
		MapSave ms = PlayerSave.Ins.GetMapSave(CydaFen.ObjID.PlayerHome);
		foreach (BaseSave bs in ms.listBaseSave) {
			if (bs.objID == CydaFen.ObjID.Chopper) {
				chopper = bs;
			}
		}
		float currentFuel = SavePropUtil.Ins.GetVehicleFuel(chopper);
		VehicleCfg cfg = GameUtil.Ins.GetCfg<VehicleCfg>(chopper);
		Slider sFuel = Utils.FindDeepChild(fuelInfo, "SliderFuel").GetComponent<Slider>();
		sFuel.value = currentFuel / cfg.maxGasoline;

		Text tFuelRemain = Utils.FindDeepChild(fuelInfo, "FuelRemain").GetComponent<Text>();
		tFuelRemain.text = SavePropUtil.Ins.GetVehicleFuel(chopper) + " / " + cfg.maxGasoline;
	}

	void ShowGuildLineForZombieHord() {
		zombieHordGuildLine = CreateGuildLine();
		
		zombieHordGuildLine.gameObject.SetActive(true);
		// The horde line runs from the zombie start point to the PlayerHome anchor and is drawn in
		// dark red.
		zombieHordGuildLine.SetStartEndPoint(zombieStartPointRTF.anchoredPosition, GetMapAnchorPosition(CydaFen.ObjID.PlayerHome));
		zombieHordGuildLine.SetColor(Utils.GetColorFromHex("810000FF"));

		long endTime = PlayerSave.Ins.GetZombieHordArriveTime();
		// The horde line is drawn as a trip of one attack interval, ending at the saved arrival
		// time.
		long startTime = endTime - Config.zombieHordAtkInterval;
		zombieHordGuildLine.EnableGuildLineMove(startTime, endTime, false);

		// On each line update the horde avatar is moved to the line's current start point, so it
		// appears to travel along the line.
		zombieHordGuildLine.OnUpdate(delegate{
			zombieHordAvatar.anchoredPosition = zombieHordGuildLine.GetCurrentStartPoint();
		});

	}

	void ShowLocationInfo(PlayerJourney jour) {
		Text tLocation = Utils.FindDeepChild(bottomMenu, "Location").GetComponent<Text>();
		// During a trip the label reads "Traveling"; otherwise it shows the name of the current
		// map.
		if (jour.IsActive()) {
			tLocation.text = Language.Ins.Get("Traveling");
		} else {
			tLocation.text = AutoGenManagers<Mapping>.Ins.GetNameOfObjID(jour.arriveMapID);
		}
	}

	/// <summary>
	/// Runs once a second. For an active trip it first checks for arrival, then, on walking trips
	/// only, refreshes the speed-up cost and the timer. When idle it pins the avatar to the map's
	/// Anchor and the Enter button to its Anchor2, and shows the on-foot icon again.
	/// </summary>
	void One1Second(object obj) {
		long currentTime = GameUtil.Ins.GetCachedNetTime();
		PlayerJourney jour = PlayerSave.Ins.GetPlayerJourney();
		if (jour.IsActive()) {
			btnEnter.gameObject.SetActive(false);
			if (currentTime >= jour.arriveTime) {
				// On arrival the journey is marked finished, the line is removed, and
				// UpdateJourney stores both map IDs as the arrival map, with times of -1.
				jour.SetFinish();
				playerAvatarRTF.anchoredPosition = GetMapAnchorPosition(jour.arriveMapID);
				btnSpeedUp.gameObject.SetActive(false);

				if (playerTravelGuidLine != null) {
					Destroy(playerTravelGuidLine.gameObject);
					playerTravelGuidLine = null;
				}
				UpdateJourney(jour, jour.arriveMapID, jour.arriveMapID, -1, -1, false);
			} else if (jour.isWalking) {
				int tSecRemain = (int) (jour.arriveTime - currentTime);
				btnSpeedUp.gameObject.SetActive(true);
				float allTimeTravel = jour.arriveTime - jour.depatureTime;
				// tSecRemain is an int but allTimeTravel is a float, so this is a float division.
				// Halfway through a 400-unit trip at 0.05 stamina per unit, the cost is 10.
				float remainPc = tSecRemain / allTimeTravel;
				float distance = GetDst(jour.arriveMapID, jour.departureMapID);
				int staminaCost = Mathf.Max(1, (int) (distance * Config.energyCostPerUnit * remainPc));
				UpdateSpeedUpButtonValue(staminaCost);
				SetRemainingWalkTime(tSecRemain);
			}
		} else {
			playerAvatarRTF.anchoredPosition = GetMapAnchorPosition(jour.arriveMapID);
			btnEnter.gameObject.SetActive(true);
			btnEnter.GetComponent<RectTransform>().anchoredPosition = GetMapAnchor2Position(jour.arriveMapID);
			ShowVehice(false);
		}

		// Zombie journey
		long tZombieArriveSec = PlayerSave.Ins.GetZombieHordArriveTime();
		int tZombieSecRemain = (int) (tZombieArriveSec - currentTime);
		Text tZombieTimer = Utils.FindDeepChild(zombieHordAvatar.transform, "Timer").GetComponent<Text>();
		// Once the horde's time has passed, its marker is pinned to PlayerHome and the method
		// returns early, so on such ticks the stamina and location readouts are not refreshed.
		if (tZombieSecRemain <= 0) {
			zombieHordAvatar.anchoredPosition = GetMapAnchorPosition(CydaFen.ObjID.PlayerHome);
			zombieHordGuildLine.gameObject.SetActive(false);
			tZombieTimer.text = string.Empty;
			return;
		} else {
			tZombieTimer.text = Utils.ToTimeHMS(tZombieSecRemain);
			zombieHordGuildLine.gameObject.SetActive(true);
			long endTime = PlayerSave.Ins.GetZombieHordArriveTime();
			long startTime = endTime - Config.zombieHordAtkInterval;
			// Restarts the horde movement every second with the same interval taken from the saved
			// arrival time.
			zombieHordGuildLine.EnableGuildLineMove(startTime, endTime, false);
		}

		UpdateStaminaInfo();
		ShowLocationInfo(jour);
	}

	void UpdateSpeedUpButtonValue(int staminaCost) {
		Utils.FindDeepChild(btnSpeedUp.transform, "Amount").GetComponent<Text>().text = staminaCost + string.Empty;
	}

	void ShowCoinInfo() {
		ACValue2 coinRemain = PlayerSave.Ins.GetPlayerCoin();
		Text tCoinRemain = Utils.FindDeepChild(coinInfo, "CoinRemain").GetComponent<Text>();
		// The coin value is read through GetFast<int> and shown as plain text.
		tCoinRemain.text = coinRemain.GetFast<int>() + string.Empty;
	}

	void UpdateStaminaInfo() {
		TimeMarker tm = PlayerSave.Ins.GetTimeMaker();
		CharacterCfg cfg = Config.Get<CharacterCfg>(CydaFen.ObjID.MainPlayer);
		Text tCountDown = Utils.FindDeepChild(staminaInfo, "StaminaCountDown").GetComponent<Text>();
		Text tRemain = Utils.FindDeepChild(staminaInfo, "StaminaRemain").GetComponent<Text>();
		Slider sSlider = Utils.FindDeepChild(staminaInfo, "SliderStamina").GetComponent<Slider>();
		// An energyMileStone of -1 is shown as full stamina with no countdown. Otherwise the
		// countdown is the restore time per unit minus the time since the milestone: 300 − 75 =
		// 225 seconds shows "03m : 45s". Hours are not shown.
		if (tm.energyMileStone != -1) {
			tCountDown.gameObject.SetActive(true);
			int remainingCountDown = Config.energyRestoreTimePerUnit - (int)(GameUtil.Ins.GetCachedNetTime() - tm.energyMileStone);
			TimeSpan t = TimeSpan.FromSeconds(remainingCountDown);
			tCountDown.text = Utils.PaddingZero(t.Minutes, 2) + "m : " + Utils.PaddingZero(t.Seconds, 2) + "s";
			int stam = PlayerSave.Ins.GetCurrentEnergy();
			sSlider.value = stam / (float) cfg.maxEnergy;

			tRemain.text = stam + "/" + cfg.maxEnergy;
		} else {
			tRemain.text = cfg.maxEnergy + "/" + cfg.maxEnergy;
			sSlider.value = 1;
			tCountDown.gameObject.SetActive(false);
		}
	}

	public void OnTouchMap(string mapObjID) {
		// The touched name must match a CydaFen.ObjID member exactly, or Enum.Parse throws.
		CydaFen.ObjID id = (CydaFen.ObjID) Enum.Parse(typeof(CydaFen.ObjID), mapObjID);
		PlayerJourney jour = PlayerSave.Ins.GetPlayerJourney();
		// The map info dialog opens only when the player is not travelling and touched a location
		// other than the current one.
		if (!jour.IsActive() && jour.arriveMapID != id) {
			ShowMapInfo(id);
		}
	}

	/// <summary>
	/// Fills the map dialog and binds its buttons. Every distance is measured from the journey's
	/// arrival map, which is the current location while the player is idle.
	/// </summary>
	public void ShowMapInfo(CydaFen.ObjID mapID) {
		MapInfoView dialog = DialogController.Ins.CreateDialogMapInfoView(resMapInfo);
		DialogController.Ins.Show(dialog.transform);
		dialog.mapName.text = AutoGenManagers<Mapping>.Ins.GetNameOfObjID(mapID);
		dialog.mapSprite.sprite = AutoGenManagers<Mapping>.Ins.GetBigSpriteFrom(mapID);

		PlayerJourney jour = PlayerSave.Ins.GetPlayerJourney();
		CydaFen.ObjID currentMapID = jour.arriveMapID;
		float distance = GetDst(currentMapID, mapID);

		// walk (no cost)
		int staminaCost = (int) (distance * Config.energyCostPerUnit);
		dialog.SetRunEnergyCost(staminaCost);
		dialog.btnWalk.SetAction(delegate(object w) {
			PlayerWalkTo(mapID);
			dialog.Close();
		});

		dialog.btnRun.SetAction(delegate(object w) {
			RunTo(mapID);
			dialog.Close();
		});

		// drive
		dialog.btnDrive.gameObject.SetActive(false);
		MapSave ms = PlayerSave.Ins.GetMapSave(CydaFen.ObjID.PlayerHome);
		// Only the first PlayerHome save tagged as a vehicle gets a drive button. Saves with no
		// TagCfg are skipped.
		foreach (BaseSave bs in ms.listBaseSave) {
			TagCfg cfg = GameUtil.Ins.GetCfg<TagCfg>(bs);
			if (cfg == null) {
				continue;
			}
			if (!cfg.IsTag(CydaFen.ObjTag.Vehicle)) {
				continue;
			}
			// The loop's save is copied into a local, and the drive callback uses that copy.
			BaseSave vehicleBS = bs;
			dialog.btnDrive.gameObject.SetActive(true);
			dialog.btnDrive.SetAction(delegate(object w) {
				DriveTo(mapID, vehicleBS);
				dialog.Close();
			});
			break;
		}

		dialog.btnWatchVideo.gameObject.SetActive(false);

		// Watch Video for stamina
		if (GameUtil.Ins.ShowVideoAvailable()) {
			int stam = PlayerSave.Ins.GetCurrentEnergy();
			// The video button appears only when ads are available and stamina plus the reward
			// would be at most 100; this check uses that fixed number, not cfg.maxEnergy.
			if (stam + Config.staminaReward.Get<int>() <= 100) {
				dialog.btnWatchVideo.gameObject.SetActive(true);
				dialog.btnWatchVideo.SetAction(delegate(object w) {
					// Stamina is added only inside the ShowVideo callback, after the connection
					// check. The dialog closes once ShowVideo has been called, whether or not the
					// reward has been given yet.
					GameUtil.Ins.CheckForInternetConnection(()=>{
						GameUtil.Ins.ShowVideo(()=>{
							int s = PlayerSave.Ins.GetCurrentEnergy();
							s += Config.staminaReward.Get<int>();
							PlayerSave.Ins.SetCurrentEnergy(s);
							PlayerSave.Ins.ScheduleSave();
						});
						dialog.Close();
					});
				});
			}
		}

		// Extra info
		foreach (CydaFen.MapIndication indication in Enum.GetValues(typeof(CydaFen.MapIndication))) {
			int value = SpawnSettings.Ins.GetMapIndication(mapID, indication);
			dialog.AddPropName(Language.Ins.Get(indication.ToString()), value);
		}

	}

	void SetRemainingWalkTime(int sec) {
		Text tAvatarTimer = Utils.FindDeepChild(playerAvatar, "AvatarTimer").GetComponent<Text>();
		// Callers pass -1 to clear the avatar timer; any value of zero or below clears it.
		if (sec <= 0) {
			tAvatarTimer.text = string.Empty;
		} else {
			tAvatarTimer.text = Utils.ToTimeHMS(sec);
		}
	}


	/// <summary>
	/// Running charges stamina up front: dst 250 at 0.04 per unit costs 10. The trip time uses the
	/// run rate.
	/// </summary>
	void RunTo(CydaFen.ObjID mapID) {
		long cachedTime = GameUtil.Ins.GetCachedNetTime();

		PlayerJourney jour = PlayerSave.Ins.GetPlayerJourney();
		CydaFen.ObjID currentMapID = jour.arriveMapID;
		CydaFen.ObjID arriveMapID = mapID;
		float dst = GetDst(currentMapID, arriveMapID);
		int tMapStaminaCost = (int)(dst * Config.energyCostPerUnit);
		int tMapTimeCost = (int) (dst * Config.runTimeCostPerUnit);
		long arriveTime = cachedTime + tMapTimeCost;

		if (PlayerSave.Ins.GetCurrentEnergy() < tMapStaminaCost) {
			Crl<Notice>.Ins.ShowNotice("Insufficient Stamina", false);
			return;
		}
		// A trip that costs nothing still goes ahead; it just skips the stamina deduction and
		// leaves the buttons and timer as they are.
		if (tMapStaminaCost > 0) {
			GlobalController.Ins.LostEnergy(tMapStaminaCost);
			btnSpeedUp.gameObject.SetActive(false);
			btnEnter.gameObject.SetActive(false);
			SetRemainingWalkTime(-1);
		}

		UpdateJourney(jour, currentMapID, arriveMapID, cachedTime, arriveTime, false);
		ShowGuildLineForPlayer(currentMapID, arriveMapID, cachedTime, arriveTime, true);
		FireEvtPlayerMoveToMap();
		PlayerSave.Ins.ScheduleSave();
	}

	/// <summary>
	/// Driving charges vehicle fuel instead of stamina and takes as long as running. The vehicle
	/// icon stays on until an idle tick of One1Second turns it off.
	/// </summary>
	void DriveTo(CydaFen.ObjID mapID, BaseSave usingVehicle) {
		long cachedTime = GameUtil.Ins.GetCachedNetTime();

		PlayerJourney jour = PlayerSave.Ins.GetPlayerJourney();
		CydaFen.ObjID currentMapID = jour.arriveMapID;
		CydaFen.ObjID arriveMapID = mapID;
		float dst = GetDst(currentMapID, arriveMapID);
		int tMapFuelCost = (int)(dst * Config.gasCostPerUnit);
		int tMapTimeCost = (int) (dst * Config.runTimeCostPerUnit);
		long arriveTime = cachedTime + tMapTimeCost;

		int currentVehicleFuel = SavePropUtil.Ins.GetVehicleFuel(usingVehicle);
		if (currentVehicleFuel < tMapFuelCost) {
			Crl<Notice>.Ins.ShowNotice(Language.Ins.Get("Insufficient Gas"), false);
			return;
		}
		// Fuel is deducted and written back before the journey changes, so refusing for lack of
		// gas leaves everything unchanged.
		currentVehicleFuel -= tMapFuelCost;
		SavePropUtil.Ins.SetVehicleFuel(usingVehicle, currentVehicleFuel);
		btnSpeedUp.gameObject.SetActive(false);
		btnEnter.gameObject.SetActive(false);
		SetRemainingWalkTime(-1);

		UpdateJourney(jour, currentMapID, arriveMapID, cachedTime, arriveTime, false);
		ShowGuildLineForPlayer(currentMapID, arriveMapID, cachedTime, arriveTime, true);
		UpdateFuelInfo();
		ShowVehice(true);
		FireEvtPlayerMoveToMap();
		PlayerSave.Ins.ScheduleSave();
	}

	void ShowVehice(bool show) {
		Utils.FindDeepChild(playerAvatar, "AvatarIcon").gameObject.SetActive(!show);
		Utils.FindDeepChild(playerAvatar, "VehicleIcon").gameObject.SetActive(show);
	}

	/// <summary>
	/// Walking has no stamina check. It stores isWalking, so One1Second offers the speed-up. The
	/// speed-up label starts at the full-distance cost, truncated, and from then on One1Second
	/// keeps it current with a minimum of 1.
	/// </summary>
	void PlayerWalkTo(CydaFen.ObjID mapID) {
		long cachedTime = GameUtil.Ins.GetCachedNetTime();

		PlayerJourney jour = PlayerSave.Ins.GetPlayerJourney();
		CydaFen.ObjID currentMapID = jour.arriveMapID;
		CydaFen.ObjID arriveMapID = mapID;
		float dst = GetDst(currentMapID, arriveMapID);
		int tMapTimeCost = (int) (dst * Config.walkTimeCostPerUnit);
		long arriveTime = cachedTime + tMapTimeCost;

		btnSpeedUp.gameObject.SetActive(true);
		int staminaCost = (int) (dst * Config.energyCostPerUnit);
		UpdateSpeedUpButtonValue(staminaCost);

		UpdateJourney(jour, currentMapID, arriveMapID, cachedTime, arriveTime, true);
		ShowGuildLineForPlayer(currentMapID, arriveMapID, cachedTime, arriveTime, false);

		// The arrival push notification uses the trip duration; if the player later speeds up, the
		// speed-up handler cancels it.
		AutoGenManagers<PushNotfCrl>.Ins.CreateArriveToMap(Language.Ins.GetFormat("You have arrived to {0}", AutoGenManagers<Mapping>.Ins.GetNameOfObjID(mapID)), tMapTimeCost);

		FireEvtPlayerMoveToMap();
		PlayerSave.Ins.ScheduleSave();
	}

	/// <summary>
	/// Straight-line distance between two map anchors: anchors at (0,0) and (300,400) are 500 units
	/// apart.
	/// </summary>
	float GetDst(CydaFen.ObjID fromMapID, CydaFen.ObjID toMapID) {
		Vector2 fromPosition = GetMapAnchorPosition(fromMapID);
		Vector2 toPosition = GetMapAnchorPosition(toMapID);
		return Vector2.Distance(fromPosition, toPosition);
	}

	/// <summary>
	/// Looks up the map object whose name matches the enum text, then adds its "Anchor" child's
	/// position to the map's own position. That anchor is where the avatar and the guide lines are
	/// placed.
	/// </summary>
	Vector2 GetMapAnchorPosition(CydaFen.ObjID mapID) {
		string fromMapIDStr = mapID.ToString();
		RectTransform map = Utils.FindDeepChild(worldMapViewTF, fromMapIDStr).GetComponent<RectTransform>();
		RectTransform anchoor = Utils.FindDeepChild(map.transform, "Anchor").GetComponent<RectTransform>();
		Vector2 fromOffset = anchoor.anchoredPosition + map.anchoredPosition;
		return fromOffset;
	}

	/// <summary>
	/// Same as GetMapAnchorPosition but with the "Anchor2" child. It is used only to place the
	/// Enter button.
	/// </summary>
	Vector2 GetMapAnchor2Position(CydaFen.ObjID mapID) {
		string fromMapIDStr = mapID.ToString();
		RectTransform map = Utils.FindDeepChild(worldMapViewTF, fromMapIDStr).GetComponent<RectTransform>();
		RectTransform anchoor = Utils.FindDeepChild(map.transform, "Anchor2").GetComponent<RectTransform>();
		Vector2 fromOffset = anchoor.anchoredPosition + map.anchoredPosition;
		return fromOffset;
	}

	/// <summary>
	/// Overwrites all five journey fields and schedules a save. An active trip is told apart from
	/// an idle one only through jour.IsActive().
	/// </summary>
	void UpdateJourney(PlayerJourney jour, CydaFen.ObjID departureMapID, CydaFen.ObjID arriveMapID, long departureTime, long arriveTime, bool isWalking) {
		jour.depatureTime = departureTime;
		jour.arriveTime = arriveTime;
		jour.departureMapID = departureMapID;
		jour.arriveMapID = arriveMapID;
		jour.isWalking = isWalking;
		PlayerSave.Ins.ScheduleSave();
	}

	/// <summary>
	/// Reuses the existing player line if there is one, points it from one anchor to the other, and
	/// restarts its movement. The avatar follows its current start point.
	/// </summary>
	void ShowGuildLineForPlayer(CydaFen.ObjID fromMapID, CydaFen.ObjID toMapID, long startTime, long endTime, bool smooth) {
		if (playerTravelGuidLine == null) {
			playerTravelGuidLine = CreateGuildLine();
		}
		playerTravelGuidLine.gameObject.SetActive(true);
		playerTravelGuidLine.SetStartEndPoint(GetMapAnchorPosition(fromMapID), GetMapAnchorPosition(toMapID));
		playerTravelGuidLine.EnableGuildLineMove(startTime, endTime, smooth);

		playerTravelGuidLine.OnUpdate(delegate{
			playerAvatarRTF.anchoredPosition = playerTravelGuidLine.GetCurrentStartPoint();
		});
	}

	void FireEvtPlayerMoveToMap() {
		Evt.Ins.Fire(CydaFen.GameEvent.OnPlayerMoveToMap.ToString(), null);
	}

	/// <summary>
	/// Clones the template that Start deactivated and parents the copy to the map container.
	/// Callers must activate it themselves.
	/// </summary>
	GuildLine2 CreateGuildLine() {
		GuildLine2 result = Instantiate(sampleGuidLine).GetComponent<GuildLine2>();
		Utils.SetParent(result.transform, worldMapContainer);
		return result;
	}
}
