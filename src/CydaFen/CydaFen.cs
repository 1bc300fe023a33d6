/*
 * Defines the game's shared vocabulary as plain enumerations. It covers object identities and
 * categories; weapon, tool and fuel kinds; player actions and interactions; event, message and
 * request identifiers; save keys and saved property names; and store, language and UI groupings.
 * None of the types hold state or behaviour; other code passes these values around and compares
 * them. Most members take implicit integers counted from zero in declaration order, so inserting
 * or moving a member renumbers every member after it, while LanguageID and IAPProductType pin
 * their values explicitly. Several enums reuse member names with different numbers, so they do not
 * line up by integer cast.
 */
using TagFrenzy;
using Newtonsoft.Json;
namespace CydaFen
{
	public enum BuildVarID
	{
		None,
		Original,
		Door,
	}
	/// <summary>
	/// Implicitly numbered from None at 0, so SurvivorGiftBox is 1, PineLog is 34 and the last
	/// member, Rubble2x3, is 125.
	/// </summary>
	public enum ObjID
	{
		None,
		SurvivorGiftBox,
		WoodFence,
		ScrapMetalWall,
		ConcreteWall,
		CampFire,
		GardenBed,
		TanningRack,
		SmallWareHouse,
		MeltingFurnace,
		WoodWorkingBench,
		StoneCutter,
		Well,
		ChopperWorkShop,
		Chopper,
		SewingTable,
		GunSmithBenchWorkShop,
		GunSmithBench,
		RefinedMeltingFurnace,
		WorkBench,
		Hand,
		StoneHatchet,
		StonePickaxe,
		IronHatchet,
		IronPickaxe,
		StoneSpear,
		IronSpear,
		WoodBat,
		MetalBat,
		Fist,
		Glock,
		Crowbar,
		M4A1,
		AK47,
		/// <summary>
		/// ObjID.PineLog, LimeStone and IronOre are 34, 35 and 36, whereas MaterialID gives the
		/// same names 1, 2 and 3; an integer cast of MaterialID.PineLog yields
		/// ObjID.SurvivorGiftBox, so only the names of these two enums line up, not the numbers.
		/// </summary>
		PineLog,
		LimeStone,
		IronOre,
		PlantFiber,
		PinePlank,
		IronBar,
		StoneBrick,
		AnimalHide,
		Leather,
		Rope,
		PieceOfCloth,
		GasCanister,
		GasBottle,
		ThickFabric,
		WeaponParts,
		SteelBar,
		IronPlate,
		Nails,
		SteelPlate,
		AluminiumBar,
		AluminiumPlate,
		ChopperGasTank,
		ChopperWheel,
		EnginePart,
		BallBearing,
		Bolts,
		ScrapMetal,
		EmptyBottle,
		Wiring,
		SmallFusionCore,
		MediumFusionCore,
		BigFusionCore,
		IDCard,
		Berry,
		RawMeat,
		CookedMeat,
		BerryTea,
		WaterBottle,
		Seeds,
		Carrot,
		CarrotSoup,
		Pill,
		FirstAidKit,
		Tree,
		IronOreMine,
		LimeStoneMine,
		Rock,
		WoodStick,
		PlantFiberBush,
		BerriesBush,
		PlayerHome,
		CrashSite,
		Church,
		Bunker,
		MainPlayer,
		Police,
		Farmer,
		Athletes,
		DadHat,
		T_Shirt,
		BB_T_Shirt,
		Reinforced_BB_T_Shirt,
		Pants,
		JeanPants,
		Reinforced_JeanPants,
		Sneakers,
		FreeRunSneakers,
		BasicBackpack,
		CountrySide,
		Walker,
		Skinner,
		Creeper,
		Boomer,
		Witcher,
		Deer,
		MilitaryCrate,
		SupplyCrate,
		EliteCrate,
		BasicTurret,
		AdvanceTurret,
		EliteTurret,
		WarfareTurret,
		Coin,
		Sale,
		MissionCfg,
		AchievementCfg,
		LimitBuildCfg,
		TutorialCfg,
		Rubble1x1,
		Rubble1x2,
		Rubble2x2,
		Rubble2x3,
	}
	/// <summary>
	/// Has no None member, so an unassigned ObjType field or default(ObjType) reads as Map, which
	/// is 0.
	/// </summary>
	public enum ObjType
	{
		Map,
		ProductionStructure,
		StorageStructure,
		Fence,
		Weapon,
		Armor,
		Tool,
		Mine,
		Material,
		Food,
		Zombie,
		Character,
		BluePrint,
		DetailInfo,
	}
	public enum AffectType
	{
		None,
		Shot,
		Slash,
		Flame,
	}
	public enum ObjTag
	{
		None,
		LootBox,
		Zombie,
		Turret,
		Chopper,
		GunSmith,
		Vehicle,
		Rubble,
		ConsumeByChew,
		ConsumeByDrink,
		ConsumeByHeal,
		Fence,
		Fence_NoColumn,
	}
	public enum ToolType
	{
		None,
		Pick,
		Mining,
		Chopping,
	}
	public enum ZombieAIType
	{
		None,
		Active,
		Passive,
		Patrol,
	}
	/// <summary>
	/// Its three named members repeat ObjID names but are numbered 1 to 3 here.
	/// </summary>
	public enum MaterialID
	{
		None,
		PineLog,
		LimeStone,
		IronOre,
	}
	public enum WeaponType
	{
		None,
		Range,
		Melee,
	}
	public enum WeaponHoldID
	{
		None,
		OneHand,
		HoldLikeSpear,
		HoldPistol,
		TwoHand,
		HoldRifle,
		Fist,
	}
	/// <summary>
	/// Starts at Punch, so the default value is Punch rather than a neutral entry.
	/// </summary>
	public enum WeaponAtkType
	{
		Punch,
		Slash,
		Thrust,
		Bash,
		Fire,
	}
	/// <summary>
	/// WeaponID.AK47 is 4 here while ObjID.AK47 is 33, so the two AK47 members are different
	/// integers.
	/// </summary>
	public enum WeaponID
	{
		None,
		M9,
		MP5,
		M16,
		AK47,
		Benelli,
		MiniGun,
		Revolver,
		MK11,
		RPG,
		FlameThrower,
	}
	/// <summary>
	/// Heat is 0 and therefore the value read when no fuel type has been set.
	/// </summary>
	public enum FuelType
	{
		Heat,
		Gas,
	}
	public enum ActID
	{
		None,
		Mine,
		Loot,
		ChopTree,
		Punch,
		Slash,
		Thrust,
		Bash,
		PickUp,
		Shoot,
	}
	public enum ErrorID
	{
		None,
		NoInternetConnection,
		NotLogined,
		FireBaseGetDataError,
		LoginError,
	}
	public enum MissionID
	{
		None,
		WatchVideo,
		CollectPineLog,
		CollectLimeStone,
		DrinkingWater,
		UseCookedMeat,
		BuyAnyFromShop,
	}
	public enum AchievementID
	{
		None,
		WatchVideo,
		BuyAnyFromShop,
		UseAnyFood,
		CollectPineLogs,
		CollectLimeStone,
	}
	public enum StructureType
	{
		None,
		Production,
		Storage,
		Fence,
		Turret,
	}
	/// <summary>
	/// Thread is 0, so it is the default value of an unset MapIndication.
	/// </summary>
	public enum MapIndication
	{
		Thread,
		Wood,
		Stone,
		Metal,
		Loot,
	}
	public enum FxID
	{
		None,
		BarkDust,
		RockDust,
		Spark,
	}
	/// <summary>
	/// Tree is 0 and the default; the names here also differ from ObjID, which calls the iron entry
	/// IronOreMine.
	/// </summary>
	public enum MineID
	{
		Tree,
		LimeStoneMine,
		IronMine,
	}
	public enum ZombieID
	{
		None,
		Jill,
		Witcher,
		Butcher,
		Yakuza,
		Cop,
		Parasite,
	}
	public enum ResGroup
	{
		OutGame,
		InGame,
	}
	public enum ResGroupID
	{
		InGame,
		Building,
		WorldMap,
	}
	public enum StoreTab
	{
		Coin,
		Material,
		Weapon,
		Food,
		Vehicle,
		FirstPay,
	}
	/// <summary>
	/// Values are fixed explicitly, so Consumable stays 0 and NonConsumable 1 even if the members
	/// are reordered.
	/// </summary>
	public enum IAPProductType
	{
		Consumable = 0,
		NonConsumable = 1,
	}
	/// <summary>
	/// Explicit numbering keeps each language's integer stable, e.g. Korean is 4 regardless of
	/// where it sits in the list.
	/// </summary>
	public enum LanguageID
    {
        English = 0,
        Vietnamese = 1,
        Thailand = 2,
        Chinese = 3,
        Korean = 4,
        Spanish = 5,
    }

