/*
 * Drives the main character's Animator, movement rigidbody and spine aim. Perform*, Harvest and
 * PerformLoot set animator triggers and store callbacks. The animation events OnEnter, OnImpact
 * and OnFinish, matched by state name, run those callbacks and restore the flags the actions
 * cleared. overrideAimAngle gates the spine pitch applied in LateUpdate, and canMove gates
 * rigidbody motion. isPerformingMeleeAtk blocks overlapping attacks until the MeleeAtk state
 * finishes. Harvest tools are instantiated on first use, parented to RightSnapPoint and cached per
 * ObjID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainCharAvatar : CharacterAvatar, ITPSCamTarget
{
	public Animator animator;

	/// <summary>
	/// The On* handlers compare incoming state names to these strings, so the animation events must
	/// send exactly these names; trigger_Shoot and anim_gunShoot share the same value.
	/// </summary>
	private const string veloX = "VeloX";
	private const string veloZ = "VeloZ";
	private const string trigger_Shoot = "Shoot";
	private const string state_PickUp = "PickUp";
	private const string state_Loot = "Loot";
	private const string state_Mining = "Mining";
	private const string state_ChopTree = "ChopTree";
	private const string anim_gunShoot = "Shoot";
	private const string state_MeleeAtk = "MeleeAtk";
	private const string state_Die = "Die";
	private const string state_Harvest = "Harvest";

	public Transform spineBone;
	public Transform RightSnapPoint;
	private float aimAngle;
	public Transform camTarget;
	public AvatarOutfit avatarOutfit;
	public AvatarHoldItem avatarHoldItem;
	public Rigidbody ridbodyForMoving;

	private Action onFireCB;
	private Action onHarvestFinish;
	private Action onHarvestImpact;
	private Action onAtkImpact;
	private Action onDieFinish;
	/// <summary>
	/// Tool shown for the current harvest; OnFinish hides its cached object and resets this to
	/// None.
	/// </summary>
	private CydaFen.ObjID harvetingTool;
	private bool isPerformingMeleeAtk;
	private bool rotatingSelf;
	/// <summary>
	/// Starts true so the spine aim applies from the first frame.
	/// </summary>
	private bool overrideAimAngle = true;
	private Dictionary<CydaFen.ObjID, GameObject> dicHoldingItem = new Dictionary<CydaFen.ObjID, GameObject>();
	private bool canMove = true;

	/// <summary>
	/// Die returns early and skips every other branch. MeleeAtk gives back movement, the hand layer
	/// and the held item. The PickUp, Mining, Loot and ChopTree states hide the harvest tool and
	/// then call the stored finish callback.
	/// </summary>
	public void OnFinish (string stateName)
	{
		if (stateName == state_Die)
		{
			if (onDieFinish != null)
				onDieFinish.Invoke();
			return;
		}

		if (stateName == state_MeleeAtk)
		{
			canMove = true;
			isPerformingMeleeAtk = false;
			EnableHandOverride(true);
			avatarHoldItem.ShowHoldingItem(true);
		}

		if (stateName == state_PickUp || stateName == state_Mining || stateName == state_Loot || stateName == state_ChopTree)
		{
			overrideAimAngle = true;
			EnableHandOverride(true);
			avatarHoldItem.ShowHoldingItem(true);

			GameObject target = null;
			// Hand and None are never added to the cache, so for them nothing is hidden and
			// harvetingTool keeps its value.
			if (dicHoldingItem.TryGetValue(harvetingTool, out target))
			{
				target.SetActive(false);
				harvetingTool = CydaFen.ObjID.None;
			}

			if (onHarvestFinish != null)
				onHarvestFinish.Invoke();
		}
	}

	public void OnImpact (string stateName)
	{
		if (stateName == state_MeleeAtk)
		{
			if (onAtkImpact != null)
				onAtkImpact.Invoke();
		}
		else if (stateName == state_Harvest && onHarvestImpact != null)
		{
			onHarvestImpact.Invoke();
		}
	}

	public void OnEnter (string stateName)
	{
		// The callback is not cleared here, so every entry into the Shoot state calls the one most
		// recently stored by PerformFire.
		if (stateName == anim_gunShoot && onFireCB != null)
			onFireCB.Invoke();
	}

	public override void SetMovementDir (Vector2 moveDir)
	{
		animator.SetFloat(veloX, moveDir.x);
		animator.SetFloat(veloZ, moveDir.y);
	}

	public override void SetAimAngle (float angle)
	{
		// While aiming is suspended, new angles are dropped, not queued. LateUpdate therefore
		// reapplies the last stored angle once aiming resumes, until a new one arrives.
		if (overrideAimAngle)
			aimAngle = angle;
	}

	/// <summary>
	/// LateUpdate runs after the Animator has posed the bone, so each frame's pitch is added on top
	/// of the fresh animation pose and does not pile up. The axis is the body's right vector
	/// expressed in spine space, so the spine pitches about the body's horizontal axis.
	/// </summary>
	private void LateUpdate ()
	{
		if (overrideAimAngle)
		{
			Vector3 axis = spineBone.InverseTransformDirection(transform.right);
			spineBone.Rotate(axis, aimAngle, Space.Self);
		}
	}

	public override void UpdatePosition (Vector3 moveDir)
	{
		// moveDir is already scaled by the caller, so this moves by that exact offset; the whole
		// call does nothing while a melee attack holds canMove false.
		if (canMove)
			ridbodyForMoving.MovePosition(transform.position + moveDir);
	}

	public override void UpdateOrientation (Vector2 angle)
	{
		// Yaw turns the body, while pitch turns only camTarget. Pitch is negated because a
		// positive Euler X tilts forward downward, so a positive angle.y looks up.
		transform.localRotation = Quaternion.Euler(0f, angle.x, 0f);
		camTarget.localRotation = Quaternion.Euler(-angle.y, 0f, 0f);
	}

	public Vector3 GetPosition ()
	{
		return transform.position;
	}

	public Vector3 GetOrientation ()
	{
		return camTarget.forward;
	}

	public Vector3 GetRight ()
	{
		return transform.right;
	}

	public override void PerformFire (Action onFireCB, params object[] data)
	{
		animator.SetTrigger(trigger_Shoot);
		this.onFireCB = onFireCB;
	}

	/// <summary>
	/// isWalk comes from the base class. Walking suspends spine aim and fades out the hand layer,
	/// while running restores both.
	/// </summary>
	public override void PerformMove ()
	{
		animator.SetBool("IsWalk", isWalk);
		animator.SetTrigger("Move");
		animator.SetTrigger("Interrupt");

		if (isWalk)
		{
			overrideAimAngle = false;
			EnableHandOverride(false);
			rotatingSelf = true;
		}
		else
		{
			overrideAimAngle = true;
			EnableHandOverride(true);
		}

		avatarHoldItem.ShowHoldingItem(true);
	}

	public override void Harvest (CydaFen.ObjID objID, Action onImpact, Action onFinish)
	{
		harvetingTool = objID;

		GameObject target = null;
		// Hand and None have no tool model, so target stays null for them and nothing is
		// activated.
		if (!dicHoldingItem.TryGetValue(objID, out target) && objID != CydaFen.ObjID.Hand && objID != CydaFen.ObjID.None)
		{
			// The prefab path is resolved through Mapping for the weapon category, and the loaded
			// asset is instantiated once and then reused from dicHoldingItem.
			string resPath = AutoGenManagers<Mapping>.Ins.GetPrefabResPathFor(objID, CydaFen.ObjPath.Weapon, CydaFen.BuildVarID.None);
			GameObject tool = Instantiate(ResLoader.Ins.Load<UnityEngine.Object>(resPath, true, string.Empty)) as GameObject;
			Utils.SetParentIntact(tool.transform, RightSnapPoint);
			dicHoldingItem.Add(objID, tool);
			target = tool;
		}

		if (target != null)
			target.gameObject.SetActive(true);

		// Any ObjID other than Hand, the pickaxes and the hatchets yields the empty string as the
		// trigger name.
		string triggerName = GetTriggerName(objID);
		overrideAimAngle = false;
		EnableHandOverride(false);
		onHarvestFinish = onFinish;
		onHarvestImpact = onImpact;
		animator.SetTrigger(triggerName);
		avatarHoldItem.ShowHoldingItem(false);
	}

	/// <summary>
	/// Tweens animator layer 1 over 0.25 s: true goes from 0 to 1 and false from 1 to 0. The start
	/// value is fixed and is not read from the current weight, so a repeated call restarts from
	/// that value.
	/// </summary>
	private void EnableHandOverride (bool enable)
	{
		float fromVal = enable ? 0f : 1f;
		float toVal = fromVal == 1f ? 0f : 1f;
		LeanTween.value(fromVal, toVal, 0.25f).setOnUpdate((float newVal) => {
			animator.SetLayerWeight(1, newVal);
		});
		Debug.Log("EnableHandOverride toVal : " + toVal);
	}

	private string GetTriggerName (CydaFen.ObjID objID)
	{
		if (objID == CydaFen.ObjID.Hand)
			return state_PickUp;
		if (objID == CydaFen.ObjID.StonePickaxe || objID == CydaFen.ObjID.IronPickaxe)
			return state_Mining;
		if (objID == CydaFen.ObjID.StoneHatchet || objID == CydaFen.ObjID.IronHatchet)
			return state_ChopTree;
		return string.Empty;
	}

	/// <summary>
	/// Loot shares onHarvestFinish, so OnFinish for the Loot state runs the same cleanup as
	/// harvesting.
	/// </summary>
	public override void PerformLoot (int lootSec, Action onFinish)
	{
		overrideAimAngle = false;
		onHarvestFinish = onFinish;
		animator.SetTrigger(state_Loot);
		EnableHandOverride(false);
		avatarHoldItem.ShowHoldingItem(false);
	}

	public override void UpdateWear (List<SlotSave> listEquipmentSlot)
	{
	}

	public override void CheckForHoldItem (SlotSave mainSlot, SlotSave subSlot)
	{
		Evt.Ins.Fire(CydaFen.GameEvent.UpdateMainPlayerHoldItem.ToString(), new object[] { mainSlot, subSlot });

		// Prefers the main slot, falls back to the sub slot, and otherwise uses none. If a held
		// item has no WeaponCfg, WeaponHoldID keeps its old value, but Move is still triggered.
		SlotSave holdSlot = !mainSlot.IsEmpty() ? mainSlot : (!subSlot.IsEmpty() ? subSlot : null);
		if (holdSlot != null)
		{
			WeaponCfg cfg = GameUtil.Ins.GetCfg<WeaponCfg>(holdSlot.ContentSave.objID);
			if (cfg != null)
			{
				animator.SetInteger("WeaponHoldID", (int)cfg.holdType);
				animator.SetTrigger("ReUpdateHand");
			}
		}
		else
		{
			animator.SetInteger("WeaponHoldID", (int)CydaFen.WeaponHoldID.None);
			animator.SetTrigger("ReUpdateHand");
		}

		animator.SetTrigger("Move");
	}

	public override void PerformMeleeAtk (CydaFen.ObjID usingWP, Action onAtkImpact)
	{
		// Stays locked until OnFinish sees MeleeAtk, so presses made during the swing are ignored.
		if (isPerformingMeleeAtk)
			return;

		isPerformingMeleeAtk = true;
		WeaponCfg cfg = GameUtil.Ins.GetCfg<WeaponCfg>(usingWP);
		animator.SetTrigger(state_MeleeAtk);
		animator.SetInteger("AtkType", (int)cfg.atkType);
		this.onAtkImpact = onAtkImpact;
		canMove = false;
		EnableHandOverride(false);
	}

	public override void PerformFistAtk (Action onAtkImpact)
	{
		if (isPerformingMeleeAtk)
			return;

		isPerformingMeleeAtk = true;
		animator.SetTrigger(state_MeleeAtk);
		animator.SetInteger("AtkType", (int)CydaFen.WeaponAtkType.Punch);
		// Random.Range with ints excludes the maximum, so PunchType is 1 or 2.
		animator.SetInteger("PunchType", UnityEngine.Random.Range(1, 3));
		this.onAtkImpact = onAtkImpact;
		canMove = false;
		EnableHandOverride(false);
	}

	public override void PerformGetHit ()
	{
		animator.SetTrigger("GetHit");
	}

	public override void PerformDie (Action onDieFinish)
	{
		animator.SetTrigger(state_Die);
		// Invoked from OnFinish when the Die state ends.
		this.onDieFinish = onDieFinish;
	}
}
