/*
 * Keeps the current map's saved state and the cells its structures occupy in step with the objects
 * in the scene. Start waits for the bootstrap, then either spawns, places and saves a fresh set of
 * objects or rebuilds the saved ones through LandView. It then spawns the player and camera and
 * registers request handlers that answer queries about the objects LandView tracks. AddStructure,
 * Delete and ReplaceLandObj update the map save and the occupied-cell list together, and each
 * schedules a save through PlayerSave. The remaining methods pick random cells or show and hide
 * cell markers through LandView.
 */
using UnityEngine;
using System.Collections.Generic;

public class LandCrl : MonoBehaviour
{
    public static LandCrl Ins;
    public string mapID;
    MapSave curMapSave;
    /// <summary>
    /// Cells covered by placed structures. This is a list, not a set, so a cell added twice stays
    /// listed until it has been removed twice.
    /// </summary>
    List<Vector2Int> listOccupiedCell = new List<Vector2Int>();
    [HideInInspector] public Transform mainCharTF;
    [HideInInspector] public Transform tpsCamTF;
    void Awake()
    {
        Ins = GetComponent<LandCrl>();
    }

    void Start()
    {
        // Until the bootstrap has loaded, Start re-queues itself as a callback and returns, so the
        // setup below only runs once the bootstrap is ready.
        if (!GlobalController.Ins.IsBootStrapLoaded)
        {
            GlobalController.Ins.AddOnBootStrapLoaded(() =>
            {
                Start();
            });
            return;
        }

        // mapID must be an exact ObjID name, because Enum.Parse throws otherwise.
        CydaFen.ObjID mapIDEnum = (CydaFen.ObjID)System.Enum.Parse(typeof(CydaFen.ObjID), mapID);
        curMapSave = PlayerSave.Ins.GetMapSave(mapIDEnum);
        // No save exists for this map yet. A fresh object set is spawned and stored in a new
        // MapSave and in the player's map list. The objects are then created, placed and
        // initialised with OnCreate_ before a save is scheduled.
        if (curMapSave == null)
        {
            curMapSave = MapSave.Create(mapIDEnum);

            List<BaseSave> listBS = SpawnListBSFromMap(mapIDEnum);
            foreach (BaseSave spawnBS in listBS)
            {
                curMapSave.AddSave(spawnBS);
            }
            List<MapSave> listMapSave = PlayerSave.Ins.GetListMapSave();
            listMapSave.Add(curMapSave);

            List<GameObject> listGO = LandView.Ins.CreateGOFromListBS(listBS);
            LandView.Ins.SetPositionFor(listGO, listBS);
            // CreateGOFromListBS keeps the order of listBS, so listGO[i] belongs to listBS[i].
            for (int i = 0; i < listGO.Count; i++)
            {
                LandView.Ins.NotifyLandObjCrl(listGO[i], listBS[i]);
            }
            PlayerSave.Ins.ScheduleSave();
        }
        else
        {
            // Dead zombies in the player home are dropped from the save before loading. The loop
            // walks backwards so that RemoveAt does not shift entries that are still to be
            // visited.
            if (curMapSave.objID == CydaFen.ObjID.PlayerHome)
            {
                List<BaseSave> listExisting = curMapSave.listBaseSave;
                if (listExisting.Count > 0)
                {
                    for (int i = listExisting.Count - 1; i >= 0; i--)
                    {
                        BaseSave bs = listExisting[i];
                        TagCfg cfg = GameUtil.Ins.GetCfg<TagCfg>(bs);
                        if (cfg != null && cfg.IsTag(CydaFen.ObjTag.Zombie))
                        {
                            int hp = SavePropUtil.Ins.GetHP(bs);
                            if (hp <= 0)
                            {
                                listExisting.RemoveAt(i);
                            }
                        }
                    }
                }
            }
            // Saved objects are loaded with createOrLoad set to false, so LoadData_ runs instead
            // of OnCreate_, and no new position is picked for them.
            List<GameObject> listGO = LandView.Ins.CreateGOFromListBS(curMapSave.listBaseSave);
            for (int i = 0; i < listGO.Count; i++)
            {
                LandView.Ins.NotifyLandObjCrl(listGO[i], curMapSave.listBaseSave[i], false);
            }
        }

        if (curMapSave.objID == CydaFen.ObjID.PlayerHome)
        {
            //Construct occupied cells based on structures in player home
            foreach (BaseSave bs in curMapSave.listBaseSave)
            {
                // Objects without a GeometryCfg add no cells, because GetCells returns an empty
                // list for them.
                AddOccupiedCells(GetCells(bs));
            }
        }

        mainCharTF = Instantiate(ResLoader.Ins.Load<GameObject>("Avatar/MainPlayerCharacter", true)).transform;
        // The entrance comes from the AskForEntraceTF handler, which LandView registers in its
        // Start, and the player is placed on it.
        Transform entranceTF = (Transform)Req.Ins.Get(CydaFen.GameEvent.AskForEntraceTF.ToString());
        mainCharTF.position = entranceTF.position;

        tpsCamTF = Instantiate(ResLoader.Ins.Load<GameObject>("Avatar/TPSCamera", true)).transform;

        Crl<SoundPlayer>.Ins.AttachTo(mainCharTF);

        // OnPlayerAtHome is deferred through Invoker.invokeLaterFrame rather than fired straight
        // away.
        Invoker.invokeLaterFrame(() =>
        {
            if (curMapSave.objID == CydaFen.ObjID.PlayerHome)
            {
                Evt.Ins.Fire(CydaFen.GameEvent.OnPlayerAtHome.ToString());
            }
        });
        // These handlers are registered only after the objects above exist, so their answers
        // reflect the loaded map.
        Req.Ins.RegisterHandle(CydaFen.GameEvent.AskForLandObjInfo.ToString(), OnAskForLandObjInfo, this.gameObject);
        Req.Ins.RegisterHandle(CydaFen.GameEvent.AskForMineOnMap.ToString(), OnAskForMineOnMap, this.gameObject);
        Req.Ins.RegisterHandle(CydaFen.GameEvent.AskForZombieOnMap.ToString(), OnAskForZombieOnMap, this.gameObject);
    }
    /// <summary>
    /// Returns the transforms of zombies whose HP is above 0. It returns null rather than an empty
    /// list when LandView tracks no objects at all, and an empty list when there are objects but no
    /// living zombies.
    /// </summary>
    object OnAskForZombieOnMap(object[] data)
    {
        var allLandObj = LandView.Ins.GetListLandObj();
        List<Transform> listTF = allLandObj.Count > 0 ? new List<Transform>() : null;
        foreach (var landObj in allLandObj)
        {
            var tagCfg = GameUtil.Ins.GetCfg<TagCfg>(landObj.baseSave);
            if (tagCfg != null && tagCfg.IsTag(CydaFen.ObjTag.Zombie))
            {
                int hp = SavePropUtil.Ins.GetHP(landObj.baseSave);
                if (hp > 0)
                {
                    listTF.Add(landObj.landObjCrl.transform);
                }
            }
        }
        return listTF;
    }
    object OnAskForMineOnMap(object[] data)
    {
        // data[0] must be a List<CydaFen.ObjID>. Every tracked object whose objID is in that list
        // is returned, in LandView's list order.
        List<CydaFen.ObjID> listObjID = data[0] as List<CydaFen.ObjID>;
        List<Transform> listTF = new List<Transform>();
        var allLandObj = LandView.Ins.GetListLandObj();
        foreach (var landObj in allLandObj)
        {
            if (listObjID.Contains(landObj.baseSave.objID))
            {
                listTF.Add(landObj.landObjCrl.transform);
            }
        }
        return listTF;
    }
    /// <summary>
    /// Returns object[] { positions, sizes } as two parallel lists. They cover only objects that
    /// have a GeometryCfg, with sizes in cells adjusted for each object's Y rotation.
    /// </summary>
    object OnAskForLandObjInfo(object[] data)
    {
        List<Vector3> listPos = new List<Vector3>();
        List<Vector2Int> listSize = new List<Vector2Int>();
        var allLandObj = LandView.Ins.GetListLandObj();
        foreach (var landObj in allLandObj)
        {
            var geoCfg = GameUtil.Ins.GetCfg<GeometryCfg>(landObj.baseSave);
            if (geoCfg != null)
            {
                listPos.Add(landObj.landObjCrl.transform.position);
                float rotY = landObj.landObjCrl.transform.rotation.eulerAngles.y;
                // Near 90 or 270 degrees (eulerAngles are never negative) the width and height are
                // swapped.
                if ((rotY >= 89f && rotY <= 91f) || (rotY >= 269f && rotY <= 271f))
                {
                    // For example, cellW 2 and cellH 3 give (2,3) at 90 degrees and (3,2) at 0 or
                    // 180 degrees. Any angle outside the two windows counts as unrotated.
                    listSize.Add(new Vector2Int(geoCfg.cellW, geoCfg.cellH));
                }
                else
                {
                    listSize.Add(new Vector2Int(geoCfg.cellH, geoCfg.cellW));
                }
            }
        }
        return new object[] { listPos, listSize };
    }