	/// <summary>
	/// Implicit numbering from OnAssetStartToUnLoad at 0 means a member added anywhere but the end
	/// changes the integer of every later event.
	/// </summary>
	public enum GameEvent
	{
		OnAssetStartToUnLoad,
		OnPoolable,
		OnAnimEvent,
		OnSceneChange,
		OnSceneLoaded,
		ModelChange,
		Input_OpenInventory,
		Input_OpenBluePrint,
		Input_ModifyHome,
		Input_OpenShop,
		Input_CloseBuilMode,
		Input_TopViewTap,
		Input_CloseBluePrintView,
		Input_Interact,
		Input_AddResource,
		OnUpdateBackpackSize,
		OnUpdateSlotSave,
		OnSwapDragableItem,
		Input_TouchConfig,
		Input_FinishConfig,
		Input_DragOrientation,
		OnEnvFinishLoad,
		OnBulletHitObj,
		Input_CloseBasicView,
		One1Second,
		Input_EnterMap,
		Input_JoyStick,
		Input_EnterWorldMap,
		Input_PlayerReleaseAtk,
		OnTriggerExitCollide,
		Input_PlayerPressAtk,
		OnLandObjDelete,
		OnLandObjDeployed,
		OnFinishOpenLoot,
		IsMuteSound,
		IsMuteMusic,
		OnChangeSoundVolume,
		OnProductionSwapSlot,
		OnPlayerAddExp,
		Input_Achievement,
		OnMainPlayerDie,
		OnPlayerCoinChange,
		OnMainPlayerInventoryChange,
		OnCharacterLevelChange,
		OnCharacterHungerChange,
		OnCharacterThirstChange,
		OnCharacterHPChange,
		OnCharacterNameChange,
		OnEngeryChange,
		OnCharacterPropChange,
		OnFinalizeComplete,
		OnUpdateSkillPoint,
		OnUpdateListBluePrint,
		OnPlaySound,
		OnCloseProductionView,
		OnCloseStoreView,
		OnGetHit,
		AskForHP,
		AskForHPRatio,
		OnFx_BloodSpatch,
		GetShootableCollider,
		OnChangeLookSensitive,
		OnChangeGraphicSetting,
		OnAutoRenderBullet,
		OnPlayerAtHome,
		OnZombieOfflineAtk,
		OnZombieOnlineAtk,
		AvatarLookHoriontalAtPoint,
		AvatarStartPerformMove,
		AvatarPerformMove,
		AvatarStartPerformStop,
		AvatarPerformStop,
		AvatarPerformReadyWeapon,
		AvatarChangeWeapon,
		AvatarPerformHolster,
		AvatarPerformHarvest,
		AvatarPerformMeleeAtk,
		AvatarPerformGetHit,
		AvatarPerformShoot,
		Input_ChangePlayerPose,
		Input_Harvest,
		Input_Repair,
		Input_Salvage,
		Input_ClickButton,
		UpdatePlayerPose,
		OnDetectedTransform,
		AskForInteractType,
		EnableInteraction,
		RenderDestroyFx,
		OnMasterTFDectected,
		UpdateMainPlayerHoldItem,
		OnAvatarHoldingItem,
		OnMainPlayerFire,
		OnMainPlayerMeleeAtk,
		OnMainPlayerMeleeAtkMiss,
		GetRayCastHit,
		OnItemOutOfDuration,
		GetPlayerUsingWeapon,
		AvatarPerformDie,
		OnMainPlayerUpdateOutFit,
		OnEnableHL,
		OnFinishWatchVideo,
		OnUpdateNotify,
		OnPlayerHarvest,
		AskForNotification,
		AskForMainPlayerTF,
		AskForMainPlayerAvatarTF,
		OnClaimedMission,
		OnClaimedAchievement,
		OnPlayerUseSomeThingFromInventory,
		OnPlayerBoughtSomeThingFromStore,
		ReqReturn_DrawToMinimap,
		OnTriggerEnter,
		OnTriggerExit,
		ZombieAskForListTFAtkable,
		OnListLandObjChange,
		OnListLandObjChange_Step2,
		OnMinimapIconDestroy,
		AskForEntraceTF,
		OnZAIStartApproachToTarget,
		OnZAIAtkTF,
		OnTFInAtkRange,
		OnTFInSign,
		OnTFOutAtkRange,
		OnZombieAktSomeThing,
		AskForBodyPartGetHit,
		OnDisableLignOfSign,
		AskForSaveObj,
		OnZombieDieOnInit,
		OnZombieLimpBeCut,
		OnZombieInitWithLostLimp,
		OnSeftDestruct,
		AskForAIType,
		ZombieAskForHPRatio,
		AIAskForApproachValid,
		OnHarvest,
		AskForLandObjInfo,
		OnChangeLanguage,
		AskForMainPlayerMoveDir,
		OnLoadingScene,
		OnDeerDie,
		DrawGrayIconOnMiniMap,
		OnPlayerMoveToMap,
		AskForGPConnection,
		AskForBaseBeingAtk,
		AskForMineOnMap,
		AskForZombieOnMap,
		AskForStealKill,
		Input_ConnectToGP,
		Input_ClearGPGData,
		Input_ZAtkNow,
		Input_AddSP,
		Input_OnTouchGlossary,
		UpdateUI_ConnectionStatus,
		RequestSaveDataToClound,
		OnPlayerFleeDefenseBase,
		OnZombieDie,
		OnToolBeingDmgByHarvest,
		OnPlayerLeaveForWorldMap,
		OnStructureAdded,
		OnStructureDeleted,
		OnStructureRelocated,
		OnPlayerWillLeaveForWorldMap,
		OnPlayerStayAtMap,
		AskForTPSCameraTransform,
		AskForAboveHeadPosition,
		HPShower_NotifyOtherTurnOff,
		OnContainerEmpty,
		OnPlayerGetHit,
		OnPlayerInBuildMode,
		OnToggle,
	}

