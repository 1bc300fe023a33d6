/*
 * Turns player melee, player gunfire and zombie attacks into HP changes, either on land-object
 * saves or on the main player's survival stats. Experience, equipment wear, rubble replacement and
 * the death-and-restart flow follow from those changes. Start registers request handlers, which
 * return a value to the asker, and event handlers, which react to a fired payload. A
 * once-per-second event drains hunger and thirst. A cached list of zombie targets is rebuilt
 * lazily after the land-object list changes.
 */
using System.Collections.Generic;
using UnityEngine;
using TagFrenzy;

public class CombatCrl : MonoBehaviour
{
	class HitInfo
	{
		public Transform sender;
		public RaycastHit castHit;

		public HitInfo(Transform sender, RaycastHit castHit)
		{
			this.sender = sender;
			this.castHit = castHit;
		}
	}

	/// <summary>
	/// Answers the zombie request for targets. The list is rebuilt only while the dirty flag is
	/// set. The flag starts true and is set again by OnListLandObjChange. Otherwise the same cached
	/// List instance is returned, so every caller shares it. A land object enters only if it has a
	/// ZombieAtkableCfg and HP above zero. The main character is always appended last. Example: two
	/// atkable objects with HP 40 and 0 give the first object plus the player.
	/// </summary>
	System.Object OnZombieAskForListTFAtkable(object[] data)
	{

		if (listZombieAtkableTFIsDirty)
		{
			Debug.Log(" listZombieAtkableTFIsDirty : true");
			listZombieAtkableTFIsDirty = false;

			listCacheLandObjAtkableTF.Clear();
			foreach (LandObj item in LandView.Ins.GetListLandObj())
			{
				ZombieAtkableCfg zcfg = GameUtil.Ins.GetCfg<ZombieAtkableCfg>(item.baseSave.objID);
				if (zcfg != null)
				{
					int curhp = SavePropUtil.Ins.GetHP(item.baseSave);
					if (curhp > 0)
					{
						listCacheLandObjAtkableTF.Add(item.landObjCrl.transform);
					}
				}
			}
			listCacheLandObjAtkableTF.Add(LandCrl.Ins.mainCharTF);
		}

		return listCacheLandObjAtkableTF;
	}

	public static CombatCrl Ins;
	List<Transform> listCacheLandObjAtkableTF = new List<Transform>();
	bool listZombieAtkableTFIsDirty = true;

	void Start()
	{
		// Req handlers answer a request with a return value, while Evt handlers receive the fired
		// event's single payload.
		Req.Ins.RegisterHandle(CydaFen.GameEvent.AskForHP.ToString(), OnAskForHP, this.gameObject);
		Req.Ins.RegisterHandle(CydaFen.GameEvent.AskForHPRatio.ToString(), OnAskForHPRatio, this.gameObject);
		Req.Ins.RegisterHandle(CydaFen.GameEvent.ZombieAskForListTFAtkable.ToString(), OnZombieAskForListTFAtkable, this.gameObject);

		Evt.Ins.AutoRegister(CydaFen.GameEvent.OnBulletHitObj.ToString(), OnBulletHitObj, this.gameObject);
		Evt.Ins.AutoRegister(CydaFen.GameEvent.OnSeftDestruct.ToString(), OnSeftDestruct, this.gameObject);
		Evt.Ins.AutoRegister(CydaFen.GameEvent.OnMainPlayerFire.ToString(), OnMainPlayerFire, this.gameObject);
		Evt.Ins.AutoRegister(CydaFen.GameEvent.OnMainPlayerMeleeAtk.ToString(), OnMainPlayerMeleeAtk, this.gameObject);
		Evt.Ins.AutoRegister(CydaFen.GameEvent.OnListLandObjChange.ToString(), OnListLandObjChange, this.gameObject);
		Evt.Ins.AutoRegister(CydaFen.GameEvent.OnZombieAktSomeThing.ToString(), OnZombieAtkSomeThing, this.gameObject);

		Evt.Ins.AutoRegister(CydaFen.GameEvent.One1Second.ToString(), One1Second, this.gameObject);
	}

