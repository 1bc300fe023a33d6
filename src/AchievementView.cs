/*
 * Drives a panel with three tabs (achievements, missions, glossary) whose buttons under
 * verticalList are paired by child index with pages under contentContainer. Each time the panel is
 * enabled, it opens the achievement tab and refreshes the notification dots from a Req query. It
 * then rebuilds all three lists by cloning the first child of each ItemContainer as a row
 * template. Start wires the close button, the tab buttons and an OnUpdateNotify listener, and
 * OnEnable waits for Start before doing any of this. Claim buttons update PlayerSave, grant coins
 * or inventory items, schedule a save, fire a claimed event and rebuild only the list that
 * changed.
 */
using UnityEngine;
using UnityEngine.UI;
using Gley.GameServices;
using System.Collections;
using System;
using Gley;

public class AchievementView : MonoBehaviour
{
    static AchievementView ins;
    /// <summary>
    /// Resolves the instance on first access by taking the first object tagged MasterCanvas and
    /// searching its hierarchy for a child named AchievementView; the result is cached in ins
    /// afterwards.
    /// </summary>
    public static AchievementView Ins
    {
        get
        {
            if (ins == null)
            {
                var masters = TagFrenzy.MultiTag.FindGameObjectsWithTags(TagFrenzy.Tags.MasterCanvas);
                ins = Utils.FindDeepChild(masters[0].transform, "AchievementView").GetComponent<AchievementView>();
            }
            return ins;
        }
    }
    // List Tab Menu
    public Transform verticalList;
    /// <summary>
    /// Tab transforms are cached lazily from verticalList by child index: 0 is achievements, 1
    /// missions, 2 glossary.
    /// </summary>
    Transform missionTab, achieTab, glossTab;
    Transform MissionTab
    {
        get
        {
            if (missionTab == null)
            {
                missionTab = verticalList.GetChild(1);
            }
            return missionTab;
        }
    }
    Transform AchieTab
    {
        get
        {
            if (achieTab == null)
            {
                achieTab = verticalList.GetChild(0);
            }
            return achieTab;
        }
    }
    Transform GlossTab
    {
        get
        {
            if (glossTab == null)
            {
                glossTab = verticalList.GetChild(2);
            }
            return glossTab;
        }
    }
    //============

    public Transform contentContainer;
    /// <summary>
    /// Page containers are cached lazily from contentContainer in the same index order as the tabs,
    /// which ShowContent relies on to pair a tab with its page.
    /// </summary>
    Transform missionContainer, achievementContainer, glossContainer;
    Transform MissionContainer
    {
        get
        {
            if (missionContainer == null)
            {
                missionContainer = contentContainer.GetChild(1);
            }
            return missionContainer;
        }
    }
    Transform AchievementContainer
    {
        get
        {
            if (achievementContainer == null)
            {
                achievementContainer = contentContainer.GetChild(0);
            }
            return achievementContainer;
        }
    }
    Transform GlossContainer
    {
        get
        {
            if (glossContainer == null)
            {
                glossContainer = contentContainer.GetChild(2);
            }
            return glossContainer;
        }
    }
    //=================

    public MButton btnClose;

    /// OnEnable get executed before the object is instatiated at first        
    IEnumerator WaitALittle(float waitTime, Action onFinish)
    {
        yield return new WaitForSeconds(waitTime);
        // Runs the callback once after the delay; OnEnable uses this to retry itself until Start
        // has run.
        onFinish();
    }
    /// <summary>
    /// Set only by Start; OnEnable checks it so its setup never runs against tab buttons that have
    /// no actions bound yet.
    /// </summary>
    bool isStarted;
    private void OnEnable()
    {
        // On first activation Unity calls OnEnable before Start, so this re-calls OnEnable after
        // 0.1 s, repeating until Start has set isStarted.
        if (isStarted == false)
        {
            // Start is not call yet
            StartCoroutine(WaitALittle(0.1f, () =>
            {
                OnEnable();
            }));
            return;
        }

        // Child 0 is the achievement tab. Invoking its onClick highlights it and shows page 0, so
        // the panel always opens on achievements.
        var btnAchieTab = verticalList.GetChild(0).GetComponent<Button>();
        btnAchieTab.onClick.Invoke();
        //=========

        // Loads content to display        
        var act = CydaFen.GameEvent.AskForNotification.ToString();
        // The reply is passed straight to ShowNotify, which expects an object array holding two
        // bools.
        var obj = Req.Ins.Get(act);
        ShowNotify(obj);
        //=========

      
        LoadContentForMission();
        LoadContentForAchivement();
        LoadContentForGlossary();        
    }
   
