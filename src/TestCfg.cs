/*
 * Test config holding a resource pack, lists of packs, object IDs and vectors, a nested vector
 * list, a world position and a dictionary keyed by Vector2. The constructor starts every
 * collection empty, while res stays null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;

[Serializable]
[JsonObject (MemberSerialization.OptIn)]
public class TestCfg : ConfigProperty
{

    //Test
    public ResourcePack res;
    public List<ResourcePack> listRes;
    public List<CydaFen.ObjID> listObjID;
    public Vector2 worldPosition;
    public List<Vector2> listVec;
    public List<List<Vector2>> listVec2;
    public Dictionary<Vector2, ResourcePack> superDic;

    public TestCfg ()
    {
        listRes = new List<ResourcePack> ();
        listObjID = new List<CydaFen.ObjID> ();
        listVec = new List<Vector2> ();
        listVec2 = new List<List<Vector2>> ();
        superDic = new Dictionary<Vector2, ResourcePack> ();
    }
}