	/// <summary>
	/// Fractional hunger and thirst losses carried between one-second ticks, because the saved
	/// stats are whole numbers.
	/// </summary>
	float accHungerLost;
	float accThirstLost;
	void One1Second(object obj)
	{
		ProcessCharStatLost();
	}

	void ProcessCharStatLost()
	{
		// Only whole units leave the save; the remainder stays in the accumulator. Example: at 0.4
		// per second the accumulator goes 0.4, 0.8, 1.2, so on the third tick hunger drops by 1
		// and 0.2 is carried. A rate of 2.5 removes 2 and 3 on alternate ticks.
		accHungerLost += Config.hungerLostPerSec;
		accThirstLost += Config.thirstLostPerSec;
		SurvialStatSave save = PlayerSave.Ins.GetMainPlayerSurvialStat();
		bool save_changed = false;
		if (accHungerLost >= 1f)
		{
			int intLost = (int)accHungerLost;
			accHungerLost -= intLost;

			int cur = save.GetHunger();
			save.SetHunger(Mathf.Max(cur - intLost, 0));
			save_changed = true;
		}
		if (accThirstLost >= 1f)
		{
			int intLost = (int)accThirstLost;
			accThirstLost -= intLost;

			int cur = save.GetThirst();
			save.SetThirst(Mathf.Max(cur - intLost, 0));
			save_changed = true;
		}

		if (save_changed)
		{
			int hunger = save.GetHunger();
			int thirst = save.GetThirst();
			// Starvation damage is only checked on ticks where hunger or thirst changed. A slow
			// rate therefore drains HP less often than once per second. A dead player dies once.
			if ((hunger <= 0 || thirst <= 0) && save.GetHP() > 0)
			{
				int last = save.GetHP();
				// Example: HP 3 with hpLostPerSecByStarve 5 gives -2, which is stored as 0 after
				// the die flow starts.
				last -= Config.hpLostPerSecByStarve;
				if (last <= 0)
				{
					last = 0;
					Ins.ProcessPlayerDie();
				}
				save.SetHP(last);
			}
			PlayerSave.Ins.ScheduleSave();
		}
	}

	void OnListLandObjChange(System.Object obj)
	{
		// The flag is set before Step2 fires, so Step2 handlers that ask for targets get a rebuilt
		// list.
		listZombieAtkableTFIsDirty = true;
		Evt.Ins.Fire(CydaFen.GameEvent.OnListLandObjChange_Step2.ToString(), null);
	}

	/// <summary>
	/// Shared damage step for player hits. Victims already at zero are ignored, so experience is
	/// granted once, on the hit that takes HP from positive to zero. Example: HP 10 and dmg 15 give
	/// 0 and award experience; a further hit changes nothing.
	/// </summary>
	void OnPlayerDmgVictimBS(BaseSave victimBS, int dmg)
	{
		int victimHP = SavePropUtil.Ins.GetHP(victimBS);
		if (victimHP <= 0)
		{
			return;
		}
		victimHP -= dmg;
		if (victimHP <= 0)
		{
			victimHP = 0;
			AddExpForPlayer(victimBS.objID);
		}
		SavePropUtil.Ins.SetHP(victimBS, victimHP);
	}