	/// <summary>
	/// Members take 0 to 3 in declaration order; anything that stores or compares the integer
	/// rather than the name depends on that order.
	/// </summary>
	public enum SaveKey
	{
		String_PlayerDataJson,
		Connected,
		FirstTimeConnectGPG,
		DeleteGPGData,
	}

	public enum ZombieHitPart
	{
		Head,
		Left,
		Right,
	}
	
	/// <summary>
	/// Right 0, Down 1, Left 2, Up 3: adding 1 modulo 4 walks Right to Down to Left to Up and back
	/// to Right, and adding 2 modulo 4 gives the opposite direction.
	/// </summary>
	public enum Orientation
	{
		Right,
		Down,
		Left,
		Up,
	}
	
	/// <summary>
	/// Numbered upward from Int_User_Level at 0, e.g. Coin is 3 and Dic_PushNotificationID is 30;
	/// prefixes such as Int_, Bool_ and List_ are part of the names only and impose no type.
	/// </summary>
	public enum SaveField
	{
		Int_User_Level,
		Int_OfflineZombieAtkCount,
		List_PlayerWeapons,
		Coin,
		List_PlayerLevels,
		WatchedVidCount,
		List_BluePrint,
		Inventory,
		PlayerJourney,
		TimeMarker,
		List_MapSave,
		FirstPayComplete,
		List_InboxItems,
		List_Achievement,
		List_Mission,
		List_TutorialCompleted,
		SurvialStat,
		PlayerEnergy,
		SkillPoint,
		Bool_IsMuteMusic,
		Bool_IsMuteSound,
		Float_LookSensitive,
		Long_ZombieHordArriveTime,
		Bool_IsGraphicHigh,
		LanguageID,
		AC_VideoWatched,
		AC_VideoViewedDay,
		AC_SkillPointSpent,
		AC_CurrentZombieWave,
		AC_SurGiftBoxRewardedCount,
		Dic_PushNotificationID,
	}
	
