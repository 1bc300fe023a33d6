using System;
using UnityEngine;

/// <summary>
/// A location on the 3D world map (tagged WorldMapObj, its collider on the Terrain layer so a
/// touch on it is found). mapName is the location's ObjID name; GetMapID reads it back as an
/// ObjID, so a lookup by name and one by ID find the same map. upperPoint is where the player
/// marker stands on it, lowerPos (the child "LowerPoint") where the speed-up and enter buttons
/// are shown.
/// </summary>
public class MapObj : MonoBehaviour
{
    public string mapName;

    public Transform upperPoint;

    public Transform lowerPos;

    /// <summary>
    /// ObjID.None when mapName is not an ObjID name.
    /// </summary>
    public CydaFen.ObjID GetMapID()
    {
        CydaFen.ObjID mapID;
        if (!string.IsNullOrEmpty(mapName) && Enum.TryParse<CydaFen.ObjID>(mapName, out mapID))
        {
            return mapID;
        }
        return CydaFen.ObjID.None;
    }
}
