using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// In-game debug log: each line goes to the console log and to an on-screen text holding the
/// latest lines. The object starts inactive in the persistent resources; the boot finds it with
/// Resources.FindObjectsOfTypeAll and switches it on.
/// </summary>
public class MDebug : MonoBehaviour
{
    static MDebug ins;

    /// <summary>
    /// The instance that woke up; before that, the first one found (inactive ones too); if there
    /// is none at all, a new one on its own persistent object.
    /// </summary>
    public static MDebug Ins
    {
        get
        {
            if (ins == null)
            {
                MDebug[] all = Resources.FindObjectsOfTypeAll<MDebug>();
                if (all != null && all.Length > 0)
                {
                    ins = all[0];
                }
                else
                {
                    GameObject go = new GameObject("MDebug");
                    DontDestroyOnLoad(go);
                    ins = go.AddComponent<MDebug>();
                }
            }
            return ins;
        }
    }

    public Text logText;
    public int maxLine = 20;
    List<string> listLine = new List<string>();

    void Awake()
    {
        ins = this;
    }

    public void Log(string msg)
    {
        Debug.Log(msg);
        listLine.Add(msg);
        while (listLine.Count > maxLine && listLine.Count > 0)
        {
            listLine.RemoveAt(0);
        }
        if (logText != null)
        {
            logText.text = string.Join("\n", listLine);
        }
    }
}
