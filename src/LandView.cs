/*
 * Tracks every object created on the land as a LandObj that pairs its save with its LandObjCrl,
 * and builds, places and looks up those objects. Each object is instantiated from a prefab path
 * chosen by its save. NotifyLandObjCrl then hands the save to the controller and runs its create
 * or load steps. SetPositionFor places freshly spawned objects on marker points or on random spots
 * outside excluded areas, and ShowCells and the Hide methods manage the red and green cell
 * markers. Changes to the tracked list are broadcast as OnListLandObjChange, and two request
 * handlers expose the entrance and an object's save.
 */
using UnityEngine;
using System.Collections.Generic;
using TagFrenzy;

/// <summary>
/// Lookups in LandView match a LandObj on either its save or its controller's GameObject.
/// </summary>
public class LandObj
{
    public BaseSave baseSave;
    public LandObjCrl landObjCrl;
    public LandObj(BaseSave bs, LandObjCrl landObjCrl)
    {
        this.baseSave = bs;
        this.landObjCrl = landObjCrl;
    }
}

public class LandView : MonoBehaviour
{
    public static LandView Ins;
    /// <summary>
    /// Holds every object made by CreateGO. Start attaches a change callback that fires
    /// OnListLandObjChange with the whole list.
    /// </summary>
    ObserverList<LandObj> listLandObj = new ObserverList<LandObj>();
    List<CellView> listRedCells = new List<CellView>();
    List<CellView> listGreenCells = new List<CellView>();
    /// <summary>
    /// Land size in world units; random positions fall within plus or minus half of each value,
    /// around the origin.
    /// </summary>
    public float landX = 60f;
    public float landZ = 60f;
    void Awake()
    {
        Ins = GetComponent<LandView>();
    }
    void Start()
    {
        listLandObj.OnChanged.Add(() =>
        {
            Evt.Ins.Fire(CydaFen.GameEvent.OnListLandObjChange.ToString(), listLandObj);
        });

        Req.Ins.RegisterHandle(CydaFen.GameEvent.AskForSaveObj.ToString(), OnAskForSaveObj, this.gameObject);
        Req.Ins.RegisterHandle(CydaFen.GameEvent.AskForEntraceTF.ToString(), OnAskForEntraceTF, this.gameObject);

    }
    /// <summary>
    /// Returns the transform of the first Entrance-tagged object, so the scene must contain one.
    /// </summary>
    object OnAskForEntraceTF(object[] data)
    {
        return MultiTag.FindGameObjectsWithTags(Tags.Entrance, TagMatch.Or)[0].transform;
    }
    /// <summary>
    /// Returns the propContainer that NotifyLandObjCrl set on the transform's LandObjCrl.
    /// </summary>
    object OnAskForSaveObj(object[] data)
    {
        Transform tf;
        Parser.GetAskForSaveObj(data, out tf);
        LandObjCrl landObjCrl = tf.GetComponent<LandObjCrl>();
        return landObjCrl.propContainer;
    }

