/*
 * Loads assets by path through Resources, caching each with the group name given on its first
 * load. UnLoad picks the entries whose group is among the names passed in. It fires
 * OnAssetStartToUnLoad with their object names, drops them from the cache, then asks Unity to
 * release unused assets. Loads without a group go in the empty-string group, so UnLoad("") clears
 * them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using System.Linq;
using SDK;

public class ResMan : AutoGenManagers<ResMan>
{

    class ResObj
    {
        public UnityEngine.Object obj;
        public string belongToGroupName = string.Empty;

        public ResObj(UnityEngine.Object obj, string belongToGroupName)
        {
            this.obj = obj;
            this.belongToGroupName = belongToGroupName;
        }
    }

    Dictionary<string, ResObj> dicResMapping = new Dictionary<string, ResObj>();

    public UnityEngine.Object LoadOrGet(string path, string belongToGroupName = "")
    {
        ResObj resObj = null;
        // On a cache hit the belongToGroupName argument is ignored; an asset's group is fixed by
        // whichever call loaded it first.
        if (!dicResMapping.TryGetValue(path, out resObj))
        {
            UnityEngine.Object obj = Resources.Load(path);
            // A missing asset is not cached, so the error shows on each call and UnLoad never meets it.
            if (obj != null)
            {
                resObj = new ResObj(obj, belongToGroupName);
                dicResMapping.Add(path, resObj);
            }
        }
        if (resObj == null)
        {
            Debug.LogError($"Can not get res at path : {path}");
            return null;
        }
        return resObj.obj;
    }

    public void UnLoad(params string[] resGroupName)
    {
        List<string> listKeyPathToUnload = new List<string>();
        List<string> listResName = new List<string>();

        List<string> listResGroupName = new List<string>(resGroupName);

        foreach (KeyValuePair<string, ResObj> pair in dicResMapping)
        {
            if (listResGroupName.Contains(pair.Value.belongToGroupName))
            {
                listKeyPathToUnload.Add(pair.Key);
                // Names are captured while the objects are still cached, so listeners receive them
                // before the entries are removed.
                listResName.Add(pair.Value.obj.name);
            }
        }
        // Fired even when no entry matched, in which case the list is empty.
        Evt.Ins.Fire(CydaFen.GameEvent.OnAssetStartToUnLoad.ToString(), listResName);
        for (int i = 0; i < listKeyPathToUnload.Count; i++)
        {
            dicResMapping.Remove(listKeyPathToUnload[i]);
        }
        // Releases only assets nothing else still references; the returned operation is not
        // awaited.
        Resources.UnloadUnusedAssets();
    }
}
