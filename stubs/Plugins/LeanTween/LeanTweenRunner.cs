// Stand-in for LeanTween's hidden manager object (LeanTween tweening plug-in): a DontDestroyOnLoad
// MonoBehaviour made on first use that steps every tween once per frame in its Update.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class LeanTweenRunner : MonoBehaviour
{
    static LeanTweenRunner instance;
    readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTweenRunner Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("~LeanTween");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<LeanTweenRunner>();
            }
            return instance;
        }
    }

    internal static void Add(LTDescr d)
    {
        Instance.tweens.Add(d);
    }

    internal static void Cancel(int uniqueId)
    {
        if (instance == null) return;
        foreach (LTDescr d in instance.tweens)
            if (d.uniqueId == uniqueId) d.cancelled = true;
    }

    void Update()
    {
        // Tweens started by a callback this frame wait for the next frame.
        LTDescr[] current = tweens.ToArray();
        foreach (LTDescr d in current)
        {
            if (d.cancelled) continue;
            // A tween whose object was destroyed stops without callbacks.
            if (d.hasTarget && d.target == null) { d.cancelled = true; continue; }
            try
            {
                if (d.Step(d.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime)) d.cancelled = true;
            }
            catch (Exception e)
            {
                // A throwing callback ends its own tween; the others keep running.
                d.cancelled = true;
                Debug.LogException(e);
            }
        }
        tweens.RemoveAll(d => d.cancelled);
    }
}