    void LoadContentForGlossary()
    {
        // Gets renderer container
        var glossParent = Utils.FindDeepChild(GlossContainer, "ItemContainer");
        // The first child serves as the template for every row; it is kept while all other
        // children are removed.
        var itemPrefab = glossParent.GetChild(0).gameObject;

        // remove all child element from prefab
        foreach (Transform item in glossParent)
        {
            if (item.gameObject != itemPrefab)
            {
                Destroy(item.gameObject);
            }
        }
        ///=======

        // create items based on tutorial configuration
        var tutCfg = GameUtil.Ins.GetCfg<TutorialCfg>(CydaFen.ObjID.TutorialCfg);
        // One row is created per tutorial entry, in config order.
        foreach (var tut in tutCfg.listTut)
        {
            var itemObj = UnityEngine.Object.Instantiate(itemPrefab).transform;
            itemObj.gameObject.SetActive(true);
            Utils.SetParent(itemObj, glossParent);

            // Set Tutorial Name
            var desc = Utils.FindDeepChild(itemObj, "Desc").GetComponent<Text>();
            desc.text = Language.Ins.Get(tut.tutName);
            //=========

            // Set Click property
            var btnGloss = Utils.FindDeepChild(itemObj, "btnView").GetComponent<MButton>();
            // The captured copy makes each button send the tutID of its own row.
            var cpyTut = tut;
            btnGloss.SetAction((o) =>
            {
                // The tutorial ID is the event argument; opening the tutorial is left to listeners
                // of Input_OnTouchGlossary.
                var ID = cpyTut.tutID;

                // Take user to Tutorial screen
                Evt.Ins.Fire(CydaFen.GameEvent.Input_OnTouchGlossary.ToString(), ID);
            });
            //=================

        }
    }

