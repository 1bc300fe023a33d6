using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// (callback version)
/// handy class used to call things on end of life, like return to pool etc.
/// this uses callback rather than a virtual/override method
/// 
/// </summary>
public class DestroyCB : MonoBehaviour
{
    protected List<Action> listActionOnDestroy = new List<Action>(); 
    public void AddOnDestroyCB(Action cb)
    {
        listActionOnDestroy.Add(cb);
    }

    /// <summary>
    /// Callbacks run in the order they were added. Adding one during this loop throws, because the
    /// list is being enumerated.
    /// </summary>
    private void OnDestroy()
    {
        foreach (var a in listActionOnDestroy)
        {
            a();
        }
    }

}
