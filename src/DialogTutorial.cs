/*
 * Tutorial dialog filled by its setters. On Start it can lock the close button and count down from
 * five seconds before enabling it. closeCountDown must be set before Start runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogTutorial : MonoBehaviour
{
    public List<Sprite> listTutorialSprites;
    public Text tutName;
    public List<Image> listThump;
    public List<Text> listText;
    public MButton btnClose;
    public Text countDown;
    const int closeSec = 5;
    int curCloseSec;
    IEnumerator routineCountDown;

    [HideInInspector]
    public bool closeCountDown = true;
    public void SetName(string tutName)
    {
        this.tutName.text = tutName;
    }

    public void SetIcons(string tutID)
    {
        // Looks for sprites named tutID followed by "_1", "_2" and "_3", one for each of the first
        // three thumbnails; a missing sprite leaves its slot unchanged.
        string[] spriteNames = new string[3] { tutID + "_1", tutID + "_2", tutID + "_3" };
        for (int i = 0; i < spriteNames.Length; i++)
        {
            Sprite s = listTutorialSprites.Find(item => item.name == spriteNames[i]);
            if (s != null)
            {
                listThump[i].sprite = s;
                listThump[i].preserveAspect = true;
            }
        }
    }

    public void SetTexts(List<string> texts)
    {
        // Each key is translated through Language; texts must not hold more entries than listText.
        for (int a = 0; a < texts.Count; a++)
        {
            listText[a].text = Language.Ins.Get(texts[a]);
        }
    }

    public void SetCloseAction(Action action)
    {
        // The button's argument is ignored; only the given action runs.
        btnClose.SetAction(w =>
        {
            action();
        });
    }

    void Start()
    {
        if (closeCountDown)
        {
            btnClose.button.interactable = false;
            countDown.gameObject.SetActive(true);
            routineCountDown = StartCountDown();
            // The first tick comes after one second and shows 4. After five seconds it shows 0 and
            // the button is enabled.
            curCloseSec = closeSec;
            StartCoroutine(routineCountDown);
        }
        else
        {
            btnClose.button.interactable = true;
            countDown.gameObject.SetActive(false);
        }
    }

    IEnumerator StartCountDown()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            curCloseSec--;
            countDown.text = Language.Ins.Get("Close in") + " " + curCloseSec + "s";
            if (curCloseSec <= 0)
            {
                // StopCoroutine needs the stored enumerator to end this loop, which would
                // otherwise never finish.
                StopCoroutine(routineCountDown);
                btnClose.button.interactable = true;
                countDown.gameObject.SetActive(false);
            }
        }
    }
}
