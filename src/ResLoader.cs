/*
 * Loads assets through Resources and caches them by path, tagging each with a group name so a
 * whole group can be unloaded at once. The tag is the override passed to Load, or else the static
 * group name last set with SetResourceGroupName. That means SetResourceGroupName must be called
 * before the loads it should tag. Unloading frees each asset and removes it from the cache.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ResLoader : MonoBehaviour
{
    static ResLoader ins;
    public static ResLoader Ins => ins;

    class LoadedRes
    {
        public UnityEngine.Object resObj;
        public string resGroupName = string.Empty;
    }

    Dictionary<string, LoadedRes> resourceCache = new Dictionary<string, LoadedRes>();

    void Awake()
    {

        // Only the first instance becomes ins; later Awakes leave it unchanged.
        if (ins == null)
        {
            ins = GetComponent<ResLoader>();
        }
    }

    public T Load<T>(string path, bool caching = true, string overrideResGroupName = "") where T : UnityEngine.Object
    {
        if (resourceCache.TryGetValue(path, out LoadedRes loadedRes))
        {
            // A hit ignores caching and the group argument; the as-cast yields null if the asset
            // was cached under another type.
            return loadedRes.resObj as T;
        }
        // A missing asset gives null; with caching on, that null is stored and returned on later
        // calls without reloading.
        T resObj = Resources.Load<T>(path);
        if (caching)
        {
            LoadedRes newRes = new LoadedRes();
            newRes.resObj = resObj;
            if (overrideResGroupName != string.Empty)
            {
                newRes.resGroupName = overrideResGroupName;
            }
            else
            {
                newRes.resGroupName = curResGroup;
            }
            resourceCache.Add(path, newRes);
        }
        return resObj;
    }

    /// <summary>
    /// Static, so one current group is shared by all loaders and applies to every later Load
    /// without an override.
    /// </summary>
    static string curResGroup = string.Empty;
    public static void SetResourceGroupName(string name)
    {
        curResGroup = name;
    }

    public void UnloadResGroup(string groupName)
    {
        // Keys are gathered first because removing entries from resourceCache inside its foreach
        // would throw.
        List<string> listToUnload = new List<string>();
        foreach (KeyValuePair<string, LoadedRes> pair in resourceCache)
        {
            if (pair.Value.resGroupName == groupName)
            {
                listToUnload.Add(pair.Key);
            }
        }

        foreach (string item in listToUnload)
        {
            UnLoad(item);
        }
    }

    public void UnLoad(string path)
    {
        if (resourceCache.TryGetValue(path, out LoadedRes loadedRes))
        {
            Resources.UnloadAsset(loadedRes.resObj);
            resourceCache.Remove(path);
        }
    }
}
