/*
 * A confirmation dialog whose Yes and No buttons each run every action registered for them, in the
 * order the actions were added. AddYesAction and AddNoAction append an action; with exClusive set,
 * they first clear the list so only the new action remains.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class DialogConfirm : MonoBehaviour
{
    public Text txt;
    public MButton btnYes;
    public MButton btnNo;
    List<Action> listYesAction = new List<Action>();
    List<Action> listNoAction = new List<Action>();

    // Use this for initialization
    void Start()
    {
        // The buttons read the lists at click time, so actions added after Start still run.
        btnYes.SetAction((w) =>
        {
            foreach (Action act in listYesAction)
            {
                act();
            }
        });

        btnNo.SetAction((w) =>
        {
            foreach (Action act in listNoAction)
            {
                act();
            }
        });
    }

    public void SetText(string str)
    {
        txt.text = str;
    }

    public void AddYesAction(Action act, bool exClusive = false)
    {
        if (exClusive)
        {
            listYesAction.Clear();
        }
        listYesAction.Add(act);
    }

    public void AddNoAction(Action act, bool exClusive = false)
    {
        if (exClusive)
        {
            listNoAction.Clear();
        }
        listNoAction.Add(act);
    }
}