    /// <summary>
    /// Returns the first map with the given ObjID, or null if none matches.
    /// </summary>
    MapSave GetMapSave(List<MapSave> listMap, CydaFen.ObjID mapID)
    {
        foreach (MapSave map in listMap)
        {
            if (map.objID == mapID)
            {
                return map;
            }
        }
        return null;
    }

    /// <summary>
    /// Gathers the X and Z ranges of every RandomExclusion and RandomExclusion2 in the scene into
    /// two parallel lists, where index i of both lists describes one area. LandView.SetPositionFor
    /// appends further ranges to them as it places objects.
    /// </summary>
    public void CreateExcludeRandomRange(out List<Vector2> listRangeX, out List<Vector2> listRangeY)
    {
        RandomExclusion[] exclusions = FindObjectsOfType<RandomExclusion>();
        RandomExclusion2[] exclusions2 = FindObjectsOfType<RandomExclusion2>();
        listRangeX = new List<Vector2>();
        listRangeY = new List<Vector2>();
        foreach (RandomExclusion exclusion in exclusions)
        {
            Vector2 rangeX;
            Vector2 rangeY;
            exclusion.GetExcludeRange(out rangeX, out rangeY);
            listRangeX.Add(rangeX);
            listRangeY.Add(rangeY);
        }
        foreach (RandomExclusion2 exclusion in exclusions2)
        {
            Vector2 rangeX;
            Vector2 rangeY;
            exclusion.GetExcludeRange(out rangeX, out rangeY);
            listRangeX.Add(rangeX);
            listRangeY.Add(rangeY);
        }
    }