	void OnMainPlayerMeleeAtk(System.Object obj)
	{
		System.Object[] _Params = obj as System.Object[];
		Transform victimMTF = _Params[0] as Transform;
		Vector3 moveDir = (Vector3)_Params[1];
		RaycastHit castHit = (RaycastHit)_Params[2];
		BaseSave victimBS = LandView.Ins.GetBaseSaveOnLand(victimMTF.gameObject);
		if (victimBS == null)
		{
			return;
		}

		// Dead victims are rejected before any weapon wear is applied.
		if (SavePropUtil.Ins.GetHP(victimBS) <= 0)
		{
			return;
		}

		SlotSave slot_wp = DataHandler.Ins.GetPlayerUsingWP();
		if (slot_wp != null && !slot_wp.IsEmpty())
		{
			GlobalController.Ins.DecreaseDuration(slot_wp.ContentSave);
		}

		bool bareFist = true;
		if (slot_wp != null)
		{
			bareFist = false;
		}
		WeaponCfg cfgWp = bareFist ? GameUtil.Ins.GetCfg<WeaponCfg>(CydaFen.ObjID.Fist) : GameUtil.Ins.GetCfg<WeaponCfg>(slot_wp.ContentSave);

		//attack by steal
		bool stealAtk = Req.Ins.Get<bool>(victimMTF.gameObject, CydaFen.GameEvent.AskForStealKill.ToString(), false);

		// Multipliers stack and each one truncates. Example: base 10 becomes 25 on a steal attack,
		// then 37 (37.5 cut) on a head hit.
		int inputDmg = cfgWp.dmg;
		Vector3 tipOfHead = Req.Ins.Get<Vector3>(victimMTF.gameObject, CydaFen.GameEvent.AskForAboveHeadPosition.ToString(), null);
		if (stealAtk)
		{
			BBText3DCrl.Ins.Show(Language.Ins.Get("Steal Attack"), tipOfHead, string.Empty);
			inputDmg = (int)(inputDmg * 2.5f);
		}

		if (CalDmgHeadShot(victimMTF, inputDmg, out inputDmg, castHit.collider))
		{
			BBText3DCrl.Ins.Show(Language.Ins.Get("Break skull"), tipOfHead, string.Empty);
		}

		OnPlayerDmgVictimBS(victimBS, inputDmg);

		Req.Ins.Notify(victimMTF.gameObject, CydaFen.GameEvent.OnGetHit.ToString(), new object[]{
			LandCrl.Ins.mainCharTF,
			castHit.collider,
			castHit.point
		});
		PlayerSave.Ins.ScheduleSave();
	}

	/// <summary>
	/// The gun wears on every shot, hit or miss. The ray is limited to the wildlife and zombie
	/// layers, and the reply arrives as [RaycastHit, Ray].
	/// </summary>
	void OnMainPlayerFire(object obj)
	{
		BaseSave gunSave = obj as BaseSave;
		if (gunSave == null)
		{
			return;
		}
		GlobalController.Ins.DecreaseDuration(gunSave);

		int mask = LayerMask.GetMask(new string[] { CydaFen.Const.LAYERNAME_WILDLIFE, CydaFen.Const.LAYERNAME_ZOMBIE });
		System.Object raycastObj = Req.Ins.Get(CydaFen.GameEvent.GetRayCastHit.ToString(), new object[] { LandCrl.Ins.mainCharTF, mask });
		if (raycastObj != null)
		{
			System.Object[] raycastData = raycastObj as System.Object[];
			RaycastHit castHit = (RaycastHit)raycastData[0];
			Ray ray = (Ray)raycastData[1];

			// Damage is not applied here. It is packed into this action and passed with the
			// bullet-render event, so it takes effect only when that event's receiver invokes it.
			// The action stays null on a miss or when the hit object has no land save.
			System.Action ralatedAction = null;
			if (castHit.collider != null)
			{
				Transform victimMTF = GameUtil.Ins.GetMasterTF(castHit.collider.transform);
				BaseSave victimBS = LandView.Ins.GetBaseSaveOnLand(victimMTF.gameObject);
				if (victimBS != null)
				{
					int dmg = GameUtil.Ins.GetCfg<WeaponCfg>(gunSave).dmg;
					ralatedAction = () =>
					{
						int output = dmg;
						bool handled = CalDmgHeadShot(victimMTF, dmg, out output, castHit.collider);
						if (handled)
						{
							Vector3 tipOfHead = Req.Ins.Get<Vector3>(
														victimMTF.gameObject,
														CydaFen.GameEvent.AskForAboveHeadPosition.ToString(),
														null
													);
							BBText3DCrl.Ins.Show(Language.Ins.Get("Headshot"), tipOfHead, string.Empty);
						}

						BulletHitObjInfo eventData = new BulletHitObjInfo(output, LandCrl.Ins.mainCharTF, castHit, ray);
						Evt.Ins.Fire(CydaFen.GameEvent.OnBulletHitObj.ToString(), eventData);
					};
				}
			}
			// A miss draws the bullet 10 units along the ray; a hit draws it to the hit point.
			Vector3 dstPos = ray.origin + ray.direction * 10;
			if (castHit.collider != null)
			{
				dstPos = castHit.point;
			}
			Evt.Ins.Fire(CydaFen.GameEvent.OnAutoRenderBullet.ToString(), new object[] { LandCrl.Ins.mainCharTF, dstPos, ralatedAction });
		}
	}