    private void Start()
    {
        if (isStarted)
        {
            return;
        }

        // Setting the flag here ends the retry loop in OnEnable and blocks this setup from running
        // twice.
        isStarted = true;

        btnClose.SetAction((o) =>
        {
            // Closing only deactivates the object; the next activation triggers OnEnable and a
            // full rebuild.
            gameObject.SetActive(false);
        });

        for (int i = 0; i < verticalList.childCount; i++)
        {
            var child = verticalList.GetChild(i);
            var btn = child.GetComponent<MButton>();

            // The counter is copied because a C# for-loop variable is shared by all iterations,
            // and each closure must keep its own tab index.
            var activeMenuIdx = i;

            // A tab click clears the HL marker on every other tab, marks this one, and shows the
            // page with the same child index.
            btn.SetAction((o) =>
            {
                foreach (Transform item in verticalList)
                {
                    if (item != btn.transform)
                    {
                        HL(item, false);
                    }
                }

                HL(btn.transform, true);

                // show relevant content.
                ShowContent(activeMenuIdx);
            });
        }



        // Later OnUpdateNotify events refresh the dots through the same ShowNotify that OnEnable
        // uses.
        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnUpdateNotify.ToString(), ShowNotify, gameObject);
    }


    void ShowNotify(object obj)
    {
        // Payload layout: element 0 toggles the achievement tab's Notification dot, element 1 the
        // mission tab's; any other shape makes the casts throw.
        var arr = (object[])obj;
        var notifyAchi = (bool)arr[0];
        var notifyMission = (bool)arr[1];

        Utils.FindDeepChild(AchieTab, "Notification").gameObject.SetActive(notifyAchi);
        Utils.FindDeepChild(MissionTab, "Notification").gameObject.SetActive(notifyMission);
    }

    void ShowContent(int activeMenuIdx)
    {
        // Shows only the child whose index equals activeMenuIdx, e.g. 1 shows the mission page and
        // hides pages 0 and 2; an index with no matching child hides all pages.
        for (int i = 0; i < contentContainer.childCount; i++)
        {
            var c = contentContainer.GetChild(i).gameObject;
            if (i != activeMenuIdx)
            {
                // hide                
                c.SetActive(false);
            }
            else
            {
                c.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Toggles the child named HL under a tab, which serves as its selected marker.
    /// </summary>
    void HL(Transform child, bool hl)
    {
        Utils.FindDeepChild(child, "HL").gameObject.SetActive(hl);
    }

    void LoadContentForMission()
    {
        // Gets renderer container
        var missionContent = Utils.FindDeepChild(MissionContainer, "ItemContainer");
        var missionItemPrefab = missionContent.GetChild(0).gameObject;
        // The template is hidden so it never appears as a row; each clone is activated on its own.
        missionItemPrefab.gameObject.SetActive(false);

        // remove all child element from prefab
        foreach (Transform item in missionContent)
        {
            if (item.gameObject != missionItemPrefab)
            {
                Destroy(item.gameObject);
            }
        }
        ///=======

        // create items based on mission configuration
        var missionCfg = Config.Get<MissionCfg>(CydaFen.ObjID.MissionCfg);
        foreach (var mission in missionCfg.listMission)
        {
            var missionItem = UnityEngine.Object.Instantiate(missionItemPrefab).transform;
            missionItem.gameObject.SetActive(true);
            Utils.SetParent(missionItem, missionContent);

            // Set Mission Name
            var desc = Utils.FindDeepChild(missionItem, "Desc").GetComponent<Text>();
            desc.text = Language.Ins.Get(mission.desc);
            //=========

            // Set Prog amt
            var missionSave = PlayerSave.Ins.GetPlayerMission(mission.missionID);
            var progTxt = Utils.FindDeepChild(desc.transform, "Progress").GetComponent<Text>();
            // Renders the saved count over the target in two colours, e.g. a count of 3 with
            // target 10 shows "3/10".
            progTxt.text = $"<color=#21C0BEFF>{missionSave.count.Get<int>()}</color><color=#767676FF>/{mission.target}</color>";
            //============

            // set claim btn
            var btnClaim = Utils.FindDeepChild(missionItem, "btnClaim").GetComponent<MButton>();                        
            var imgComplete = Utils.FindDeepChild(missionItem, "Complete");

            // A claimed mission shows the Complete mark in place of the claim button.
            var isClaim = missionSave.IsClaim();
            imgComplete.gameObject.SetActive(isClaim);
            btnClaim.gameObject.SetActive(!isClaim);
            //====

            // Set progress bar
            var slider = Utils.FindDeepChild(missionItem, "Slider").GetComponent<Slider>();
            // The bar fill comes from AchievementCrl, separately from the count shown in the text.
            var ratio = AchievementCrl.Ins.GetCompleteRatio(mission.missionID);
            slider.value = ratio;
            //=============

            // set reward info
            SetReward(missionItem, mission.missionID);
            //=============

            // Set Click property
            var cpyMissionID = mission.missionID;
            // The click action is bound only when AchievementCrl reports the mission claimable;
            // otherwise the button is disabled.
            if (AchievementCrl.Ins.IsClaimable(mission.missionID))
            {
                btnClaim.button.interactable = true;
                btnClaim.SetAction((o) =>
                {
                    OnClaimMission(cpyMissionID);
                });

            }
            else
            {
                btnClaim.button.interactable = false;
            }
            //=================

        }
    }
    void LoadContentForAchivement()
    {
        // Gets renderer container
        var achievementContent = Utils.FindDeepChild(AchievementContainer, "ItemContainer");
        var achievementItemPrefab = achievementContent.GetChild(0).gameObject;
        var achievementRewardPrefab = Utils.FindDeepChild(achievementItemPrefab.transform, "ItemReward").gameObject;
        // remove all child element from prefab
        foreach (Transform item in achievementContent)
        {
            if (item.gameObject != achievementItemPrefab)
            {
                Destroy(item.gameObject);
            }
        }
        ///=======

        // create items based on achievement configuration
        var achieveCfg = GameUtil.Ins.GetCfg<AchievementCfg>(CydaFen.ObjID.AchievementCfg);
        foreach (var achievement in achieveCfg.listAchievements)
        {
            var achieveItem = UnityEngine.Object.Instantiate(achievementItemPrefab).transform;
            achieveItem.gameObject.SetActive(true);
            Utils.SetParent(achieveItem, achievementContent);

            // Set Achievement Name
            var desc = Utils.FindDeepChild(achieveItem, "Desc").GetComponent<Text>();
            desc.text = Language.Ins.Get(achievement.desc);
            //=========

            // Set Prog amt
            var progTxt = Utils.FindDeepChild(desc.transform, "Progress").GetComponent<Text>();
            // x is shown as the current value and y as the target, both supplied by
            // AchievementCrl.
            Vector2Int prog = AchievementCrl.Ins.GetAchievementProgress(achievement.achieveID);
            progTxt.text = $"<color=#21C0BEFF>{prog.x}</color><color=#767676FF>/{prog.y}</color>";
            //============

            // set claim btn
            var btnClaim = Utils.FindDeepChild(achieveItem, "btnClaim").GetComponent<MButton>();

            // Set progress bar
            var slider = Utils.FindDeepChild(achieveItem, "Slider").GetComponent<Slider>();
            var ratio = AchievementCrl.Ins.GetCompleteRatio(achievement.achieveID);
            slider.value = ratio;
            //=============

            // set reward info
            SetReward(achieveItem, achievement.achieveID);
            //=============

            // Set star
            var achieSave = PlayerSave.Ins.GetPlayerAchievement(achievement.achieveID);
            // The number of lit stars equals how many times this achievement has been claimed.
            SetStar(achieveItem, achieSave.GetReceiveCount());
            //============
            // Set Click property
            var cpyAchievementID = achievement.achieveID;
            var imgComplete = Utils.FindDeepChild(achieveItem, "Complete").gameObject;

            var count = achieSave.GetCount();
            var receiveCount = achieSave.GetReceiveCount();
            // Three states: when every tier is claimed, Complete shows and the button is hidden;
            // otherwise the button shows and is enabled only when IsCanClaim accepts the saved
            // count and claim count.
            if (achievement.IsClaimedAll(receiveCount) == false)
            {
                imgComplete.SetActive(false);

                if (achievement.IsCanClaim(count, receiveCount))
                {
                    btnClaim.button.interactable = true;
                    btnClaim.SetAction((o) =>
                    {
                        OnClaimAchievement(cpyAchievementID);
                    });
                }
                else
                {
                    btnClaim.button.interactable = false;
                }
            }
            else
            {
                imgComplete.SetActive(true);
                btnClaim.gameObject.SetActive(false);
            }

            //=================
        }
    }
    
    void OnClaimAchievement(CydaFen.AchievementID achiID)
    {
        // Use Saved data because we need to place save value
        var achiev = PlayerSave.Ins.GetPlayerAchievement(achiID);
        achiev.IncreaseReceiveCount(1);	// +1 increase total claim count
        //====

        //  Get Reward Coin
        var cfg = GameUtil.Ins.GetCfg<AchievementCfg>(CydaFen.ObjID.AchievementCfg);
        var currAchi = cfg.GetAchievement(achiID);
        // Because the claim count was raised first, index receiveCount - 1 is the tier just
        // claimed: a first claim takes the count from 0 to 1 and pays listBonusGold[0].y.
        int reward = currAchi.listBonusGold[achiev.GetReceiveCount() - 1].y;
        //========

        // add currency
        var playerSave = PlayerSave.Ins;
        // Coins are added and a save is scheduled before the event fires, so the save already
        // holds the new total when listeners run.
        playerSave.AddCoin(reward);        
        playerSave.ScheduleSave();

        //======

        // Fire OnClaimedAchievement
        Evt.Ins.Fire(CydaFen.GameEvent.OnClaimedAchievement.ToString(), achiID);

        // refresh display
        LoadContentForAchivement();
    }

    void OnClaimMission(CydaFen.MissionID missionID)
    {
        // Use Saved data because we need to place save value
        var mission = PlayerSave.Ins.GetPlayerMission(missionID);
        // The mission is marked claimed first, so the LoadContentForMission call below shows it as
        // complete.
        mission.SetIsClaim(true);
        //====

        //  Get mission rewards
        var cfg = GameUtil.Ins.GetCfg<MissionCfg>(CydaFen.ObjID.MissionCfg);
        var currMission = cfg.GetMission(missionID);        
        //========

        // add rewards to inventory
        var playerSave = PlayerSave.Ins;
        foreach (var item in currMission.listReward)
        {
            // Each reward is added as an empty BS for its objID, with the configured amount.
            var bs = GameUtil.Ins.CreateEmptyBS(item.objID);
            InventoryCrl.Ins.AddToInventory(bs, item.amount);
        }
        playerSave.ScheduleSave();

        //======

        // Fire OnClaimedMission
        Evt.Ins.Fire(CydaFen.GameEvent.OnClaimedMission.ToString(), missionID);

        // refresh display
        LoadContentForMission();
    }

    void SetStar(Transform achieveItemTF, int star)
    {
        var starParent = Utils.FindDeepChild(achieveItemTF, "Stars");

        // Lights child 0 of the first star slots and turns off the rest, e.g. star 2 with three
        // slots lights slots 0 and 1 and clears slot 2.
        for (int i = 0; i < star; i++)
        {
            starParent.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }

        for (int i = star; i < starParent.childCount; i++)
        {
            starParent.GetChild(i).GetChild(0).gameObject.SetActive(false);
        }
    }
    void SetReward(Transform missionItemTF, CydaFen.MissionID misionID)
    {
        var missionCfg = Config.Get<MissionCfg>(CydaFen.ObjID.MissionCfg);
        var currMission = missionCfg.GetMission(misionID);

        var rewardTF = Utils.FindDeepChild(missionItemTF, "Reward");
        // Uses the same template pattern as the lists: child 0 of Reward is cloned once per
        // configured reward, and the other children are removed.
        var rewardPrefab = rewardTF.GetChild(0).gameObject;

        foreach (Transform item in rewardTF)
        {
            if (item.gameObject != rewardPrefab)
            {
                Destroy(item.gameObject);
            }
        }

        foreach (var reward in currMission.listReward)
        {
            var rewardObj = UnityEngine.Object.Instantiate(rewardPrefab).transform;
            rewardObj.gameObject.SetActive(true);
            Utils.SetParent(rewardObj, rewardPrefab.transform.parent);

            // The icon sprite comes from Mapping using the reward's objID with BuildVarID.None.
            var rewardIcon = Utils.FindDeepChild(rewardObj, "Icon").GetComponent<Image>();
            var amt = Utils.FindDeepChild(rewardObj, "Amount").GetComponent<Text>();

            // Gets the resource pack
            rewardIcon.sprite = Mapping.Ins.GetSmallSizeSpriteFrom(reward.objID, CydaFen.BuildVarID.None);
            amt.text = $"{ reward.amount}";
            
        }
    }
    void SetReward(Transform achieveItemTF, CydaFen.AchievementID achieveID)
    {
        var rewardCoin = AchievementCrl.Ins.GetCurAchiRewardCoin(achieveID);


        var rewardTF = Utils.FindDeepChild(achieveItemTF, "Reward");
        var rewardCoinObj = rewardTF.GetChild(0);

        // A value of -1 means there is no coin reward to show, and the coin display is hidden;
        // only the first child of Reward is ever used here.
        if (rewardCoin != -1)
        {            
            rewardCoinObj.gameObject.SetActive(true);
            var amt = Utils.FindDeepChild(rewardCoinObj, "Amount").GetComponent<Text>();
            amt.text = $"{rewardCoin}";
        }
        else
        {
            rewardCoinObj.gameObject.SetActive(false);
        }
    }






}
