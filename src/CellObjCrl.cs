/*
 * Gives a placed object's footprint in grid cells, keeping or swapping the width and height from
 * its geometry config according to its Y rotation.
 */
using UnityEngine;

public class CellObjCrl : AutoGenManagers<CellObjCrl>
{
    public Vector2Int GetSize(CydaFen.ObjID objID, float rotY)
    {
        CydaFen.Orientation orie = GetOrientation(rotY);
        var geoCfg = GameUtil.Ins.GetCfg<GeometryCfg>(objID);
        // With cellW 2 and cellH 3, a rotation of 90 gives Up and returns (2,3), while 0 gives
        // Right and returns (3,2).
        if(orie == CydaFen.Orientation.Up || orie == CydaFen.Orientation.Down)
        {
            return new Vector2Int(geoCfg.cellW, geoCfg.cellH);
        }
        else
        {
            return new Vector2Int(geoCfg.cellH, geoCfg.cellW);
        }
    }

    public CydaFen.Orientation GetOrientation(float rotationY)
    {
        // Only exactly 0, 90, 180 or 270 select an orientation. Any other value, including -90 or
        // 360, falls through to Right.
        if (rotationY == 0)
        {
            return CydaFen.Orientation.Right;
        }
        if (rotationY == 90)
        {
            return CydaFen.Orientation.Up;
        }
        if (rotationY == 180)
        {
            return CydaFen.Orientation.Left;
        }
        if (rotationY == 270)
        {
            return CydaFen.Orientation.Down;
        }

        return CydaFen.Orientation.Right;
    }
}
