/*
 * Shared helpers behind a singleton: config lookup with per-save overrides, build limits from
 * tags, and a clock based on the server time read at startup. Others stack items into slot lists,
 * cap rewarded videos per day, show an item detail dialog and pick a tool from the inventory. The
 * clock needs GetNetworkTime to run once to set its anchor. After that, elapsed real time is added
 * to the stored server time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TagFrenzy;
using UnityEngine;

public class GameUtil : MonoBehaviour
{
    public static GameUtil Ins;

    /// <summary>
    /// Server time captured by the first GetNetworkTime call, paired with startMarkTime, the
    /// realtimeSinceStartup at that moment; startMarkTime stays -1 until then.
    /// </summary>
    private DateTime networkTime;

    private float startMarkTime = -1;

    private void Awake()
    {
        Ins = GetComponent<GameUtil>();
    }

    public BaseSave CreateEmptyBS(CydaFen.ObjID objID)
    {
        return new BaseSave(objID);
    }

    public T GetCfg<T>(CydaFen.ObjID objID) where T : class
    {
        return Config.Get<T>(objID);
    }

    /// <summary>
    /// Returns the first config of type T attached to this save, falling back to the config for the
    /// save's objID.
    /// </summary>
    public T GetCfg<T>(BaseSave bs) where T : class
    {
        List<ConfigProperty> listCfg = SavePropUtil.Ins.GetListCfg(bs);
        foreach (var item in listCfg)
        {
            T cfg = item as T;
            if (cfg != null)
            {
                return cfg;
            }
        }
        return GetCfg<T>(bs.objID);
    }


    public Transform GetMasterTF(Transform tf)
    {
        // A collider's object may carry a ColliderDelegate naming the transform to use instead;
        // without one the transform itself is returned.
        var d = tf.GetComponent<ColliderDelegate>();
        if (d != null)
        {
            return d.masterTF;
        }
        return tf;
    }

    /// <summary>
    /// Returns -1 for item blueprints and for objects with no TagCfg. Otherwise the smallest limit
    /// among the object's tags wins, ignoring tags that give -1, and that tag is reported through
    /// the out parameter. Example: limits 5, -1 and 3 give 3. With no tag limit the object's
    /// localLimit is returned and the out tag stays None.
    /// </summary>
    public int GetBuildLimit(CydaFen.ObjID objID, out CydaFen.ObjTag tagUsedForLimitCount)
    {
        tagUsedForLimitCount = CydaFen.ObjTag.None;
        if (Ins.GetCfg<BluePrintCfg>(objID).category == CydaFen.BluePrintCategory.Item)
        {
            return -1;
        }
        TagCfg tagCfg = Ins.GetCfg<TagCfg>(objID);
        if (tagCfg == null)
        {
            return -1;
        }
        List<CydaFen.ObjTag> listObjTags = tagCfg.Gets<CydaFen.ObjTag>();
        if (listObjTags != null)
        {
            LimitBuildCfg lCfg = GameUtil.Ins.GetCfg<LimitBuildCfg>(CydaFen.ObjID.LimitBuildCfg);
            int limitCount = int.MaxValue;
            foreach (var tag in listObjTags)
            {
                int newLimit = lCfg.GetLimitBuildCountFor(tag);
                if (newLimit != -1 && newLimit < limitCount)
                {
                    limitCount = newLimit;
                    tagUsedForLimitCount = tag;
                }
            }
            if (limitCount != int.MaxValue)
            {
                return limitCount;
            }
        }
        DetailInfoCfg detailCfg = Ins.GetCfg<DetailInfoCfg>(objID);
        return detailCfg.localLimit;
    }

    /// <summary>
    /// try cache the network time then resue it
    /// </summary>
    public void GetNetworkTime(Action<DateTime> onReturn = null)
    {
        // The first call sets the anchor from the startup server time and the current real time.
        // Later calls add whole elapsed seconds, so 90.7 seconds after the anchor gives server
        // time plus 90 seconds. onReturn runs before the method returns.
        if (startMarkTime == -1)
        {
            startMarkTime = Time.realtimeSinceStartup;
            networkTime = GetInternetTime.servDT;
            if (onReturn != null)
            {
                onReturn(networkTime);
            }
        }
        else
        {
            int passedTime = (int)(Time.realtimeSinceStartup - startMarkTime);

            DateTime now = networkTime.AddSeconds(passedTime);
            if (onReturn != null)
            {
                onReturn(now);
            }
        }
    }

    internal void CheckForInternetConnection(Action act)
    {
        if (Utils.IsInternetReachable())
        {
            act();
        }
        else
        {
            DialogController.Ins.CreateDialogOK(Language.Ins.Get("Please check your internet connection"));
        }
    }

    internal string SetLText(string txt, bool allCaps)
    {
        // With allCaps the key is looked up in lower case and the translation upper-cased, so
        // "START" looks up "start".
        string s = allCaps ? txt.ToLower() : txt;
        string ss = Language.Ins.Get(s);
        return allCaps ? ss.ToUpper() : ss;
    }

    /// <summary>
    /// suggest to call from GetNetworkTime first cause it return by cache time
    /// </summary>
    public long GetCachedNetTime()
    {
        // Uses the anchor set by GetNetworkTime; before that call startMarkTime is -1 and
        // networkTime holds the default DateTime.
        int passedTime = (int)(Time.realtimeSinceStartup - startMarkTime);
        DateTime now = networkTime.AddSeconds(passedTime);
        return Utils.GetTotalSec(now);
    }

    /// <summary>
    /// suggest to call from GetNetworkTime first cause it return by cache time
    /// </summary>
    public float GetCachedNetTimeFrom(long offset)
    {
        float passedTimeFloat = Time.realtimeSinceStartup - startMarkTime;
        DateTime now = networkTime.AddSeconds((int)passedTimeFloat);
        // Adds back the fraction dropped by the cast, so 90.7 elapsed seconds give the
        // whole-second total plus 0.7, minus offset.
        return Utils.GetTotalSec(now) - offset + (passedTimeFloat - (int)passedTimeFloat);
    }

    private IEnumerator EGetNissTime(Action<DateTime> cb)
    {
        string url = "http://nist.time.gov/actualtime.cgi?lzbc=siqm9b";

        using (var www = new WWW(url))
        {
            yield return www;

            DateTime dateTime = DateTime.MinValue;
            string html = www.text;
            // Takes the value of the reply's time attribute as microseconds since 1970, divides it
            // by 1000 to get milliseconds, then converts the result to local time.
            string time = Regex.Match(html, @"(?<=\btime="")[^""]*").Value;
            var milliseconds = Convert.ToInt64(time) / 1000.0;
            dateTime = new DateTime(1970, 1, 1).AddMilliseconds(milliseconds).ToLocalTime();
            cb(dateTime);
        }
    }

    public void AddToListSlot(BaseSave bs, int amount, List<SlotSave> listSlot)
    {
        // First tops up existing stacks of the same object that are below maxStackCount, then
        // creates new slots for the rest: full stacks if the item is stackable, one unit per slot
        // if not. Example: with a maximum of 20, slots holding 15 and 20, and 30 to add, the first
        // slot gets 5, then a new slot of 20 and a new slot of 5 are created.
        InventoryInfoCfg iCfg = Ins.GetCfg<InventoryInfoCfg>(bs);
        int totalAmountToAdd = amount;

        if (iCfg.stackable)
        {
            foreach (var item in listSlot)
            {
                if (!item.IsEmpty() && item.ContentSave.objID == bs.objID && item.GetAmount() < iCfg.maxStackCount)
                {
                    int remainAmountToFull = iCfg.maxStackCount - item.GetAmount();
                    int amountAddToThisSlot = Mathf.Min(totalAmountToAdd, remainAmountToFull);
                    item.SetAmount(item.GetAmount() + amountAddToThisSlot);
                    totalAmountToAdd -= amountAddToThisSlot;
                    totalAmountToAdd = Mathf.Max(0, totalAmountToAdd);
                }
                if (totalAmountToAdd == 0)
                {
                    break;
                }
            }
        }

        // The counter stops the loop on its hundredth pass, so at most 99 new slots are created
        // per call and any amount still left is not added.
        int safeCount = 0;
        while (totalAmountToAdd > 0)
        {
            totalAmountToAdd = Mathf.Max(0, totalAmountToAdd);
            safeCount++;
            if (safeCount >= 100)
            {
                break;
            }
            SlotSave ss = SlotSave.Create();
            listSlot.Add(ss);
            ss.ContentSave = bs;
            int amountAddToNewSlot = 1;
            if (iCfg.stackable)
            {
                amountAddToNewSlot = Mathf.Min(iCfg.maxStackCount, totalAmountToAdd);
            }
            ss.SetAmount(amountAddToNewSlot);
            totalAmountToAdd -= amountAddToNewSlot;
        }
    }

    public static List<T> FindAllGameObjectWithTag<T>(Tags tag) where T : MonoBehaviour
    {
        // Collects components of type T from the objects the multi-tag lookup finds, skipping
        // objects without one.
        List<GameObject> gos = MultiTag.FindGameObjectsWithTags(tag);
        List<T> components = new List<T>();
        foreach (var go in gos)
        {
            T comp = go.GetComponent<T>();
            if (comp != null)
            {
                components.Add(comp);
            }
        }
        return components;
    }

    public void WaitFor(float sec, Action onComplete)
    {
        StartCoroutine(Utils.WaitFor(sec, onComplete));
    }

    /// <summary>
    /// Resets the daily count when the day changes, then checks it against the daily
    /// cap.
    /// </summary>
    public bool ShowVideoAvailable()
    {
        // The year is stored with the day of the year, so the same day a year later counts as new.
        int curDay = DateTime.Now.Year * 1000 + Utils.GetCurrentDayOfYear();
        int day = PlayerSave.Ins.GetVideoViewedDay().Get<int>();
        if (curDay != day)
        {
            PlayerSave.Ins.GetVideoViewed().Set(0);
            PlayerSave.Ins.GetVideoViewedDay().Set(curDay);
            PlayerSave.Ins.ScheduleSave();
        }
        int viewTimePerDay = PlayerSave.Ins.GetVideoViewed().Get<int>();
        // Example: with a cap of 3 and 3 views already today, this returns false. The view count
        // rises only in ShowVideo's completion callback.
        if (viewTimePerDay < Config.maxVideoViewPerDay.Get<int>())
        {
            return true;
        }
        return false;
    }

    public void ShowVideo(Action onFinish)
    {
        // The daily counter increases only when the rewarded video reports completion, after
        // OnFinishWatchVideo fires and before onFinish runs.
        UnityAd.Ins.ShowRewardedVideo(() =>
        {
            Evt.Ins.Fire(CydaFen.GameEvent.OnFinishWatchVideo.ToString(), null);
            var viewTimeAc = PlayerSave.Ins.GetVideoViewed();
            viewTimeAc.Set(viewTimeAc.Get<int>() + 1);
            onFinish();
        });
    }

    public void ShowItemIDetail(CydaFen.ObjID objID)
    {
        DetailInfoCfg detailCfg = GameUtil.Ins.GetCfg<DetailInfoCfg>(objID);
        DialogItemDetail itemDetail = DialogController.Ins.CreateDialogItemDetail();
        itemDetail.SetIcon(AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(objID));
        itemDetail.SetName(Language.Ins.Get(detailCfg.name));
        itemDetail.SetDesc(Language.Ins.Get(detailCfg.desc));
        itemDetail.SetCloseAction(() =>
        {
            DialogController.Ins.Hide(itemDetail.transform);
        });
        DialogController.Ins.Show(itemDetail.transform);
    }

    /// <summary>
    /// Prefers the main weapon slot, then the sub slot, when either holds a tool of the wanted
    /// type. Otherwise it picks the matching inventory slot with the lowest GetItemDuration value,
    /// keeping the first one on ties, or returns null if none matches.
    /// </summary>
    public SlotSave GetToolFromInventory(CydaFen.ToolType toolToMineType)
    {
        SlotSave weaponSlot = InventoryCrl.Ins.GetMainWeaponSlot();
        if (!weaponSlot.IsEmpty())
        {
            ToolCfg tOfWeaponSlot = GameUtil.Ins.GetCfg<ToolCfg>(weaponSlot.ContentSave);
            if (tOfWeaponSlot != null && tOfWeaponSlot.toolType == toolToMineType)
            {
                return weaponSlot;
            }
        }
        SlotSave subSlot = InventoryCrl.Ins.GetSubSlot();
        if (!subSlot.IsEmpty())
        {
            ToolCfg tOfSubSlot = GameUtil.Ins.GetCfg<ToolCfg>(subSlot.ContentSave);
            if (tOfSubSlot != null && tOfSubSlot.toolType == toolToMineType)
            {
                return subSlot;
            }
        }

        List<SlotSave> listSlot = InventoryCrl.Ins.GetAllActiveInventorySlots();
        float lowestDura = float.MaxValue;
        SlotSave lowestDuraSlot = null;
        foreach (var item in listSlot)
        {
            if (!item.IsEmpty())
            {
                ToolCfg tCfg = GameUtil.Ins.GetCfg<ToolCfg>(item.ContentSave);
                if (tCfg != null && tCfg.toolType == toolToMineType)
                {
                    float dura = SavePropUtil.Ins.GetItemDuration(item.ContentSave);
                    if (dura < lowestDura)
                    {
                        lowestDuraSlot = item;
                        lowestDura = dura;
                    }
                }
            }
        }
        return lowestDuraSlot;
    }
}