    /// <summary>
    /// The y of the 2D result becomes world z, and the world y is 0.
    /// </summary>
    public Vector3 GetRandomPosOnLand(List<Vector2> exceptRangeX, List<Vector2> exceptRangeY)
    {
        Vector2 vec = Utils.RandomPointExcept(-landX * 0.5f, landX * 0.5f, -landZ * 0.5f, landZ * 0.5f, exceptRangeX, exceptRangeY);
        Vector3 pos = new Vector3(vec.x, 0, vec.y);
        return pos;
    }
    /// <summary>
    /// listGO and listBS are parallel lists. Loot boxes take shuffled crate points, and zombies
    /// take zombie spawn points in order, until the matching point list runs out. Everything else,
    /// along with any overflow, goes to a random spot outside the exclusion ranges, snapped to the
    /// cell grid when the object has a GeometryCfg.
    /// </summary>
    public void SetPositionFor(List<GameObject> listGO, List<BaseSave> listBS)
    {
        List<Vector2> listRangeX;
        List<Vector2> listRangeY;
        LandCrl.Ins.CreateExcludeRandomRange(out listRangeX, out listRangeY);

        List<Vector3> listPosCrate = GetListPos("CratePoints");
        List<Vector3> listPosZSpawn = GetListPos("ZSpawnPoints");
        listPosCrate.Shuffle();

        int useCrateIdx = 0;
        int useZSpawnIdx = 0;

        for (int i = 0; i < listGO.Count; i++)
        {
            BaseSave bs = listBS[i];
            GameObject go = listGO[i];
            TagCfg tagCfg = GameUtil.Ins.GetCfg<TagCfg>(bs);
            Vector3 pos = Vector3.zero;
            bool isNav = false;
            if (tagCfg != null && tagCfg.IsTag(CydaFen.ObjTag.LootBox) && useCrateIdx < listPosCrate.Count)
            {
                pos = listPosCrate[useCrateIdx];
                useCrateIdx += 1;
            }
            else if (tagCfg != null && tagCfg.IsTag(CydaFen.ObjTag.Zombie) && useZSpawnIdx < listPosZSpawn.Count)
            {
                isNav = true;
                pos = listPosZSpawn[useZSpawnIdx];
                useZSpawnIdx += 1;
            }
            else
            {
                pos = GetRandomPosOnLand(listRangeX, listRangeY);
                GeometryCfg geoCfg = GameUtil.Ins.GetCfg<GeometryCfg>(bs.objID);
                if (geoCfg != null)
                {
                    pos = LandCellCrl.Ins.GetCenterPosition(pos, geoCfg.GetSize()); // size
                }
            }
            if (isNav)
            {
                // Zombies placed on spawn points are moved with NavMeshAgent.Warp. Zombies placed
                // at random use transform.position instead, because isNav stays false for them.
                go.GetComponent<UnityEngine.AI.NavMeshAgent>().Warp(pos);
            }
            else
            {
                go.transform.position = pos;
            }
            go.transform.rotation = Quaternion.Euler(0, Random.Range(0f, 360f), 0);
            // Each placed object's own RandomExclusion range is appended, so later random
            // placements in this loop avoid it.
            ConstructExludeRange(go, listRangeX, listRangeY);
        }
    }

    /// <summary>
    /// The prefab must carry a LandObjCrl, because later lookups dereference the stored controller.
    /// Adding to listLandObj runs the change callback attached in Start.
    /// </summary>
    public GameObject CreateGO(BaseSave bs)
    {
        string path = GetPrefabPath(bs);
        GameObject go = Instantiate(ResLoader.Ins.Load<GameObject>(path, true));
        LandObj landObj = new LandObj(bs, go.GetComponent<LandObjCrl>());
        listLandObj.Add(landObj);
        return go;
    }

    /// <summary>
    /// propContainer is set first so that OnCreate_ (for new objects) or LoadData_ (for saved ones)
    /// can use it. OnDeployOnLand_ runs after either.
    /// </summary>
    public void NotifyLandObjCrl(GameObject go, BaseSave bs, bool createOrLoad = true)
    {
        LandObjCrl crl = go.GetComponent<LandObjCrl>();
        crl.propContainer = bs;
        if (createOrLoad)
        {
            crl.OnCreate_();
        }
        else
        {
            crl.LoadData_();
        }
        crl.OnDeployOnLand_();
    }

    public List<GameObject> CreateGOFromListBS(List<BaseSave> listBS)
    {
        List<GameObject> listGO = new List<GameObject>();
        foreach (BaseSave bs in listBS)
        {
            listGO.Add(CreateGO(bs));
        }
        return listGO;
    }

    /// <summary>
    /// Original and None both resolve to the None variant path, and any other variant is passed
    /// through unchanged. The object must have a TagCfg, since that supplies the ObjPath.
    /// </summary>
    private string GetPrefabPath(BaseSave bs)
    {
        string path = string.Empty;

        CydaFen.BuildVarID varID = SavePropUtil.Ins.GetVarID(bs);
        CydaFen.ObjPath objPath = GameUtil.Ins.GetCfg<TagCfg>(bs).Get(CydaFen.ObjPath.None);
        if (varID == CydaFen.BuildVarID.None || varID == CydaFen.BuildVarID.Original)
        {
            path = Mapping.Ins.GetPrefabResPathFor(bs.objID, objPath, CydaFen.BuildVarID.None);
        }
        else
        {
            path = Mapping.Ins.GetPrefabResPathFor(bs.objID, objPath, varID);
        }
        return path;
    }

