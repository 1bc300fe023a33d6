/*
 * Pools GameObjects under string keys and marks each tracked object as in use or free instead of
 * moving it between lists. TryGetGameObj hands out the first free object for a key, or one built
 * by creationFunc, and activates it. An OnPoolable request deactivates the given object and marks
 * it free. On an OnAssetStartToUnLoad event, tracked objects whose names contain any string from
 * Parser.GetAssetStartToUnLoad are taken out of the lists and destroyed, whether in use or not.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Pool2 : AutoGenManagers<Pool2>
{
    class PoolObj
    {
        public GameObject gameObj;
        /// <summary>
        /// True while handed out; set back to false only by OnPoolable.
        /// </summary>
        public bool inUsed;
        public PoolObj(GameObject gameObj, bool inUsed = false)
        {
            this.gameObj = gameObj;
            this.inUsed = inUsed;
        }
    }
    Dictionary<string, List<PoolObj>> dicObjTracker = new Dictionary<string, List<PoolObj>>();
    private void Start()
    {
        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnAssetStartToUnLoad.ToString(), OnAssetStartToUnLoad
            , gameObject);
        Req.Ins.RegisterHandle
            (CydaFen.GameEvent.OnPoolable.ToString(), OnPoolable, gameObject);
    }

    object OnPoolable(object[] data)
    {
        GameObject go = data[0] as GameObject;
        go.SetActive(false);
        var poolObj = FindPoolObj(go);
        // For an object it does not track, FindPoolObj logs an error and returns null, but the
        // object is still deactivated.
        if (poolObj != null)
        {
            poolObj.inUsed = false;
        }
        return null;
    }

    void OnAssetStartToUnLoad(object obj)
    {
        List<string> namePrefixes = Parser.GetAssetStartToUnLoad(obj);
        List<PoolObj> listRemove = null;
        foreach (var keyValuePair in dicObjTracker)
        {
            List<PoolObj> list = keyValuePair.Value;
            listRemove = RemoveListFromList(list, namePrefixes);
            foreach (var poolObj in listRemove)
            {
                // DestroyImmediate acts at once, so these objects are gone before this handler
                // returns.
                DestroyImmediate(poolObj.gameObj);
            }
        }
    }
    public bool TryGetGameObj(string key, out GameObject go, Func<GameObject> creationFunc = null)
    {
        go = null;
        List<PoolObj> list = null;
        // Without creationFunc, a missing key returns false and adds no list.
        if (!dicObjTracker.TryGetValue(key, out list))
        {
            if (creationFunc == null)
            {
                return false;
            }
            list = new List<PoolObj>();
            dicObjTracker.Add(key, list);
        }
        PoolObj freeObj = GetFreePoolObj(list);
        // Example: if both tracked objects are in use and creationFunc is given, a third is
        // created, tracked and returned, so the list grows to three.
        if (freeObj == null)
        {
            if (creationFunc == null)
            {
                return false;
            }
            go = creationFunc();
            freeObj = new PoolObj(go);
            list.Add(freeObj);
        }
        freeObj.inUsed = true;
        go = freeObj.gameObj;
        go.SetActive(true);
        return true;
    }

    PoolObj GetFreePoolObj(List<PoolObj> listPoolObj)
    {
        foreach (var poolObj in listPoolObj)
        {
            if (!poolObj.inUsed)
            {
                return poolObj;
            }
        }
        return null;
    }

    PoolObj FindPoolObj(GameObject go)
    {
        foreach (var keyValuePair in dicObjTracker)
        {
            List<PoolObj> list = keyValuePair.Value;
            foreach (var item in list)
            {
                if (item.gameObj == go)
                {
                    return item;
                }
            }
        }
        Debug.LogError("can not find pool obj relate to game object");
        return null;
    }

    List<PoolObj> RemoveListFromList(List<PoolObj> listSrcPoolObj, List<string> names)
    {
        List<PoolObj> listOut = new List<PoolObj>();
        if (listSrcPoolObj.Count > 0)
        {
            // Walks backwards so that RemoveAt does not shift entries still to be checked; break
            // stops at the first matching name.
            for (int i = listSrcPoolObj.Count - 1; i >= 0; i--)
            {
                GameObject go = listSrcPoolObj[i].gameObj;
                foreach (var name in names)
                {
                    // Matches the string anywhere in the object's name, not only at its start.
                    if (go.name.Contains(name))
                    {
                        listOut.Add(listSrcPoolObj[i]);
                        listSrcPoolObj.RemoveAt(i);
                        break;
                    }
                }
            }
        }
        return listOut;
    }

    public void LogObj()
    {
        foreach (var keyValuePair in dicObjTracker)
        {
            List<PoolObj> list = keyValuePair.Value;
            foreach (var poolObj in list)
            {
                Debug.Log("poolObj" + poolObj.inUsed);
            }
            if (list.Count == 0)
            {
                Debug.Log("empty man");
            }
        }
    }
}
