/*
 * Footprint config for an object in grid cells, width by height. GetSize packs the two into a
 * Vector2Int as (cellW, cellH).
 */
using UnityEngine;
using System;

//This class defines the size of objID
[Serializable]
public class GeometryCfg : ConfigProperty
{
    public int cellW;
    public int cellH;
    public GeometryCfg ()
    {
    }
    public GeometryCfg (int cellW, int cellH)
    {
        this.cellW = cellW;
        this.cellH = cellH;
    }

    public Vector2Int GetSize ()
    {
        return new Vector2Int (cellW, cellH);
    }
}
