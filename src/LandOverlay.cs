/*
 * While enabled, places a cell marker on every grid cell occupied by each land object reported
 * through AskForLandObjInfo. Positions and sizes arrive as two parallel lists. Each footprint is
 * turned into a corner cell and a rectangle of cells, and each cell gets a marker at its grid
 * position just above the ground. All markers are destroyed on disable or destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LandOverlay : MonoBehaviour
{
    List<GameObject> listCellCreated = new List<GameObject>();

    private void OnEnable()
    {
        UnityEngine.Object resCell = AutoGenManagers<ResMan>.Ins.LoadOrGet("Fx/Cell", CydaFen.ResGroupID.Building.ToString());
       object data= Req.Ins.Get(CydaFen.GameEvent.AskForLandObjInfo.ToString());

        object[] arrData = data as object[];
        List<Vector3> listPos = arrData[0] as List<Vector3>;
        List<Vector2Int> listSize = arrData[1] as List<Vector2Int>;
        for (int i = 0; i < listPos.Count; i++)
        {
            Vector3 pos = listPos[i];
            Vector2Int size = listSize[i];
            Vector2Int corner = GetCornerCell(pos, size);
            List<Vector2Int> listCell = GetCells(size, corner);
            foreach (Vector2Int cell in listCell)
            {
                CellView cellView = (Instantiate(resCell) as GameObject).GetComponent<CellView>();
                listCellCreated.Add(cellView.gameObject);
                Vector3 posCell = AutoGenManagers<LandCellCrl>.Ins.GetCellPosition(cell);
                posCell.y = 0.01f;
                cellView.transform.position = posCell;
            }
        }
    }

    public List<Vector2Int> GetCells(Vector2Int size,Vector2Int corner)
    {
        List<Vector2Int> list=new List<Vector2Int>();
        // Rows run along x and columns along y from the corner; for example, size (2,3) at corner
        // (4,1) gives cells (4,1) through (5,3), six in all.
        for (int row = corner.x; row < corner.x + size.x; row++)
        {
            for (int col = corner.y; col < corner.y + size.y; col++)
            {
                Vector2Int pos = new Vector2Int(row, col);
                list.Add(pos);
            }
        }
        return list;
    }

    public Vector2Int GetCornerCell(Vector3 pos3D,Vector2Int size)
    {
        // Centres the footprint on the position and casts to int, which truncates toward zero: x
        // 10.2 with size 3 gives (int)8.7 = 8, while negative results round up.
        return new Vector2Int((int)(pos3D.x - size.x * 0.5f), (int)(pos3D.z - size.y * 0.5f));
    }

    void ReleaseAsset()
    {
        foreach (GameObject tile in listCellCreated)
        {
            DestroyImmediate(tile);
        }
            // Cleared after destroying, so a re-enable starts with an empty list and the OnDestroy
            // that follows OnDisable finds nothing left to remove.
            listCellCreated.Clear();
    }

    private void OnDisable()
    {
       ReleaseAsset();
    }

    private void OnDestroy()
    {
        ReleaseAsset();
    }
}
