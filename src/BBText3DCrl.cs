/*
 * Shows floating 3D text. Show takes an instance of the named template from a per-name pool, or
 * instantiates one, and grows it from half to full scale. It then raises the text one unit over
 * one second while fading it out, and returns it to the pool under the same name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class SampleText3D
{
    public string name;
    public BBText3D sample;
} 
public class BBText3DCrl : MonoBehaviour {

    public static BBText3DCrl Ins;
    public List<SampleText3D> listSample;
    Dictionary<string, List<BBText3D>> localPool = new Dictionary<string, List<BBText3D>>();

    void Start()
    {
        Ins = GetComponent<BBText3DCrl>();
        
    }

    public void Show(string txt, Vector3 startPosition, string sampleName = "")
    {
        // With no templates nothing is shown; an empty name selects the first template.
        if (listSample.Count == 0) return;
        if (sampleName == string.Empty) sampleName = listSample[0].name;
        BBText3D txt3D = Get3DTextInPool(sampleName);
        txt3D.SetText(txt);
        Vector3 flyPos = startPosition;
        txt3D.transform.position = startPosition;

        Vector3 locScale = txt3D.transform.localScale;
        // The scale grows from half to full over 0.65 s with an elastic ease, and the exact
        // original scale is restored at the end.
        LeanTween.value(txt3D.gameObject, locScale * 0.5f, locScale, 0.65f)
            .setOnUpdate((Vector3 newScl)=> {
                txt3D.transform.localScale = newScl;
            }).setEaseOutElastic().setOnComplete(()=> {
                txt3D.transform.localScale = locScale;
            });

        float moveYOffset = 1;
        LeanTween.value(txt3D.gameObject, startPosition.y, startPosition.y + moveYOffset, 1)
            .setOnUpdate((float newY) => {
                // The text object may be destroyed while the tween runs.
                if (txt3D == null) return;
                flyPos.y = newY; 
                txt3D.transform.position = flyPos;
                // Alpha follows the height climbed: a quarter of the way up (0.25 units) gives
                // 0.75, and the top gives 0.
                txt3D.SetAlpha(1 - (newY - startPosition.y) / moveYOffset);
            }).setEaseInCubic().setOnComplete(()=> {
                if (txt3D != null) PutInPool(txt3D, sampleName);
            });
    }

    private void PutInPool(BBText3D txt3D, string sampleName)
    {
        var list = GetListText3DFromPool(sampleName);
        list.Add(txt3D);
    }

    /// <summary>
    /// Takes the last pooled entry. A destroyed entry makes it purge destroyed objects from every
    /// pool and try again. An empty pool instantiates the template, which requires sampleName to
    /// match a listSample entry.
    /// </summary>
    BBText3D Get3DTextInPool(string sampleName)
    {
        List<BBText3D> localPoolText3DSample = GetListText3DFromPool(sampleName);
        if (localPoolText3DSample.Count > 0)
        {
            int listLastIndex = localPoolText3DSample.Count - 1;
            BBText3D txt3D = localPoolText3DSample[listLastIndex];
            localPoolText3DSample.RemoveAt(listLastIndex);
            if (txt3D == null) 
            {
                CleanUp();
                return Get3DTextInPool(sampleName);
            }
            else
            {
                return txt3D;
            }
        }

        var currSample = listSample.Find(item=>item.name == sampleName).sample;
        return Instantiate<BBText3D>(currSample);
    }

    void CleanUp()
    {
        foreach (var kv in localPool)
        {
            var list = kv.Value;
            list.RemoveAll(item => item == null);
        } 
    }

    /// <summary>
    /// Creates and stores an empty list for a new name, so callers never receive null.
    /// </summary>
    List<BBText3D> GetListText3DFromPool(string sampleName)
    {
        List<BBText3D> localPoolText3DSample = null;
        if (!localPool.TryGetValue(sampleName, out localPoolText3DSample))
        {
            localPoolText3DSample = new List<BBText3D>();
            localPool.Add(sampleName, localPoolText3DSample);
        }
        return localPoolText3DSample;
    }
}
