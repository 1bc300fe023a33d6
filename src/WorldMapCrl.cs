/*
 * Runs the world map. At start it finds the map locations. It turns screen taps into map choices
 * and moves the player between maps as a timed journey kept in the player save. Walking, running
 * and driving each rewrite that journey through UpdateJourney, using departure and arrival times
 * from the cached net time; a run costs energy and a drive costs vehicle fuel. Update slides the
 * player marker between the two maps, and the once-per-second handler finishes journeys and
 * refreshes the travel views and the horde countdown. Most methods need listMapObj, which Start
 * fills only after bootstrap has loaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TagFrenzy;
using System.Linq;
using CydaFen;

public class WorldMapCrl : MonoBehaviour
{
    public static WorldMapCrl Ins;
    public Camera worldMapCam;
    public WorldDrag worldDrag;
    public WorldMapView worldMapView;
    public Transform worldMapContainer;
    public GameObject fakeCavas;
    public GuildLine guildLine;

    /// <summary>
    /// Bit mask, not a layer index, so it can be passed straight to Physics.Raycast in
    /// GetMapOnTouch.
    /// </summary>
    int terrainLayer;
    /// <summary>
    /// Stays null until Start runs after bootstrap, which is why Update returns early while it is
    /// unset.
    /// </summary>
    List<MapObj> listMapObj;


    void Awake()
    {
        // The drag listener is tied to this gameObject. The one-second listener is removed by hand
        // in OnDestroy.
        Ins = GetComponent<WorldMapCrl>();
        Evt.Ins.AutoRegister(CydaFen.GameEvent.Input_DragOrientation.ToString(), OnOrientation, gameObject);
        EventManager.registerIfNotRegister(GameEvent.One1Second.ToString(), One1Second);
    }

    void Update()
    {
        if (GlobalController.Ins.IsBootStrapLoaded == false)
            return;
        if (listMapObj == null)
            return;
        // Runs every frame while a journey is under way, so the marker moves smoothly between the
        // one-second ticks.
        PlayerJourney jour = PlayerSave.Ins.GetPlayerJourney();
        MapCfg cfg = Config.Get<MapCfg>(jour.arriveMapID);
        MapObj arriveMapObj = GetMapObj(jour.arriveMapID.ToString());
        MapObj departureMapObj = GetMapObj(jour.departureMapID.ToString());
        if( jour.IsActive() )
        {
            long now = GameUtil.Ins.GetCachedNetTime();
            if( now < jour.arriveTime )
            {
                float from_deparure_time = GameUtil.Ins.GetCachedNetTimeFrom(jour.depatureTime);
                // Fraction of the trip already done. For example, departure 1000, arrival 1100 and
                // 25 elapsed give 0.25. Vector3.Lerp clamps it to the range 0 to 1.
                float perc = from_deparure_time / (int)( jour.arriveTime - jour.depatureTime );
                Debug.Log ("perc : " + perc);
                Vector3 playerPos = Vector3.Lerp(departureMapObj.upperPoint.position, arriveMapObj.upperPoint.position, perc);
                WorldMapView.Ins.SetPlayerInPosition(playerPos);
            }
        }
    }

    internal void OnTouch (Vector2 position)
    {     
        MapObj mapObj = GetMapOnTouch(position);

        // Taps that hit no map location raycast to null and are ignored.
        if (mapObj != null)
        {
            PlayerJourney jour = PlayerSave.Ins.GetPlayerJourney();
            if (jour.IsActive())
            {
                if (mapObj.GetMapID() == jour.arriveMapID)
                {
                }
            }
            else
            {
                // When the player is idle, tapping the map they stand on does nothing; any other
                // map opens its info panel.
                if (mapObj.GetMapID() != jour.arriveMapID)
                    ShowMapInfo(mapObj.GetMapID());
            }
        }
    }

    public void OnClickSpeedUp()
    {
        PlayerJourney jour = PlayerSave.Ins.GetPlayerJourney();

        // During an active journey RunTo ignores this argument and speeds up the current trip.
        RunTo(jour.arriveMapID);
    }

    internal void OnClickEnter()
    {
        PlayerJourney jour = PlayerSave.Ins.GetPlayerJourney();
        // Entering a map is only allowed once the player has arrived.
        if (jour.IsActive())
            return;
        
        EventManager.fire(GameEvent.Input_EnterMap.ToString(), jour.arriveMapID);
    }


    void ShowMapInfo (CydaFen.ObjID mapID)
    {
        WorldMapView.Ins.ShowMapInfo(mapID);
    }

    internal void PlayerWalkTo (CydaFen.ObjID mapID)
    {
        // A walk always starts from the map the player last arrived at, and a new walk cannot
        // start while one is under way.
        PlayerJourney jour = PlayerSave.Ins.GetPlayerJourney();
        if (jour.IsActive())
            return;

        float flat_dst = GetFlatDst(jour.arriveMapID, mapID);        
        int timeCost = CalTimeCost(flat_dst);
        long now = GameUtil.Ins.GetCachedNetTime(); 

        // isWalking true is what makes One1Second offer the speed-up button and show the remaining
        // time.
        UpdateJourney(jour, jour.arriveMapID, mapID, now, now + timeCost, true);

        ShowGuildLine(jour);

        OnPlayerStartedToMoveMap();

        PlayerSave.Ins.ScheduleSave();

        WorldMapView.Ins.HideEnter();
    }

    private void OnPlayerStartedToMoveMap()
    {
        Evt.Ins.Fire(GameEvent.OnPlayerMoveToMap.ToString());
    }

    public int CalGasCost (int walkTime)
    {
        // The cost never drops below 1, so even a zero-length trip uses some fuel.
        return (int) Mathf.Max (walkTime * Config.gasCostPerUnit, 1);
    }

    public int CalEnergyCost (float dst)
    {
        int timeCost = CalTimeCost(dst);
        return (int)Mathf.Max (timeCost * Config.energyCostPerUnit, 1);
    }

    public int CalEnergyCost (int timeCost)
    {        
        return (int)Mathf.Max (timeCost * Config.energyCostPerUnit, 1);
    }

    /// <summary>
    /// The minimum of 1 keeps a drive from arriving at the same instant it starts.
    /// </summary>
    int CalDriveTime (int walkTime)
    {
        return Mathf.Max (1, (int)(walkTime * Config.timeReduceWhenDrive));
    }

    public void RunTo(CydaFen.ObjID mapID)
    {
        long now = GameUtil.Ins.GetCachedNetTime();
        PlayerJourney jour = PlayerSave.Ins.GetPlayerJourney();


        int timeCostBetweenArriveToMapID = -1;
        long newDepartureTime = -1;
        CydaFen.ObjID newDepartureMapID ;
        CydaFen.ObjID newArriveMapID ;

        // A running journey keeps its departure map and departure time, and only its arrival is
        // pulled forward. For example, 40 seconds left with a run factor of 0.5 makes it arrive 20
        // seconds from now.
        if( jour.IsActive() )
        {
            timeCostBetweenArriveToMapID = (int)(jour.arriveTime - now);

            newDepartureMapID = jour.departureMapID;
            newArriveMapID = jour.arriveMapID;
            newDepartureTime = jour.depatureTime;
        }
        else
        {
            float flat_dst = GetFlatDst(jour.departureMapID, mapID);
            timeCostBetweenArriveToMapID = CalTimeCost(flat_dst);

            newDepartureMapID = jour.arriveMapID;
            newArriveMapID = mapID;
            newDepartureTime = now;
        }


        long arriveTime = now + CalRunTime(timeCostBetweenArriveToMapID);

        // Energy is priced on the walking time that remains, not on the shorter run time.
        int toRunEnergyCost = CalEnergyCost(timeCostBetweenArriveToMapID);
        // The check comes before any change, so a failed run leaves the journey, energy and views
        // as they were.
        if(PlayerSave.Ins.GetCurrentEnergy() < toRunEnergyCost)
        {
            Crl<Notice>.Ins.ShowNotice("Insufficient Energy");
            return;
        }

        if (toRunEnergyCost > 0)
        {
            GlobalController.Ins.LostEnergy(toRunEnergyCost);

            WorldMapView.Ins.HideSpeedUp();
            WorldMapView.Ins.HideEnter();
            WorldMapView.Ins.HideTravelTime();
        }
        
        // isWalking false stops One1Second from offering another speed-up for this trip.
        UpdateJourney(jour, newDepartureMapID, newArriveMapID, newDepartureTime, arriveTime, false);

        ShowGuildLine(jour);

        OnPlayerStartedToMoveMap();

        PlayerSave.Ins.ScheduleSave();
    }

    public void DriveTo (CydaFen.ObjID mapID, BaseSave usingVehicle)
    {
        long now = GameUtil.Ins.GetCachedNetTime();
        PlayerJourney jour = PlayerSave.Ins.GetPlayerJourney();

        int timeCostBetweenArriveToMapID = -1;
        long newDepartureTime = -1;
        CydaFen.ObjID newDepartureMapID;
        CydaFen.ObjID newArriveMapID;

        // Uses the same remaining-time rules as RunTo, but shortens the trip by the drive factor
        // instead.
        if (jour.IsActive())
        {
            timeCostBetweenArriveToMapID = (int)(jour.arriveTime - now);

            newDepartureMapID = jour.departureMapID;
            newArriveMapID = jour.arriveMapID;
            newDepartureTime = jour.depatureTime;
        }
        else
        {
            float flat_dst = GetFlatDst(jour.departureMapID, mapID);
            timeCostBetweenArriveToMapID = CalTimeCost (flat_dst);

            newDepartureMapID = jour.arriveMapID;
            newArriveMapID = mapID;
            newDepartureTime = now;
        }


        long arriveTime = now + CalDriveTime(timeCostBetweenArriveToMapID);

        int needGasCost = CalGasCost(timeCostBetweenArriveToMapID);
        // Fuel is read from and written back to this vehicle's save, and the fuel is taken before
        // the journey changes.
        int vehicleFuel = SavePropUtil.Ins.GetVehicleFuel(usingVehicle);
        if (vehicleFuel < needGasCost)
        {
            Crl<Notice>.Ins.ShowNotice(Language.Ins.Get("Insufficient Gas"));
            return;
        }

        vehicleFuel -= needGasCost;
        SavePropUtil.Ins.SetVehicleFuel(usingVehicle, vehicleFuel);

        
        WorldMapView.Ins.HideSpeedUp();
        WorldMapView.Ins.HideEnter();
        WorldMapView.Ins.HideTravelTime();

        UpdateJourney(jour, newDepartureMapID, newArriveMapID, newDepartureTime, arriveTime, false);

        ShowGuildLine(jour);

        OnPlayerStartedToMoveMap();

        PlayerSave.Ins.ScheduleSave();
    }



    float GetFlatDst (CydaFen.ObjID fromMapID, CydaFen.ObjID toMapID)
    {
        MapObj fromObj = GetMapObj(fromMapID.ToString());
        MapObj toObj = GetMapObj(toMapID.ToString());

        Vector3 fromPos = fromObj.transform.position;
        Vector3 toPos = toObj.transform.position;

        // Heights are ignored. For example, (0,5,0) to (3,0,4) gives 5, not the full 3D distance.
        fromPos.y = toPos.y = 0;

        return Vector3.Distance(fromPos, toPos);
    }

    void UpdateJourney (PlayerJourney jour, CydaFen.ObjID departureMapID, CydaFen.ObjID arriveMapID, long departureTime, long arriveTime, bool isWalking)
    {
        // RunTo and DriveTo pass a running journey's own departure time, so its progress does
        // not start over from the departure map.
        jour.depatureTime = departureTime;
        jour.arriveTime = arriveTime;
        jour.departureMapID = departureMapID;
        jour.arriveMapID = arriveMapID;
        jour.isWalking = isWalking;

        PlayerSave.Ins.ScheduleSave();
    }

    public int CalTimeCost (float dst)
    {
        // Walking time grows linearly with distance. For example, a rate of 2 turns a distance of
        // 12.5 into 25, truncated to a whole number.
        return (int)(dst * Config.walkTimeCostPerUnit);
    } 

    public int CalRunTime (int walkTime)
    {
        // For example, 25 with a factor of 0.5 gives 12. A walk time of 0 still gives 1.
        return Mathf.Max ((int)(walkTime * Config.timeReduceWhenRun), 1);
    }

    MapObj GetMapOnTouch (Vector2 position)
    {
        Ray ray = worldMapCam.ScreenPointToRay(position);
        RaycastHit hit;
        // The ray reaches 1000 units and hits only terrain. The hit collider must sit on the
        // MapObj's own transform, because a collider on a child transform will not match.
        if (Physics.Raycast(ray, out hit, 1000, terrainLayer))
        {
            if (hit.collider != null)
            {
                foreach (var iter in listMapObj)
                {
                    if (iter.transform == hit.collider.transform)
                        return iter;
                }
            }
        }
        return null;
    }

    void Start()
    {
        // Before bootstrap has loaded, Start queues itself as a callback and runs again once
        // bootstrap is ready.
        if (GlobalController.Ins.IsBootStrapLoaded == false)
        {
            GlobalController.Ins.AddOnBootStrapLoaded(() =>
            {
                Start();
            });
            return;
        }

        terrainLayer = 1 << LayerMask.NameToLayer(CydaFen.Const.LAYERNAME_TERRAIN);
        int ground_layer = 1 << LayerMask.NameToLayer(CydaFen.Const.LAYERNAME_GROUND);
        worldDrag.Init(ground_layer);
        AddViewToCanvas();
        Destroy(fakeCavas);
        listMapObj = GameUtil.FindAllGameObjectWithTag<MapObj>(TagFrenzy.Tags.WorldMapObj);

        List<GameObject> listObj = TagFrenzy.MultiTag.FindGameObjectsWithTags(TagFrenzy.Tags.MarkPoint, TagMatch.Or);
        List<Transform> listCrash = new List<Transform>();
        foreach( var obj in listObj )
        {
            if( obj.name.Contains("CrashSite"))
            {
                listCrash.Add(obj.transform);
            }
        }
       
        // Random.Range with integers excludes the upper bound, so rand is a valid index into
        // listCrash.
        int rand = UnityEngine.Random.Range(0, listCrash.Count);
        UnityEngine.Object loaded = ResLoader.Ins.Load<UnityEngine.Object>(Mapping.Ins.GetPrefabResPathFor(ObjID.CrashSite, ObjPath.WorldMap, BuildVarID.None));
        MapObj crashSiteObj = (Instantiate(loaded) as UnityEngine.GameObject).GetComponent<MapObj>();
        crashSiteObj.transform.position = listCrash[rand].position;
        crashSiteObj.transform.localRotation = listCrash[rand].localRotation;
        // The crash site is added so that it can be found by name or ID and tapped like any other
        // map.
        listMapObj.Add(crashSiteObj);


        PlayerJourney jour = PlayerSave.Ins.GetPlayerJourney();


        // Places the player marker and guide line from the saved journey, whether it is active or
        // idle.
        ShowGuildLine(jour);

        Crl<SoundPlayer>.Ins.AttachTo(worldMapCam.transform);

    }


    void OnDestroy()
    {
        // The view was moved under the shared canvas layer, so it does not go away with this
        // object and has to be destroyed here.
        RemoveViewFromCanvas();
        EventManager.removeListener(GameEvent.One1Second.ToString(), One1Second);
    }

    void One1Second(System.Object obj)
    {
        long now = GameUtil.Ins.GetCachedNetTime();
        TimeMarker marker = PlayerSave.Ins.GetTimeMaker();
        if (marker.energyMileStone > now)
        {
            marker.energyMileStone = -1;
        }
        PlayerJourney jour = PlayerSave.Ins.GetPlayerJourney();
        MapCfg cfg = Config.Get<MapCfg>(jour.arriveMapID);
        MapObj arriveMapObj = GetMapObj (jour.arriveMapID.ToString());
        MapObj departureMapObj = GetMapObj(jour.departureMapID.ToString());

        if (jour.IsActive())
        {            
            // Arrival is detected here at most once per second, while Update only moves the
            // marker.
            if (now >= jour.arriveTime)
            {
                // arrive
                jour.SetFinish();
                WorldMapView.Ins.SetPlayerInPosition(arriveMapObj.upperPoint.position);

                WorldMapView.Ins.HideSpeedUp();
                WorldMapView.Ins.ShowEnter(arriveMapObj.transform);

                ShowGuildLine(jour);

                // Sets both departure and arrival to the reached map with times of -1, so later
                // walks start from here.
                UpdateJourney(jour, jour.arriveMapID, jour.arriveMapID, -1, -1, false);

                WorldMapView.Ins.HideTravelTime();
            }
            else
            {
                
                if (jour.isWalking)
                {
                    // For example, 30 seconds left prices the speed-up at CalEnergyCost(30), the
                    // same energy a run would charge now.
                    int remainTime = (int)(jour.arriveTime - now);
                    WorldMapView.Ins.ShowSpeedUp(CalEnergyCost (remainTime), arriveMapObj);
                    WorldMapView.Ins.ShowTravelTime(remainTime);
                }
            }
        }


        long zombieHordArriveTime = PlayerSave.Ins.GetZombieHordArriveTime();
        // Becomes negative once the horde's arrival time has passed.
        int zombieTimeLeft = (int)(zombieHordArriveTime - now);
        WorldMapView.Ins.UpdateZombieHordTravelTime(zombieTimeLeft);
    }

    /// <summary>
    /// Matches by map ID. The string overload below matches mapName, and the callers that pass
    /// ID.ToString() use that one.
    /// </summary>
    public MapObj GetMapObj(CydaFen.ObjID mapID)
    {
        foreach (var m in listMapObj)
        {
            if (m.GetMapID() == mapID)
                return m;
        }
        return null;
    }

    Vector3 GetTerrainPos (Vector2 pos2D)
    {
        RaycastHit hit;
        // Casts straight down from a height of 100, with pos2D.y used as world z. If nothing is
        // hit, the default hit point is the zero vector.
        Physics.Raycast(new Vector3(pos2D.x, 100, pos2D.y), Vector3.down, out hit, 1000, 1 << LayerMask.NameToLayer(CydaFen.Const.LAYERNAME_GROUND));
        return hit.point;
    }

    void ShowGuildLine (PlayerJourney jour)
    {
        // When idle, the player stands on the arrival map's upper point and the enter button is
        // shown there.
        if (jour.IsActive() == false)
        {
            MapObj arriveMap = GetMapObj(jour.arriveMapID.ToString());
            WorldMapView.Ins.SetPlayerInPosition(arriveMap.upperPoint.position);
            WorldMapView.Ins.ShowEnter(GetMapObj(jour.arriveMapID).transform);
            guildLine.gameObject.SetActive(false);
        }
        else
        {
            MapObj departMap = GetMapObj(jour.departureMapID.ToString());
            MapObj arriveMap = GetMapObj(jour.arriveMapID.ToString());
            guildLine.gameObject.SetActive(true);
            // The line runs between the map transforms themselves, while the player marker uses
            // their upper points.
            guildLine.StartPoint = departMap.transform.position;
            guildLine.EndPoint = arriveMap.transform.position;
        }
    }

    MapObj GetMapObj (string mapName)
    {
        foreach (var m in listMapObj)
        {
            if (m.mapName == mapName)
                return m;
        }
        return null;
    }

    void AddViewToCanvas()
    {
        // Reparents the view into the global canvas layer while keeping its RectTransform layout.
        Utils.SetParentRecTransformIntact(worldMapView.transform, GlobalEnv.Ins.layer1);
    }

    void RemoveViewFromCanvas()
    {
        Destroy(worldMapView.gameObject);
    }

    void OnOrientation(System.Object obj)
    {
        UnityEngine.EventSystems.PointerEventData arg = obj as UnityEngine.EventSystems.PointerEventData;        
        // Sends the pointer data from the drag event on to the drag handler, which was set up with
        // the ground layer in Start.
        worldDrag.OnDrag(arg);
    }
}