    /// <summary>
    /// GetComponentInChildren also checks go itself, and an object with no RandomExclusion adds
    /// nothing.
    /// </summary>
    private void ConstructExludeRange(GameObject go, List<Vector2> listRangeX, List<Vector2> listRangeZ)
    {
        RandomExclusion exclusion = go.GetComponentInChildren<RandomExclusion>();
        if (exclusion != null)
        {
            Vector2 rangeX;
            Vector2 rangeZ;
            exclusion.GetExcludeRange(out rangeX, out rangeZ);
            listRangeX.Add(rangeX);
            listRangeZ.Add(rangeZ);
        }
    }

    /// <summary>
    /// Returns the world positions of the direct children of the named container, found under the
    /// first MarkPoint-tagged object. The list is empty when that object has no children or the
    /// container is not found.
    /// </summary>
    private List<Vector3> GetListPos(string container)
    {
        List<Vector3> listPos = new List<Vector3>();
        Transform markPoint = MultiTag.FindGameObjectsWithTags(Tags.MarkPoint, TagMatch.Or)[0].transform;
        if (markPoint != null && markPoint.childCount > 0)
        {
            Transform pointsContainer = Utils.FindDeepChild(markPoint, container);

            if (pointsContainer != null)
            {
                foreach (Transform tf in pointsContainer)
                {
                    listPos.Add(tf.position);
                }
            }
        }

        return listPos;
    }

    public ObserverList<LandObj> GetListLandObj()
    {
        return listLandObj;
    }

    public BaseSave GetBaseSaveOnLand(GameObject go)
    {
        foreach (LandObj landObj in listLandObj)
        {
            if (landObj.landObjCrl.gameObject == go)
            {
                return landObj.baseSave;
            }
        }
        return null;
    }

    public GameObject GetGOOnLand(BaseSave bsOnland)
    {
        foreach (LandObj landObj in listLandObj)
        {
            if (landObj.baseSave == bsOnland)
            {
                return landObj.landObjCrl.gameObject;
            }
        }
        return null;
    }

    public LandObjCrl GetLandObjCrl(GameObject go)
    {
        foreach (LandObj landObj in listLandObj)
        {
            if (landObj.landObjCrl.gameObject == go)
            {
                return landObj.landObjCrl;
            }
        }
        return null;
    }

    /// <summary>
    /// Removes the last entry for gameObj from the list only; the GameObject itself is not
    /// destroyed here.
    /// </summary>
    public void RemoveGOFromList(GameObject gameObj)
    {
        for (int i = listLandObj.Count - 1; i >= 0; i--)
        {
            if (listLandObj[i].landObjCrl.gameObject == gameObj)
            {
                listLandObj.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// cellState must be Red or Green. Markers of that color shown earlier are destroyed first, so
    /// each call replaces the whole set, and each new marker is lifted to y 0.01.
    /// </summary>
    internal void ShowCells(List<Vector3> cell3DPos, CydaFen.CellState cellState)
    {
        List<CellView> targetListCells = null;
        if (cellState == CydaFen.CellState.Red)
        {
            targetListCells = listRedCells;
        }
        else if (cellState == CydaFen.CellState.Green)
        {
            targetListCells = listGreenCells;
        }

        foreach (var cell in targetListCells)
        {
            Destroy(cell.gameObject);
        }
        targetListCells.Clear();

        for (int i = 0; i < cell3DPos.Count; i++)
        {
            Vector3 pos = cell3DPos[i];
            var cellView = (Instantiate(ResLoader.Ins.Load<Object>("Fx/Cell", true)) as GameObject).GetComponent<CellView>();
            pos.y = 0.01f;
            cellView.transform.position = pos;
            if (cellState == CydaFen.CellState.Red)
            {
                cellView.SetRed();
            }
            else if (cellState == CydaFen.CellState.Green)
            {
                cellView.SetGreen();
            }
            targetListCells.Add(cellView);
        }
    }

    internal void HideGreenCells()
    {
        foreach (var cell in listGreenCells)
        {
            Destroy(cell.gameObject);
        }

        listGreenCells.Clear();
    }

    /// <summary>
    /// Clears the green markers first, then the red ones.
    /// </summary>
    internal void HideAllCells()
    {
        HideGreenCells();
        foreach (var cell in listRedCells)
        {
            Destroy(cell.gameObject);
        }
        listRedCells.Clear();
    }

    public int GetListRedCellCount()
    {
        if (listRedCells == null)
        {
            return 0;
        }
        return listRedCells.Count;
    }
}