	public enum MsgID
	{
		ZombieFinishDie,
		PlaySound,
	}

	public enum ReqID
	{
		GetSpriteForDrag,
		PlayMine_HarvestSound,
		PlayMine_DepleteSound,
	}

	/// <summary>
	/// OutOfHP is 0, so an unset Reason reads as OutOfHP.
	/// </summary>
	public enum Reason
	{
		OutOfHP,
		InShield,
	}

	/// <summary>
	/// Numbered from ACFloat_Duration at 0 to LostBodyPart at 29; as in SaveField, the name
	/// prefixes carry no type in the enum itself.
	/// </summary>
	public enum SaveProp
	{
		ACFloat_Duration,
		ACInt_HP,
		Position,
		Rotation,
		Scale,
		Orientation,
		ListStorageSlot,
		Bool_IsLootOpened,
		Bool_IsDestroyed,
		ListProductionInputSlot,
		FuelSlot,
		OutputSlot,
		LastRecipe,
		ACInt_Fuel_Buffering,
		ACInt_OutputAccumTime,
		Enum_FuelID,
		Enum_ReplaceObjID,
		ACLong_LastTime,
		ListLootSlot,
		List_FinalizeSlot,
		SlotConstraints,
		List_Config,
		AIInfo,
		AvatarState,
		ZombieAIType,
		VehicleSlot,
		ACInt_VehicleFuel,
		Bool_IsCrateLidOpen,
		BuildVarID,
		LostBodyPart,
	}
	
