/*
 * Serializes a ver1 with type names, then populates an existing ver2 from that JSON and logs its
 * fields, showing which values carry across between two sibling types that share the ver base.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class ver {
    public int common;
    [JsonConstructor]
    public ver() {
        // The distinct defaults (99 here, 1 in ver1, 2 in ver2) let the logs tell populated values
        // from constructor values.
        common = 99;
        comAC = ACValue2.Create(99);
    }
    public ACValue2 comAC;
}

public class ver1 : ver {
    public int ver1Int;
    [JsonConstructor]
    public ver1() {
        ver1Int = 1;
        ver1AC = ACValue2.Create(1);
    }
    public ACValue2 ver1AC;
}

public class ver2 : ver {
    public int ver1Int;
    [JsonConstructor]
    public ver2() {
        ver1Int = 2;
        ver1AC = ACValue2.Create(2);
    }
    public ACValue2 ver1AC;
}

public class JSonPop : MonoBehaviour {
    void Start() {
        // Objects mode writes a $type entry for every serialized object.
        JsonSerializerSettings jSetting = new JsonSerializerSettings {
            TypeNameHandling = TypeNameHandling.Objects,
            Formatting = Newtonsoft.Json.Formatting.Indented,
        };
        jSetting.Converters.Add(new Vector3Converter());
        jSetting.Converters.Add(new StringEnumConverter());

        var v1 = new ver1();

        var json = JsonConvert.SerializeObject(v1, jSetting);
        ver v2 = new ver2();

        // PopulateObject writes into the existing ver2 rather than creating a new object, matching
        // JSON members to fields by name.
        JsonConvert.PopulateObject(json, v2, jSetting);
        ver2 v2a = (ver2)v2;
        Debug.Log("ver2.common " + v2a.common);
        Debug.Log("ver2.comAC.Get<int>() " + v2a.comAC.Get<int>());
        Debug.Log("ver2.ver2Int " + v2a.ver1Int);
        Debug.Log("ver2.ver2AC.Get<int>() " + v2a.ver1AC.Get<int>());
    }
}
