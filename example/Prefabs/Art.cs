// Host: blank placeholder art under the Resources paths the game loads sprites from (Mapping):
// SmallSprite/<ObjID>, SmallSprite/<ObjID>_<BuildVarID>, SmallSprite/<ObjID>BP and BigSprite/<ObjID>.
// Each sprite is named after its key, so the screen dump shows which item an icon stands for.
using System;
using UnityEngine;
using CydaFen;

public static class Art
{
    public static void Register()
    {
        foreach (ObjID id in Enum.GetValues(typeof(ObjID)))
        {
            string key = id.ToString();
            Sprite(("SmallSprite/" + key), key);
            Sprite(("SmallSprite/" + key + "BP"), key + "BP");
            Sprite(("BigSprite/" + key), key);
            foreach (BuildVarID v in Enum.GetValues(typeof(BuildVarID)))
            {
                if (v == BuildVarID.None || v == BuildVarID.Original) continue;
                Sprite("SmallSprite/" + key + "_" + v, key + "_" + v);
            }
        }
    }

    static void Sprite(string path, string name)
    {
        Resources.Register(path, Wire.BlankSprite(name));
    }
}