	public enum ItemStateID
	{
		None,
		OnMountainSide,
		OnMap,
		UnVisited,
	}
	
	public enum SlotConstraintsID
	{
		None,
		Hat,
		Top,
		Bottom,
		Shoe,
		Weapon,
		Backpack,
		Food,
	}
	
	public enum ObjPath
	{
		None,
		Mine,
		Structure,
		Weapon,
		WorldMap,
		Crate,
		Zombies,
		Outfit,
		WildLife,
	}
	
	/// <summary>
	/// None is 0, Red 1 and Green 2, so an unset cell state reads as None.
	/// </summary>
	public enum CellState
	{
		None,
		Red,
		Green,
	}
	
	public enum InteractionType
	{
		None,
		Production,
		Loot,
		Mine,
		Chop,
		Repair,
		PickUp,
		Finalize,
		Salvage,
		Vehicle,
		Storage,
	}
	
	public enum ResourceSaveType
	{
		Structure,
		Resource,
		Item,
	}
	
	public enum BluePrintCategory
	{
		None,
		Structure,
		Item,
	}
	
	/// <summary>
	/// None is declared last, so it is 6, and default(BodyPart) is Head at 0, not None.
	/// </summary>
	public enum BodyPart
	{
		Head,
		LeftArm,
		RightArm,
		LeftLeg,
		RighLeg,
		Body,
		None,
	}
}
