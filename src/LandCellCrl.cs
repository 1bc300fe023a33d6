/*
 * Converts between world positions and one-unit grid cells on the XZ plane: GetCell floors a
 * position to a cell, GetCellPosition returns a cell's center, and GetCornerCell, GetCells and
 * GetCenterPosition map a multi-cell footprint between its corner cell, its list of cells and its
 * center point. The eight neighbour getters step one cell in a direction, with +y as top and +x as
 * right. Each returns CydaFen.Const.nullVec2 instead of a cell that IsCellOutOfBound rejects for
 * the given land size.
 */
using UnityEngine;
using System.Collections.Generic;

public class LandCellCrl : AutoGenManagers<LandCellCrl>
{
    private const int landW = 60;
    private const int landH = 60;

    /// <summary>
    /// Snaps a world position to the center of the cell that contains it. For example, (2.7, 5,
    /// 1.2) gives cell (2, 1) and then (2.5, 0, 1.5); the input y is always replaced by 0.
    /// </summary>
    public Vector3 GetCellPosition(Vector3 position)
    {
        Vector2Int cell = GetCell(position);
        return GetCellPosition(cell);
    }

    public Vector2Int GetCell(Vector3 coord3D)
    {
        // Cells are one world unit wide; negative coordinates are floored so that -0.3 lands in
        // cell -1, not 0, and an exact negative integer like -2.0 stays cell -2.
        int x = coord3D.x >= 0 ? (int)coord3D.x : (int)Mathf.Floor(coord3D.x);
        int z = coord3D.z >= 0 ? (int)coord3D.z : (int)Mathf.Floor(coord3D.z);

        return new Vector2Int(x, z);
    }

    public Vector3 GetCellPosition(Vector2Int cell)
    {
        return new Vector3(cell.x + 0.5f, 0f, cell.y + 0.5f);
    }

    /// <summary>
    /// Lists size.x by size.y cells starting at corner, with x in the outer loop. For example, size
    /// (2,1) at corner (3,4) gives (3,4) then (4,4). A zero or negative size gives an empty list.
    /// </summary>
    public List<Vector2Int> GetCells(Vector2Int size, Vector2Int corner)
    {
        List<Vector2Int> list = new List<Vector2Int>();
        for (int i = corner.x; i < corner.x + size.x; i++)
        {
            for (int j = corner.y; j < corner.y + size.y; j++)
            {
                Vector2Int cell = new Vector2Int(i, j);
                list.Add(cell);
            }
        }

        return list;
    }

    /// <summary>
    /// Moves the footprint's center back by half its size and casts each axis to int. For example,
    /// center (3.5, 0, 2.5) with size (3,2) gives 3.5-1.5=2 and 2.5-1=1.5, so the corner is (2, 1).
    /// </summary>
    public Vector2Int GetCornerCell(Vector3 pos3D, Vector2Int size)
    {
        return new Vector2Int((int)(pos3D.x - size.x * 0.5f), (int)(pos3D.z - size.y * 0.5f));
    }

    /// <summary>
    /// Snaps pos to its cell's center, then shifts it to the middle of a footprint whose corner is
    /// that cell. For example, (2.3, 0, 4.7) with size (3,2) gives center (2.5, 0, 4.5), plus (1,
    /// 0, 0.5), so (3.5, 0, 5): the center of cells x 2..4 and z 4..5.
    /// </summary>
    public Vector3 GetCenterPosition(Vector3 pos3D, Vector2Int size)
    {
        Vector3 cellPos = GetCellPosition(pos3D);

        float x = size.x * 0.5f - 0.5f;
        float z = size.y * 0.5f - 0.5f;
        return cellPos + new Vector3(x, 0, z);
    }

    public Vector2Int GetLeftCell(Vector2Int cell, int landX, int landZ)
    {
        Vector2Int leftCell = new Vector2Int(cell.x - 1, cell.y);
        if (IsCellOutOfBound(leftCell, landX, landZ)) return CydaFen.Const.nullVec2;
        return leftCell;
    }

    public Vector2Int GetTopLeftCell(Vector2Int cell, int landX, int landZ)
    {
        Vector2Int topLeftCell = new Vector2Int(cell.x - 1, cell.y + 1);
        if (IsCellOutOfBound(topLeftCell, landX, landZ)) return CydaFen.Const.nullVec2;
        return topLeftCell;
    }

    public Vector2Int GetTopCell(Vector2Int cell, int landX, int landZ)
    {
        Vector2Int topCell = new Vector2Int(cell.x, cell.y + 1);
        if (IsCellOutOfBound(topCell, landX, landZ)) return CydaFen.Const.nullVec2;
        return topCell;
    }

    public Vector2Int GetBotLeftCell(Vector2Int cell, int landX, int landZ)
    {
        Vector2Int botLeftCell = new Vector2Int(cell.x - 1, cell.y - 1);
        if (IsCellOutOfBound(botLeftCell, landX, landZ)) return CydaFen.Const.nullVec2;
        return botLeftCell;
    }

    /// <summary>
    /// The land is centered on the origin, so a size of 60 accepts coordinates -30..29 on that
    /// axis. An odd size is halved and truncated, so 61 also accepts -30..29.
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

    public Vector2Int GetTopRightCell(Vector2Int cell, int landX, int landZ)
    {
        Vector2Int topRightCell = new Vector2Int(cell.x + 1, cell.y + 1);
        if (IsCellOutOfBound(topRightCell, landX, landZ)) return CydaFen.Const.nullVec2;
        return topRightCell;
    }

    public Vector2Int GetRightCell(Vector2Int cell, int landX, int landZ)
    {
        Vector2Int rightCell = new Vector2Int(cell.x + 1, cell.y);
        if (IsCellOutOfBound(rightCell, landX, landZ)) return CydaFen.Const.nullVec2;
        return rightCell;
    }

    public Vector2Int GetBotRightCell(Vector2Int cell, int landX, int landZ)
    {
        Vector2Int botRightCell = new Vector2Int(cell.x + 1, cell.y - 1);
        if (IsCellOutOfBound(botRightCell, landX, landZ)) return CydaFen.Const.nullVec2;
        return botRightCell;
    }

    public Vector2Int GetBotCell(Vector2Int cell, int landX, int landZ)
    {
        Vector2Int botCell = new Vector2Int(cell.x, cell.y - 1);
        if (IsCellOutOfBound(botCell, landX, landZ)) return CydaFen.Const.nullVec2;
        return botCell;
    }
}