	/// <summary>
	/// Asks the victim which body part owns the hit collider. Only Head changes the result: it
	/// becomes 1.5 times the input, truncated (15 gives 22), and the method returns true. A null
	/// collider, no answer or any other part leaves outputDmg equal to inputDmg and returns false.
	/// </summary>
	bool CalDmgHeadShot(Transform victimMTF, int inputDmg, out int outputDmg, Collider hitCollider)
	{
		outputDmg = inputDmg;
		if (hitCollider == null)
		{
			return false;
		}

		System.Object idObj = Req.Ins.Get(
								victimMTF.gameObject,
								CydaFen.GameEvent.AskForBodyPartGetHit.ToString(),
								new object[] { hitCollider.transform }
							);
		if (idObj != null)
		{
			CydaFen.BodyPart bodyPartId = (CydaFen.BodyPart)idObj;
			if (bodyPartId == CydaFen.BodyPart.Head)
			{
				outputDmg = (int)(inputDmg * 1.5f);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// The main character's HP lives in the survival stats rather than in a land save, so it is
	/// checked first.
	/// </summary>
	System.Object OnAskForHP(System.Object[] data)
	{
		Transform tf = data[0] as Transform;
		if (tf == LandCrl.Ins.mainCharTF)
		{
			return PlayerSave.Ins.GetMainPlayerSurvialStat().GetHP();
		}

		BaseSave bs = LandView.Ins.GetBaseSaveOnLand(tf.gameObject);
		return SavePropUtil.Ins.GetHP(bs);
	}

	void OnLandObjReplace(System.Object data)
	{
		Transform tf = data as Transform;
		BaseSave oldBS = LandView.Ins.GetBaseSaveOnLand(tf.gameObject);
		ZombieAtkableCfg azCfg = GameUtil.Ins.GetCfg<ZombieAtkableCfg>(oldBS);

		LandCrl.Ins.ReplaceLandObj(oldBS, azCfg.rubbleID);
	}

	System.Object OnAskForHPRatio(System.Object[] data)
	{
		Transform tf = data[0] as Transform;
		BaseSave bs = LandView.Ins.GetBaseSaveOnLand(tf.gameObject);
		HPConfig hpCfg = GameUtil.Ins.GetCfg<HPConfig>(bs);
		// Example: 30 of 120 HP gives 0.25.
		return (float)SavePropUtil.Ins.GetHP(bs) / (float)hpCfg.maxHP;
	}


	void Awake()
	{
		// Awake runs before any Start, so other components' Start methods can already use Ins.
		Ins = GetComponent<CombatCrl>();
	}

	/// <summary>
	/// Zeroes HP directly, bypassing OnPlayerDmgVictimBS, so no experience is awarded.
	/// </summary>
	void OnSeftDestruct(System.Object data)
	{
		Transform tf;
		Parser.GetSeftDestruct(data, out tf);
		BaseSave bs = LandView.Ins.GetBaseSaveOnLand(tf.gameObject);
		SavePropUtil.Ins.SetHP(bs, 0);
	}


	/// <summary>
	/// The main character always qualifies. Any other transform is resolved to its master and
	/// qualifies when that master has a land save whose objID has a ZombieAtkableCfg. Unlike the
	/// cached target list, HP is not checked here.
	/// </summary>
	public bool IsZombieAtkable(Transform tf)
	{
		if (tf == null)
		{
			return false;
		}

		if (tf == LandCrl.Ins.mainCharTF)
		{
			return true;
		}

		Transform masterTF = GameUtil.Ins.GetMasterTF(tf);
		BaseSave bs = LandView.Ins.GetBaseSaveOnLand(masterTF.gameObject);
		if (bs == null)
		{
			return false;
		}

		ZombieAtkableCfg cfg = GameUtil.Ins.GetCfg<ZombieAtkableCfg>(bs.objID);
		if (cfg != null)
		{
			return true;
		}
		return false;
	}

	public List<Collider> GetShootableColliders(Transform masterTF)
	{
		// The target answers through its own handler; the as-cast yields null when the reply is
		// not a List<Collider>.
		return Req.Ins.Get(
						masterTF.gameObject,
						CydaFen.GameEvent.GetShootableCollider.ToString(),
						new object[] { }
					) as List<Collider>;
	}

	public float AskForAtkRate(CydaFen.ObjID objID)
	{
		return Config.Get<DmgCfg>(objID).atkRate;
	}

	public float AskForAtkRange(CydaFen.ObjID objID)
	{
		return Config.Get<DmgCfg>(objID).range;
	}

	/// <summary>
	/// Fired by OnMainPlayerFire's deferred action, with damage already headshot-adjusted. Misses,
	/// objects without a land save and dead victims are ignored. Otherwise damage is applied, a
	/// save is scheduled and the victim is notified with the shooter as sender.
	/// </summary>
	void OnBulletHitObj(System.Object obj)
	{
		BulletHitObjInfo info = obj as BulletHitObjInfo;
		bool hitSmthg = info.castHit.collider != null;
		if (hitSmthg)
		{
			Transform victimMTF = GameUtil.Ins.GetMasterTF(info.castHit.collider.transform);
			BaseSave victimBS = LandView.Ins.GetBaseSaveOnLand(victimMTF.gameObject);
			if (victimBS == null)
			{
				return;
			}

			int victimHP = SavePropUtil.Ins.GetHP(victimBS);
			if (victimHP <= 0)
			{
				return;
			}

			OnPlayerDmgVictimBS(victimBS, info.dmg);
			PlayerSave.Ins.ScheduleSave();

			Req.Ins.Notify(victimMTF.gameObject, CydaFen.GameEvent.OnGetHit.ToString(), new object[]{
				info.sender,
				info.castHit.collider,
				info.castHit.point
			});
		}
	}

	/// <summary>
	/// Only kills of objects with an ExpPoint config give experience.
	/// </summary>
	void AddExpForPlayer(CydaFen.ObjID objID)
	{
		ExpPoint expPoint = GameUtil.Ins.GetCfg<ExpPoint>(objID);
		if (expPoint != null)
		{
			PlayerSave.Ins.GetMainPlayerSurvialStat().AddExp(expPoint.point);
			PlayerSave.Ins.ScheduleSave();
		}
	}

	/// <summary>
	/// Wears out one piece of equipment per hit. Candidates are non-empty slots whose content has a
	/// DurationCfg. The int Random.Range excludes its upper bound, so 3 candidates give index 0, 1
	/// or 2. With no candidates, nothing wears.
	/// </summary>
	void DecreasePlayerEquipmentDuration(float impactDmg)
	{
		List<SlotSave> slist = InventoryCrl.Ins.GetListEquipmentSlots();
		List<SlotSave> decSlots = new List<SlotSave>();
		foreach (SlotSave slot in slist)
		{
			if (slot.IsEmpty())
			{
				continue;
			}

			DurationCfg durCfg = GameUtil.Ins.GetCfg<DurationCfg>(slot.ContentSave);
			if (durCfg != null)
			{
				decSlots.Add(slot);
			}
		}
		if (decSlots.Count > 0)
		{
			int selectedID = Random.Range(0, decSlots.Count);
			SlotSave impactedSlot = decSlots[selectedID];
			GlobalController.Ins.DecreaseDuration(impactedSlot.ContentSave);
		}
	}


	/// <summary>
	/// Single-victim zombie hit. The player takes raw DmgCfg damage with no armor reduction,
	/// clamped at 0. If the player survives, OnGetHit is sent with a null collider and equipment
	/// wears; if HP reaches 0, the die flow starts.
	/// </summary>
	public void OnZombieAtk(CydaFen.ObjID zID, Transform zombieMTF, Transform victimMTF)
	{
		DmgCfg cfg = Config.Get<DmgCfg>(zID);
		if (victimMTF == LandCrl.Ins.mainCharTF)
		{
			SurvialStatSave playerStat = PlayerSave.Ins.GetMainPlayerSurvialStat();
			int playerHP = playerStat.GetHP();
			playerHP = Mathf.Max(playerHP - cfg.dmg, 0);
			playerStat.SetHP(playerHP);
			if (playerHP > 0)
			{
				Req.Ins.Notify(LandCrl.Ins.mainCharTF.gameObject, CydaFen.GameEvent.OnGetHit.ToString(), new object[]{
					zombieMTF, null
				});
				DecreasePlayerEquipmentDuration(cfg.dmg);
			}
			else
			{
				ProcessPlayerDie();
			}
		}
		else
		{
			BaseSave victimBS = LandView.Ins.GetBaseSaveOnLand(victimMTF.gameObject);
			int hp = SavePropUtil.Ins.GetHP(victimBS);
			hp -= cfg.dmg;
			if (hp < 0) hp = 0;
			SavePropUtil.Ins.SetHP(victimBS, hp);

			LandObjCrl oCrl = victimMTF.gameObject.GetComponent<LandObjCrl>();
			if (oCrl != null)
			{
				if (hp == 0)
				{
					ZombieAtkableCfg azCfg = GameUtil.Ins.GetCfg<ZombieAtkableCfg>(victimBS);
					LandCrl.Ins.ReplaceLandObj(victimBS, azCfg.rubbleID);
				}
				else
				{
					HPConfig hpcfg = GameUtil.Ins.GetCfg<HPConfig>(victimBS);
					float curRatioHP = (float)hp / (float)hpcfg.maxHP;
					oCrl.RenderDmg_(curRatioHP);
				}
			}
			PlayerSave.Ins.ScheduleSave();
		}
	}


	void OnZombieAtkSomeThing(System.Object data)
	{
		Transform zombieMTF;
		List<Transform> listVictimMTF;
		Parser.getZombieAtkSomeThing(data, out zombieMTF, out listVictimMTF);

		BaseSave zombieSave = LandView.Ins.GetBaseSaveOnLand(zombieMTF.gameObject);
		DmgCfg zcfg = GameUtil.Ins.GetCfg<DmgCfg>(zombieSave.objID);


		foreach (Transform victimMTF in listVictimMTF)
		{
			if (!IsZombieAtkable(victimMTF))
				continue;
			if (victimMTF == LandCrl.Ins.mainCharTF)
			{
				SurvialStatSave playerStat = PlayerSave.Ins.GetMainPlayerSurvialStat();

				int playerHP = playerStat.GetHP();
				// Only the player's damage is reduced by armor. OnPlayerGetHit fires with the new
				// HP on every hit, including the fatal one.
				int realDmg = CalDmgReceive(zcfg.dmg, CharacterStat.Ins.Armor);
				playerHP = Mathf.Max(playerHP - realDmg, 0);
				playerStat.SetHP(playerHP);

				Evt.Ins.Fire(CydaFen.GameEvent.OnPlayerGetHit.ToString(), playerHP);
				if (playerHP > 0)
				{
					Req.Ins.Notify(LandCrl.Ins.mainCharTF.gameObject, CydaFen.GameEvent.OnGetHit.ToString(), new object[]{
						zombieMTF, null
					});
					DecreasePlayerEquipmentDuration(zcfg.dmg);
				}
				else
				{
					ProcessPlayerDie();
				}
			}
			else
			{
				// Other victims take unreduced damage, clamped at 0. At 0 a LandObjCrl object is
				// swapped for its rubbleID; otherwise its damage look is drawn from the HP ratio,
				// so 30 of 120 renders 0.25.
				BaseSave victimBS = LandView.Ins.GetBaseSaveOnLand(victimMTF.gameObject);
				int hp = SavePropUtil.Ins.GetHP(victimBS);
				hp -= zcfg.dmg;
				if (hp < 0) hp = 0;
				SavePropUtil.Ins.SetHP(victimBS, hp);

				LandObjCrl oCrl = victimMTF.gameObject.GetComponent<LandObjCrl>();
				if (oCrl != null)
				{
					if (hp == 0)
					{
						ZombieAtkableCfg azCfg = GameUtil.Ins.GetCfg<ZombieAtkableCfg>(victimBS);
						LandCrl.Ins.ReplaceLandObj(victimBS, azCfg.rubbleID);
					}
					else
					{
						HPConfig hpcfg = GameUtil.Ins.GetCfg<HPConfig>(victimBS);
						float curRatioHP = (float)hp / (float)hpcfg.maxHP;
						oCrl.RenderDmg_(curRatioHP);
					}
				}
				PlayerSave.Ins.ScheduleSave();
			}
		}
	}

	/// <summary>
	/// Every 3 armor removes 1 damage, truncated, and the result is never below 5. Example: dmg 20
	/// with armor 10 gives 17; dmg 6 with armor 9 gives 3, raised to 5.
	/// </summary>
	int CalDmgReceive(int dmg, int armor)
	{
		int deductionLimit = 5;

		int deduction = (int)(armor / 3.0f);
		return Mathf.Max(dmg - deduction, deductionLimit);
	}

	/// <summary>
	/// Cancel restarts with nothing kept at price 0. Keep restarts with the chosen slots and price
	/// when the coins suffice; otherwise it asks whether to open the shop.
	/// </summary>
	void ShowKeepItemFeature()
	{
		DialogKeepItem dialog = DialogController.Ins.CreateDialogKeepItem();
		DialogController.Ins.Show(dialog.transform);

		dialog.btnCancel.SetAction(
								(object wasted) =>
								{
									DialogController.Ins.Hide(dialog.transform);
									GlobalController.Ins.OnPlayerRestart(new List<SlotSave>(), 0);
								}
							);
		dialog.btnKeep.SetAction(
							(object wasted_) =>
							{
								List<SlotSave> slots = dialog.GetKeepSlots();
								int price = dialog.GetKeepPrice();
								if (PlayerSave.Ins.IsSufficentCoin(price))
								{
									DialogController.Ins.Hide(dialog.transform);
									GlobalController.Ins.OnPlayerRestart(slots, price);
								}
								else
								{
									DialogConfirm confirm = DialogController.Ins.CreateConfirm();
									confirm.txt.text = Language.Ins.Get("Insufficent coin. Do you want to get it now ?");
									confirm.AddNoAction(
														() =>
														{
															DialogController.Ins.Hide(confirm.transform);
														},
														false
													);
									confirm.AddYesAction(
														() =>
														{
															DialogController.Ins.Hide(confirm.transform);
															// Once the connection check succeeds, the keep
															// dialog closes and the shop opens. A one-time
															// store-close handler then builds a fresh keep
															// dialog, returning the player to the choice.
															GameUtil.Ins.CheckForInternetConnection(
															() =>
															{
																DialogController.Ins.Hide(dialog.transform);
																Evt.Ins.Fire(CydaFen.GameEvent.Input_OpenShop.ToString(), null);
																Evt.Ins.RegisterOnce(
																CydaFen.GameEvent.OnCloseStoreView.ToString(),
																(object wasted) =>
																{
																	ShowKeepItemFeature();
																}
															);
															}
														);
														},
														false
													);
								}
							}
						);
	}

	/// <summary>
	/// The callback sent to the main character decides the restart: a non-empty inventory shows the
	/// keep-item dialog, and an empty one restarts at once with nothing kept. The global die event
	/// fires afterwards.
	/// </summary>
	public void ProcessPlayerDie()
	{
		Req.Ins.Notify(LandCrl.Ins.mainCharTF.gameObject, CydaFen.GameEvent.OnMainPlayerDie.ToString(), new object[]{
			(System.Action)(() =>
			{
				bool emptyInventory = InventoryCrl.Ins.IsEmpty();
				if (!emptyInventory)
				{
					ShowKeepItemFeature();
				}
				else
				{
					GlobalController.Ins.OnPlayerRestart(new List<SlotSave>(), 0);
				}
			})
		});
		Evt.Ins.Fire(CydaFen.GameEvent.OnMainPlayerDie.ToString(), null);
	}

	/// <summary>
	/// True only on the PlayerHome map while the zombie query returns a non-empty list; a null
	/// reply counts as none.
	/// </summary>
	public bool IsBaseUnderAtk()
	{
		CydaFen.ObjID playerHomeID = CydaFen.ObjID.PlayerHome;
		CydaFen.ObjID curMapID = LandCrl.Ins.GetCurrentMapSave().objID;
		if (playerHomeID != curMapID)
		{
			return false;
		}

		List<Transform> listZombies = Req.Ins.GetDefaut(CydaFen.GameEvent.AskForZombieOnMap.ToString(), null) as List<Transform>;
		if (null == listZombies || listZombies.Count == 0)
		{
			return false;
		}
		return true;
	}
}
