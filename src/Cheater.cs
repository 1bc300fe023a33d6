/*
 * A debug cheat panel whose Start gives each button a click listener. The listeners toggle the
 * panel's visibility, fire input events through Evt.Ins by GameEvent name, grant one level's worth
 * of experience, clear the completed-tutorial list or flip a cost flag. The flags are static, so
 * every Cheater instance and any other code reading them share one value. EGetNissTime is a
 * coroutine that downloads a page, reads a numeric timestamp from it and passes the converted
 * local DateTime to its callback.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using CydaFen;

public class Cheater : MonoBehaviour {
    [NonSerialized] public static bool globalCheatOn = false;

    public static bool isCheatVisible = false;
    public static bool stopForBreakPoint = false;

    public static bool isCheatCostOn = false;

    public  Button btnCheat;
    public  Button btnClearServerData;
    public  Button btnZombieAtkNow;
    public  Button btnAdd1Lv;
    public  Button btnResetTutorial;
    public  Button btnCheatCost;
    public  Button btnGetTime;
    public  Transform cheatTF;

    protected void Start() {
        // The button is only clickable if globalCheatOn is already true when Start runs; changing
        // the flag later does not update it.
        btnCheat.interactable = globalCheatOn;

        btnCheat.onClick.AddListener(delegate {
            isCheatVisible = !isCheatVisible;
            cheatTF.gameObject.SetActive(isCheatVisible);
        });

        btnClearServerData.onClick.AddListener(delegate {
            Evt.Ins.Fire(GameEvent.Input_ClearGPGData.ToString());
        });

        btnZombieAtkNow.onClick.AddListener(delegate {
            Evt.Ins.Fire(GameEvent.Input_ZAtkNow.ToString());
        });

        btnAdd1Lv.onClick.AddListener(delegate {
            SurvialStatSave srvSav = PlayerSave.Ins.GetMainPlayerSurvialStat();
            int curLv = srvSav.GetLevel();
            // At max level nothing is granted, so GetExpReq is only asked for levels up to the
            // maximum.
            if (curLv < ExpCfg.Ins.GetMaxLv()) {
                int reqExp = ExpCfg.Ins.GetExpReq(curLv + 1);
                int curExp = srvSav.GetExp();
                // The extra 1 puts experience just past the requirement: at level 3 with 420 exp
                // and 500 needed for level 4, 81 is added, giving 501.
                int expNeeded = reqExp - curExp + 1;
                Debug.Log("exp needed : " + expNeeded);
                srvSav.AddExp(expNeeded);
            }
        });

        btnResetTutorial.onClick.AddListener(delegate {
            // The list is cleared in place; nothing here writes the save afterwards.
            PlayerSave.Ins.GetListTurialCompleted().Clear();
        });

        btnCheatCost.onClick.AddListener(delegate {
            isCheatCostOn = !isCheatCostOn;
        });

        btnGetTime.onClick.AddListener(delegate {
        });
    }

    private System.Collections.IEnumerator EGetNissTime(Action<DateTime> cb) {
        string url = "http://nist.time.gov/actualtime.cgi?lzbc=siqm9b";
        using (WWW www = new WWW(url)) {
            // Yielding the WWW suspends the coroutine until the download finishes.
            yield return www;
            DateTime theDate = DateTime.MinValue;
            string html = www.text;
            // The lookbehind captures the characters after time=" up to the next quote; with no
            // match the value is empty and Convert.ToInt64 throws.
            string time = Regex.Match(html, @"(?<=\btime="")[^""]*").Value;
            // Dividing by 1000 gives milliseconds for AddMilliseconds, so 1,500,000 becomes 1500
            // ms.
            double milliseconds = Convert.ToInt64(time) / 1000.0;
            // The epoch DateTime has Unspecified kind, which ToLocalTime treats as UTC.
            theDate = new DateTime(1970, 1, 1).AddMilliseconds(milliseconds).ToLocalTime();
            cb(theDate);
        }
    }

}
