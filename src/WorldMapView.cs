/*
 * Heads-up display for the world map: energy with a restore countdown, current location, coins,
 * menu buttons, the player avatar, floating Enter and SpeedUp buttons, and the zombie horde's
 * approach. Awake publishes the instance and subscribes One1Second, which redraws energy and
 * location each tick; OnDestroy removes that subscription. Start delays its own setup until the
 * bootstrap has loaded. WorldMapCrl drives the view through the Show/Hide methods, which set flags
 * and anchor transforms, and Update uses those each frame to keep the floating buttons pinned to
 * map points seen through the world map camera.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class WorldMapView:MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance wins.
    /// </summary>
    public static WorldMapView Ins;
    public Button nav;
    public Image playerAvatar;
    #region TopInfo
    public Transform mapInfoLayer;
    public Button btnEnter;
    public Text energyTimeCountDown;
    public Text energyText;
    public Slider sliderEnergy;
    #endregion
    #region MenuBtns
    public Button btnInventory;
    public Button btnBluePrint;
    public Button btnShop;
    #endregion
    #region BottomInfo
    public Text currentLocation;
    public Text coinText;
    public Text avatarTravelRemainTime;
    public Button btnPlus;
    public Button btnSpeedUp;
    public Button btnSettings;
    #endregion
    #region Zombie Hord Info
    public GuildLine zombieHordGuildLine;
    public Transform zombieHordDepTF;
    public Transform zombieHordAvatar;
    public Text zombieHordRemainTime;
    #endregion
    /// <summary>
    /// Set by SetPlayerInPosition and applied to the avatar in Update.
    /// </summary>
    Vector3 playerAvatarPos;
    void Awake()
    {
        Ins = GetComponent<WorldMapView>();
        EventManager.registerIfNotRegister(CydaFen.GameEvent.One1Second.ToString(), One1Second);
    }
    void Start()
    {
        // Before the bootstrap is loaded, Start registers itself as the load callback and returns,
        // so the displays and listeners below are set up only after loading.
        if(!GlobalController.Ins.IsBootStrapLoaded)
        {
            GlobalController.Ins.AddOnBootStrapLoaded(()=>{
                Start();
            });
            return;
        }
        #region top
        ShowEnergyInfo();
        #endregion

        #region bottom 
        ShowLocationInfo();
        ShowCoinInfo();
        #endregion
        // Until this runs, playerAvatarRTF is null and Update skips moving the avatar.
        playerAvatarRTF = playerAvatar.GetComponent<RectTransform>();
        nav.onClick.AddListener(() =>
        {
            // Passes the screen-space mouse position at the time of the click to the controller.
            WorldMapCrl.Ins.OnTouch(Input.mousePosition);
        });
        btnInventory.onClick.AddListener(() =>
        {
            Evt.Ins.Fire(CydaFen.GameEvent.Input_OpenInventory.ToString(), null);
        });
        btnBluePrint.onClick.AddListener(() =>
        {
            EventManager.fire(CydaFen.GameEvent.Input_OpenBluePrint.ToString());
        });
        btnShop.onClick.AddListener(() =>
        {
            Evt.Ins.Fire(CydaFen.GameEvent.Input_OpenShop.ToString(), null);
        });
        btnEnter.onClick.AddListener(() => {
            WorldMapCrl.Ins.OnClickEnter();
        });
        btnSpeedUp.onClick.AddListener(() =>
        {
            WorldMapCrl.Ins.OnClickSpeedUp();
        });
        btnPlus.onClick.AddListener(() => 
        {
            // Opens the same shop as btnShop, but passes the Coin tab as the event argument.
            Evt.Ins.Fire(CydaFen.GameEvent.Input_OpenShop.ToString(),CydaFen.StoreTab.Coin);
        });
        btnSettings.onClick.AddListener(()=>
        {
               DialogSettings dialogSettings = DialogController.Ins.CreateDialogSettings();         
                DialogController.Ins.Show(dialogSettings.transform);
        });
    }
    void OnDestroy()
    {
        EventManager.removeListener(CydaFen.GameEvent.One1Second.ToString(), One1Second);
    }

    private void ShowCoinInfo()
    {
        ACValue2 coin =  PlayerSave.Ins.GetPlayerCoin();
        coinText.text = coin.GetFast<int>() + "";
    }

    private void One1Second(object obj)
    {
        ShowEnergyInfo();
        ShowLocationInfo();
    }

    private void ShowEnergyInfo()
    {
        TimeMarker tm = PlayerSave.Ins.GetTimeMaker();
        var cfg = Config.Get<CharacterCfg>(CydaFen.ObjID.MainPlayer);
        // A milestone of -1 is shown as full energy with no countdown, as the else branch does.
        if (tm.energyMileStone != -1)
        {
            energyTimeCountDown.gameObject.SetActive(true);
            // The countdown is the per-unit restore time minus the seconds elapsed since the
            // milestone; for example 300 - 75 = 225 seconds, shown as "03m : 45s".
            int countDownSec = Config.energyRestoreTimePerUnit - (int)(GameUtil.Ins.GetCachedNetTime() - tm.energyMileStone);
            TimeSpan ts = TimeSpan.FromSeconds((double)countDownSec);
            energyTimeCountDown.text = Utils.PaddingZero(ts.Minutes, 2) + "m : " + Utils.PaddingZero(ts.Seconds, 2) + "s";

            var currentEnergy = PlayerSave.Ins.GetCurrentEnergy();
            // The float casts keep the fill ratio from collapsing to 0 or 1.
            sliderEnergy.value = (float)currentEnergy / (float)cfg.maxEnergy;
            energyText.text = currentEnergy + "/" + cfg.maxEnergy;
        }
        else
        {
            energyText.text = cfg.maxEnergy + "/" + cfg.maxEnergy;
            sliderEnergy.value = 1;
            energyTimeCountDown.gameObject.SetActive(false);
        }
    }

    private void ShowLocationInfo()
    {
        PlayerJourney pj = PlayerSave.Ins.GetPlayerJourney();
        // An active journey shows the localized "Traveling" text; otherwise the name of the map
        // the player arrived at is shown.
        if (pj.IsActive())
        {
            currentLocation.text = Language.Ins.Get("Traveling");
        }
        else
        {
            currentLocation.text = Mapping.Ins.GetNameOfObjID(pj.arriveMapID);
        }
    }


    internal void SetPlayerInPosition(Vector3 pos3D)
    {
        playerAvatarPos = pos3D;
    }

    RectTransform playerAvatarRTF;
    void Update()
    {
        if(playerAvatarRTF!=null)
        {
            // Reapplied every frame from the stored world position, so SetPlayerInPosition only
            // has to store it.
            playerAvatarRTF.transform.position = playerAvatarPos;
        }
        if(showEnter)
        {
            // Keeps the Enter button over the map's LowerPoint as seen through the world map
            // camera while showEnter is set.
            Utils.SetRecTranPosition(WorldMapCrl.Ins.worldMapCam, markPointToShowEnter.position, btnEnter.GetComponent<RectTransform>());
        }
        if(updateSpeedUpBtn)
        {
            Utils.SetRecTranPosition(WorldMapCrl.Ins.worldMapCam,markPointToShowSpeedUp.position,btnSpeedUp.GetComponent<RectTransform>());
        }
    }

    /// <summary>
    /// Each call instantiates a new MapInfoView under mapInfoLayer and adds one MapPropLine per map
    /// property, with the localized key as its label and the value cast to int as its mark.
    /// </summary>
    public void ShowMapInfo(CydaFen.ObjID mapID)
    {
        var mapInfoPrefab =  ResLoader.Ins.Load<UnityEngine.Object>("UI/MapInfoView");
        MapInfoView mapInfoView = (UnityEngine.Object.Instantiate(mapInfoPrefab) as GameObject).GetComponent<MapInfoView>();
        Utils.SetParentRecTransformIntact(mapInfoView.transform, mapInfoLayer);
        mapInfoView.mapName.text = Mapping.Ins.GetNameOfObjID(mapID);
        mapInfoView.mapSprite.sprite = Mapping.Ins.GetBigSpriteFrom(mapID);
        var mapCfg = Config.Get<MapCfg>(mapID);
        var mapPropLinePrefab = ResLoader.Ins.Load<UnityEngine.Object>("UI/MapPropLine");
        foreach(var kv in mapCfg.mapProperties)
        {
            var key = kv.Key;
            var val = kv.Value;
            MapPropLine line = (UnityEngine.Object.Instantiate(mapPropLinePrefab) as GameObject).GetComponent<MapPropLine>();
            Utils.SetParent(line.transform, mapInfoView.propContainer);
            line.propName.text = Language.Ins.Get(key);
            line.SetMark((int)val);
        }
    }
    bool showEnter;
    Transform markPointToShowEnter;
    bool updateSpeedUpBtn;
    Transform markPointToShowSpeedUp;

    internal void ShowEnter(Transform mapTF)
    {
        showEnter = true;
        // ShowEnter stores the anchor that Update follows; HideEnter clears the flag so Update
        // stops moving the button.
        markPointToShowEnter = mapTF.FindDeepChild("LowerPoint");
        btnEnter.gameObject.SetActive(true);
    }

    public void HideEnter()
    {
        showEnter = false;
        btnEnter.gameObject.SetActive(false);
    }

    public void ShowSpeedUp(int energyCost, MapObj mapObj)
    {
        // The anchor is the map object's lowerPos, and the energy cost is written into the
        // button's Amount text.
        markPointToShowSpeedUp = mapObj.lowerPos;
        updateSpeedUpBtn = true;
        btnSpeedUp.gameObject.SetActive(true);
        btnSpeedUp.transform.FindDeepChild("Amount").GetComponent<Text>().text = energyCost + "";
    }

    public void HideSpeedUp()
    {
        updateSpeedUpBtn = false;
        btnSpeedUp.gameObject.SetActive(false);
    }

    public void ShowTravelTime(int sec)
    {
        avatarTravelRemainTime.text = Utils.ToTimeHMS(sec);
    }

    public void HideTravelTime()
    {
        avatarTravelRemainTime.text = string.Empty;
    }

    public void UpdateZombieHordTravelTime(int remainSec)
    {
        var playerHome = WorldMapCrl.Ins.GetMapObj(CydaFen.ObjID.PlayerHome);
        // At zero or below, the horde is drawn at the player's home with no guide line and no time
        // text.
        if(remainSec<=0)
        {
            zombieHordAvatar.position = playerHome.transform.position;
            zombieHordGuildLine.gameObject.SetActive(false);
            zombieHordRemainTime.text = string.Empty;
        }else
        {
            zombieHordGuildLine.gameObject.SetActive(true);
            zombieHordRemainTime.text = Utils.ToTimeHMS(remainSec);
            // The lerp factor is the remaining time divided by the attack interval: 1 places the
            // horde at its departure point and 0 at home. With an interval of 3600 and 900 seconds
            // left, the factor is 0.25, a quarter of the way from home. Vector3.Lerp clamps
            // factors above 1.
            var pos = Vector3.Lerp(playerHome.transform.position, zombieHordDepTF.position , (float) remainSec / (float) Config.zombieHordAtkInterval);
            zombieHordAvatar.position = pos;
            // The guide line runs from the horde's current position to the player's home.
            zombieHordGuildLine.StartPoint = pos;
            zombieHordGuildLine.EndPoint = playerHome.transform.position;
        }
    }
}
