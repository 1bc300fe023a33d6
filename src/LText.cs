/*
 * Translates a UI Text through Language.Ins when the object is enabled and whenever the
 * OnChangeLanguage event fires. The key is the text found on the first enable, or the string given
 * to SetDynamicText. With allCaps set, the key is lowercased for lookup and the result is shown
 * uppercased.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LText : MonoBehaviour
{
    public bool allCaps;
    Text txtComp;
    string engKey;
    string dynamicTxt = string.Empty;


    void Awake()
    {

        txtComp = GetComponent<Text>();
        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnChangeLanguage.ToString(), OnChangeLanguage, gameObject);
    }

    void OnEnable()
    {
        if (dynamicTxt != string.Empty)
        {
            engKey = dynamicTxt;
        }
        else
          if (engKey == null)
        {
            //catch string when enable for the first time 
            engKey = txtComp.text;
        }
        // Until Language.Ins exists, OnEnable is retried through the Utils.WaitForEndOfFrame
        // coroutine.
        if (Language.Ins == null)
        {
            StartCoroutine(Utils.WaitForEndOfFrame(() => OnEnable()));
            return;
        }
        SetText(Translate(engKey));
    }

    void OnChangeLanguage(object obj)
    {
        SetText(Translate(engKey));
    }

    string Translate(string txt)
    {
        var key = txt;
        if (allCaps)
        {
            key = key.ToLower();
        }
        return Language.Ins.UpdateStr(key);
    }

    void SetText(string txt)
    {
        if (allCaps)
        {
            txtComp.text = txt.ToUpper();
        }
        else
        {
            txtComp.text = txt;
        }
    }

    /// <summary>
    /// The new key takes effect on the next OnEnable, not immediately.
    /// </summary>
    public void SetDynamicText(string txt)
    {
        if (allCaps)
        {
            dynamicTxt = txt.ToUpper();
        }
        else
        {
            dynamicTxt = txt;
        }
    }
}