    /// <summary>
    /// Copies the spawned saves into a new list, so later changes to the returned list do not touch
    /// the one SpawnSettings returned.
    /// </summary>
    List<BaseSave> SpawnListBSFromMap(CydaFen.ObjID mapID)
    {
        List<BaseSave> listBSSpawned = new List<BaseSave>();
        List<BaseSave> listBS = SpawnSettings.Ins.Spawn(mapID);
        listBSSpawned.AddRange(listBS);
        return listBSSpawned;
    }
    internal void ShowGreenCell(List<Vector2Int> listCells)
    {
        LandView.Ins.ShowCells(ConvertTo3DPos(listCells), CydaFen.CellState.Green);
    }
    /// <summary>
    /// The conversion from cell to world position goes through LandBuilder.Get3DPosition, not
    /// LandCellCrl.
    /// </summary>
    protected List<Vector3> ConvertTo3DPos(List<Vector2Int> listCell)
    {
        List<Vector3> list3D = new List<Vector3>();
        foreach (var cell in listCell)
        {
            Vector3 pos = LandBuilder.Ins.Get3DPosition(cell);
            list3D.Add(pos);
        }
        return list3D;
    }

    /// <summary>
    /// Replaces any red markers shown before with one marker per occupied cell, duplicates
    /// included.
    /// </summary>
    public void ShowOccupiedCells()
    {
        LandView.Ins.ShowCells(ConvertTo3DPos(listOccupiedCell), CydaFen.CellState.Red);
    }

    public void HideGreenCell()
    {
        LandView.Ins.HideGreenCells();
    }

