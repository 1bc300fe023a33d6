/*
 * Pools GameObjects per source object through a static instance set up in Awake. getGameObject
 * reuses the last object stored for a source, or instantiates a new one, then activates it and
 * records its source in dicRetriver. putBackInPool returns an object to its source's list, parents
 * it under a shared container and deactivates it. initPool creates inactive objects ahead of time.
 * After each scene load, Garbage drops destroyed objects and emptied lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Pool : MonoBehaviour
{
    public static Pool Ins;
    public Dictionary<UnityEngine.Object, List<GameObject>> dicPool = new Dictionary<UnityEngine.Object, List<GameObject>>();
    /// <summary>
    /// Maps each handed-out object to its source so putBackInPool(GameObject) can find its list;
    /// entries stay after the object is returned.
    /// </summary>
    public Dictionary<GameObject, UnityEngine.Object> dicRetriver = new Dictionary<GameObject, UnityEngine.Object>();

    Transform poolContainer;


    private void Awake()
    {
        if (Ins == null)
        {
            Ins = GetComponent<Pool>();
            // A new GameObject comes with a Transform, which becomes the parent of inactive pooled
            // objects.
            poolContainer = new GameObject().GetComponent<Transform>();
            poolContainer.SetParent(Ins.transform);
            poolContainer.name = "Pool Container";
        }
        // Subscribed on every Awake, including duplicate instances, and removed in OnDestroy.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnLoadCallback;
    }

    private void OnDestroy()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnLoadCallback;
    }

    void OnLoadCallback(UnityEngine.SceneManagement.Scene arg0, UnityEngine.SceneManagement.LoadSceneMode arg1)
    {
        Garbage();
    }

    public void Garbage()
    {
        List<UnityEngine.Object> removeList1 = new List<UnityEngine.Object>();
        foreach (var item in dicPool)
        {
            var list = item.Value;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                // Unity's == null is true for destroyed objects, so this drops entries whose
                // objects were destroyed.
                if (list[i] == null)
                {
                    list.RemoveAt(i);
                }
            }
            // An emptied list loses its key, so the next getGameObject for that source starts a
            // new list.
            if (list.Count == 0)
            {
                removeList1.Add(item.Key);
            }

        }
        foreach (var item in removeList1)
        {
            dicPool.Remove(item);
        }
        List<GameObject> removeList2 = new List<GameObject>();
        foreach (var item in dicRetriver)
        {
            // A destroyed key object compares equal to null here.
            if (item.Key == null)
            {
                removeList2.Add(item.Key);
            }
        }
        foreach (var item in removeList2)
        {
            dicRetriver.Remove(item);
        }
    }

    public static void initPool(UnityEngine.Object res, int num)
    {
        Ins.insInitPool(res, num);
    }

    public static GameObject getGameObject(UnityEngine.Object res)
    {
        return Ins.inGetGameObject(res);
    }

    public static void putBackInPool(UnityEngine.Object res, GameObject gameObj)
    {
        Ins.insPutBackInPool(res, gameObj);
    }

    public static void putBackInPool(GameObject gameObj)
    {
        Ins.insPutBackInPool(gameObj);
    }

    void insPutBackInPool(UnityEngine.Object res, GameObject gameObj)
    {
        if (gameObj == null)
        {
            return;
        }
        List<GameObject> list = null;
        dicPool.TryGetValue(res, out list);
        if (list == null)
        {
            // A list for res must already exist, made by getGameObject or initPool; otherwise the
            // object is logged and left where it is.
            Debug.LogError("pool with res : " + res.name + " doe not exist");
            return;
        }
        list.Add(gameObj);
        gameObj.transform.SetParent(poolContainer);
        gameObj.SetActive(false);
    }

    void insPutBackInPool(GameObject gameObj)
    {
        if (gameObj == null)
        {
            return;
        }
        UnityEngine.Object res = null;
        dicRetriver.TryGetValue(gameObj, out res);
        if (res == null)
        {
            Debug.LogError("[error] trying to put GO to pool that not get from yet");
            return;
        }
        insPutBackInPool(res, gameObj);
    }

    GameObject inGetGameObject(UnityEngine.Object res)
    {
        List<GameObject> list = null;
        dicPool.TryGetValue(res, out list);
        if (list == null)
        {
            list = new List<GameObject>();
            dicPool.Add(res, list);
        }
        GameObject go = null;
        if (list.Count == 0)
        {
            go = Instantiate(res) as GameObject;
        }
        else
        {
            // Takes from the end, so the most recently returned object is reused first.
            go = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
        }
        go.SetActive(true);
        // A reused object is already recorded, so it is added only once.
        if (!dicRetriver.ContainsKey(go))
        {
            dicRetriver.Add(go, res);
        }
        return go;
    }

    void insInitPool(UnityEngine.Object res, int num)
    {
        List<GameObject> list = null;
        dicPool.TryGetValue(res, out list);
        if (list == null)
        {
            list = new List<GameObject>(num);
            dicPool.Add(res, list);
        }
        else
        {
            // A pool that already exists is refilled: its stored list takes the num new objects.
            list.Capacity = list.Count + num;
        }
        for (int i = 0; i < num; i++)
        {
            GameObject go = Instantiate(res) as GameObject;
            // New objects start parented to the container and inactive, as if they had been
            // returned.
            go.transform.SetParent(poolContainer);
            // They are not in dicRetriver until getGameObject first hands them out.
            list.Add(go);
            go.SetActive(false);
        }

    }
}
