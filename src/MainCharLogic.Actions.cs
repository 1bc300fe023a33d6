using System;
using UnityEngine;

/// <summary>
/// The player's side of harvesting, looting, repairing, salvaging, fighting, getting hit and dying:
/// the notifications GlobalController and CombatCrl send to the player object, the requests about
/// the player, and the attack button.
/// </summary>
public partial class MainCharLogic
{
	private void Awake ()
	{
		// Notifications addressed to this player object; GlobalController's callback comes last.
		Req.Ins.RegisterNotify(gameObject, CydaFen.GameEvent.Input_Harvest.ToString(), OnNotifyHarvest);
		Req.Ins.RegisterNotify(gameObject, CydaFen.GameEvent.Input_Repair.ToString(), OnNotifyWorkOn);
		Req.Ins.RegisterNotify(gameObject, CydaFen.GameEvent.Input_Salvage.ToString(), OnNotifyWorkOn);
		Req.Ins.RegisterNotify(gameObject, CydaFen.GameEvent.OnGetHit.ToString(), OnNotifyGetHit);
		Req.Ins.RegisterNotify(gameObject, CydaFen.GameEvent.OnMainPlayerDie.ToString(), OnNotifyMainPlayerDie);

		Req.Ins.RegisterHandle(CydaFen.GameEvent.GetRayCastHit.ToString(), OnAskForRayCastHit, gameObject);
		Req.Ins.RegisterHandle(CydaFen.GameEvent.AskForMainPlayerTF.ToString(), (object[] data) => transform, gameObject);
		Req.Ins.RegisterHandle(CydaFen.GameEvent.AskForMainPlayerMoveDir.ToString(), (object[] data) => curNavInput, gameObject);

		Evt.Ins.AutoRegister(CydaFen.GameEvent.Input_PlayerPressAtk.ToString(), OnPlayerPressAtk, gameObject);
		Evt.Ins.AutoRegister(CydaFen.GameEvent.Input_PlayerReleaseAtk.ToString(), OnPlayerReleaseAtk, gameObject);
	}

	/// <summary>
	/// The aim ray starts at the avatar's camera target (the pitch pivot) and follows its forward, so it
	/// points where the player looks; the hit has no collider when nothing in the mask is on the ray.
	/// </summary>
	public RaycastHit GetCastHitInfo (int mask, out Ray ray)
	{
		Transform aimTF = transform;
		MainCharAvatar mainAvatar = avatar as MainCharAvatar;
		if (mainAvatar != null && mainAvatar.camTarget != null)
			aimTF = mainAvatar.camTarget;

		ray = new Ray(aimTF.position, aimTF.forward);
		RaycastHit hit;
		Physics.Raycast(ray, out hit, float.PositiveInfinity, mask);
		return hit;
	}

	// data: sender transform, layer mask.
	private object OnAskForRayCastHit (object[] data)
	{
		int mask = Physics.DefaultRaycastLayers;
		if (data != null && data.Length > 1 && data[1] is int)
			mask = (int)data[1];

		Ray ray;
		RaycastHit hit = GetCastHitInfo(mask, out ray);
		return new object[] { hit, ray };
	}

	/// <summary>
	/// data: target master, target ObjID, tool ObjID, point, callback. A target with a MineCfg is
	/// harvested with the tool (the impact plays the target's harvest effect); anything else is a
	/// container and is looted. The callback runs when the animation finishes.
	/// </summary>
	private object OnNotifyHarvest (object[] data)
	{
		Transform masterTF = data[0] as Transform;
		CydaFen.ObjID targetID = (CydaFen.ObjID)data[1];
		CydaFen.ObjID toolID = (CydaFen.ObjID)data[2];
		Vector3 point = (Vector3)data[3];
		Action onFinish = data[4] as Action;

		// The target's own save may carry its MineCfg; the ObjID's config otherwise.
		BaseSave targetBS = masterTF != null ? LandView.Ins.GetBaseSaveOnLand(masterTF.gameObject) : null;
		MineCfg mineCfg = targetBS != null ? GameUtil.Ins.GetCfg<MineCfg>(targetBS) : GameUtil.Ins.GetCfg<MineCfg>(targetID);
		if (mineCfg == null)
		{
			// The loot clip's own length decides how long it takes.
			Loot(0, onFinish);
			return null;
		}

		Harvest(toolID, () => {
			if (masterTF != null)
				Req.Ins.Notify(masterTF.gameObject, CydaFen.GameEvent.OnHarvest.ToString(), point);
		}, onFinish);
		return null;
	}

	/// <summary>
	/// Repair and salvage (data: target master, point, callback) are done by hand with the loot
	/// animation; the callback runs when it finishes.
	/// </summary>
	private object OnNotifyWorkOn (object[] data)
	{
		Loot(0, data[2] as Action);
		return null;
	}

	// data: the hitter, then the collider and point when there are any.
	private object OnNotifyGetHit (object[] data)
	{
		if (!isDead)
			OnGetHit();
		return null;
	}

	// data: the callback to run when the death animation ends.
	private object OnNotifyMainPlayerDie (object[] data)
	{
		OnDie(data[0] as Action);
		return null;
	}

	/// <summary>
	/// Attack button pressed: a melee weapon (or bare fists) swings once, and its impact is checked
	/// by OnMeleeAtkImpact; a gun fires now and again each time gunCoolDown cools while the button
	/// is held (OnPlayerReleaseAtk stops that).
	/// </summary>
	private void PressAtk ()
	{
		if (isDead || isHarvesting)
			return;

		SlotSave wpSlot = DataHandler.Ins.GetPlayerUsingWP();
		if (wpSlot == null)
		{
			float fistRange = GameUtil.Ins.GetCfg<WeaponCfg>(CydaFen.ObjID.Fist).range;
			avatar.PerformFistAtk(() => OnMeleeAtkImpact(null, fistRange));
			return;
		}

		// Items without a WeaponCfg in hand do not attack.
		WeaponCfg cfg = GameUtil.Ins.GetCfg<WeaponCfg>(wpSlot.ContentSave);
		if (cfg == null)
			return;

		if (cfg.isMeleeWP)
		{
			avatar.PerformMeleeAtk(wpSlot.ContentSave.objID, () => OnMeleeAtkImpact(wpSlot, cfg.range));
			return;
		}

		if (gunCoolDown == null || gunCoolDown.GetMaxValue() != cfg.atkRate)
			gunCoolDown = new CoolDown(cfg.atkRate);
		gunCoolDown.onCoolCB = FireGun;
		gunCoolDown.IsTriggerOnCool = true;
		if (gunCoolDown.IsCool())
			FireGun();
	}

	/// <summary>
	/// One shot of the gun in hand: the cool down is heated by its attack rate and CombatCrl gets
	/// the gun's save when the Shoot animation starts. Stops the auto fire when the gun is gone.
	/// </summary>
	private void FireGun ()
	{
		SlotSave wpSlot = DataHandler.Ins.GetPlayerUsingWP();
		WeaponCfg cfg = wpSlot != null ? GameUtil.Ins.GetCfg<WeaponCfg>(wpSlot.ContentSave) : null;
		if (isDead || cfg == null || cfg.isMeleeWP)
		{
			gunCoolDown.IsTriggerOnCool = false;
			return;
		}

		gunCoolDown.Heat(cfg.atkRate);
		BaseSave gunSave = wpSlot.ContentSave;
		avatar.PerformFire(() => {
			Evt.Ins.Fire(CydaFen.GameEvent.OnMainPlayerFire.ToString(), gunSave);
		});
	}
}