    public void HideAllCells()
    {
        LandView.Ins.HideAllCells();
    }

    public void AddOccupiedCells(List<Vector2Int> list)
    {
        listOccupiedCell.AddRange(list);
    }

    /// <summary>
    /// For each given cell, only the last matching entry is removed. For example, (1,2) added twice
    /// and removed once is still listed once.
    /// </summary>
    public void RemoveOccupiedCell(List<Vector2Int> list)
    {
        foreach (var cell in list)
        {
            for (int i = listOccupiedCell.Count - 1; i >= 0; i--)
            {
                var occupiedCell = listOccupiedCell[i];
                if (occupiedCell.x == cell.x && occupiedCell.y == cell.y)
                {
                    listOccupiedCell.RemoveAt(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Places a new structure whose corner is cornerCell. Its size comes from LandBuilder for objID
    /// and orientation, and the object is centered on that footprint and initialised with
    /// OnCreate_. Its cells are then marked occupied, and its save is added and scheduled before
    /// OnStructureAdded fires with the new BaseSave.
    /// </summary>
    public void AddStructure(CydaFen.ObjID objID, CydaFen.Orientation orientation, Vector2Int cornerCell, Quaternion rotation, Vector3 localScale, CydaFen.BuildVarID varID = CydaFen.BuildVarID.Original)
    {
        Vector2Int size = LandBuilder.Ins.GetSize(objID, orientation);
        Vector3 pos = LandBuilder.Ins.GetCenterPos3D(cornerCell, size);
        BaseSave bs = GameUtil.Ins.CreateEmptyBS(objID);
        SavePropUtil.Ins.SetVarID(bs, varID);
        GameObject obj = LandView.Ins.CreateGO(bs);
        obj.transform.rotation = rotation;
        obj.transform.position = pos;
        obj.transform.localScale = localScale;
        LandView.Ins.NotifyLandObjCrl(obj, bs);
        AddOccupiedCells(LandCellCrl.Ins.GetCells(size, cornerCell));
        curMapSave.AddSave(bs);
        PlayerSave.Ins.ScheduleSave();
        Evt.Ins.Fire(CydaFen.GameEvent.OnStructureAdded.ToString(), bs);
    }

    /// <summary>
    /// Derives the occupied cells from the save itself. The Position and Rotation props, which fall
    /// back to zero if absent, give a rotation-dependent size from CellObjCrl and a corner from
    /// LandCellCrl.GetCornerCell. An object without a GeometryCfg occupies no cells.
    /// </summary>
    public List<Vector2Int> GetCells(BaseSave bs)
    {
        if (GameUtil.Ins.GetCfg<GeometryCfg>(bs.objID) == null)
        {
            return new List<Vector2Int>();
        }
        Vector3 rot = bs.Get(CydaFen.SaveProp.Rotation.ToString(), default(Vector3));
        Vector3 pos = bs.Get(CydaFen.SaveProp.Position.ToString(), default(Vector3));
        Vector2Int size = AutoGenManagers<CellObjCrl>.Ins.GetSize(bs.objID, rot.y);
        Vector2Int corner = AutoGenManagers<LandCellCrl>.Ins.GetCornerCell(pos, size);
        return AutoGenManagers<LandCellCrl>.Ins.GetCells(size, corner);
    }

    /// <summary>
    /// Drops bs from the map save and frees its cells, which are recomputed from its saved Position
    /// and Rotation. The GameObject and its LandView entry are left to the caller, as
    /// ReplaceLandObj shows.
    /// </summary>
    public void Delete(BaseSave bs)
    {
        for (int i = curMapSave.listBaseSave.Count - 1; i >= 0; i--)
        {
            if (curMapSave.listBaseSave[i] == bs)
            {
                curMapSave.listBaseSave.RemoveAt(i);
                break;
            }
        }
        List<Vector2Int> cellsOccupied = GetCells(bs);
        RemoveOccupiedCell(cellsOccupied);
        curMapSave.Remove(bs);
        PlayerSave.Ins.ScheduleSave();
    }

    /// <summary>
    /// Uses the same bounds rule as LandCellCrl.IsCellOutOfBound: a size of 60 accepts coordinates
    /// -30..29.
    /// </summary>
    public bool IsCellOutOfBound(Vector2Int cell, int landX, int landZ)
    {
        int landXInt = (int)(landX * 0.5f);
        int landZInt = (int)(landZ * 0.5f);
        if (cell.x < -landXInt || cell.x >= landXInt || cell.y < -landZInt || cell.y >= landZInt)
        {
            return true;
        }
        return false;
    }

    public MapSave GetCurrentMapSave()
    {
        return curMapSave;
    }

    public List<Vector2Int> GetListOccupiedCells()
    {
        return listOccupiedCell;
    }

    /// <summary>
    /// Picks a random cell on the land's border. One axis is -1 or +1, since Random.Range(0, 2)
    /// yields 0 or 1, and the other axis is uniform. When dir is 0 the two are swapped, so the
    /// fixed edge lies on z instead of x.
    /// </summary>
    public Vector2Int GetRandomRearCell()
    {
        int dir = Random.Range(0, 2);
        float xAxis = Random.Range(0, 2) * 2 - 1;
        float zAxis = Random.Range(-1f, 1f);
        if (dir == 0)
        {
            float temp = xAxis;
            xAxis = zAxis;
            zAxis = temp;
        }
        // With a half size of 30, an edge value of +1 gives 30, one past the last in-bounds cell,
        // so it is kept at 29.
        int intX = Mathf.Min((int)(CydaFen.Const.HOMELAND_SIZE * 0.5f * xAxis), CydaFen.Const.HOMELAND_SIZE / 2 - 1);
        int intZ = Mathf.Min((int)(CydaFen.Const.HOMELAND_SIZE * 0.5f * zAxis), CydaFen.Const.HOMELAND_SIZE / 2 - 1);
        return new Vector2Int(intX, intZ);
    }

    /// <summary>
    /// Scales two uniform values by half the land size and casts each to int, which truncates
    /// toward zero. For example, with a half size of 30, -0.5 gives -15 and -0.02 gives 0.
    /// </summary>
    public Vector2Int GetRandomCell()
    {
        float xAxis = Random.Range(-1f, 1f);
        float zAxis = Random.Range(-1f, 1f);
        int intX = (int)(CydaFen.Const.HOMELAND_SIZE * 0.5f * xAxis);
        int intZ = (int)(CydaFen.Const.HOMELAND_SIZE * 0.5f * zAxis);
        return new Vector2Int(intX, intZ);
    }

    /// <summary>
    /// Swaps bs for a new object of objID at the same position and rotation; a rubble replacement
    /// also records the old objID in its save. The old GameObject and its controller are looked up
    /// before Delete and RemoveGOFromList run, because both lookups search LandView's list. The new
    /// object's cells are added before the old object's cells are removed.
    /// </summary>
    public void ReplaceLandObj(BaseSave bs, CydaFen.ObjID objID)
    {
        GameObject go = LandView.Ins.GetGOOnLand(bs);
        BaseSave newBS = GameUtil.Ins.CreateEmptyBS(objID);
        TagCfg tagCfg = GameUtil.Ins.GetCfg<TagCfg>(objID);
        if (tagCfg != null && tagCfg.IsTag(CydaFen.ObjTag.Rubble))
        {
            SavePropUtil.Ins.SetReplaceObjID(newBS, bs.objID);
        }
        curMapSave.AddSave(newBS);
        PlayerSave.Ins.ScheduleSave();
        GameObject goNew = LandView.Ins.CreateGO(newBS);
        goNew.transform.position = go.transform.position;
        goNew.transform.rotation = go.transform.rotation;
        LandView.Ins.NotifyLandObjCrl(goNew, newBS);
        AddOccupiedCells(GetCells(newBS));

        LandObjCrl landObjCrl = LandView.Ins.GetLandObjCrl(go);
        // Here the old object only plays its destroy effect. Delete then removes its save and
        // cells, and RemoveGOFromList drops it from LandView's list.
        landObjCrl.RenderDestroyFx_();
        Delete(bs);
        LandView.Ins.RemoveGOFromList(go);
    }
}
