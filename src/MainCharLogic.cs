/*
 * Turns input events into calls on the avatar. Start waits for the bootstrap by re-running itself
 * from a callback, then subscribes to drag, joystick, slot and sensitivity events. Drag input
 * builds up yaw and pitch. Joystick input sets moveDir, which FixedUpdate applies through the
 * avatar. Harvest and Loot lock orientation and set isHarvesting until the avatar's finish
 * callback runs or new joystick input cancels them. After OnDie, isDead blocks further input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public partial class MainCharLogic : MonoBehaviour
{
	public CharacterAvatar avatar;
	/// <summary>
	/// Bit mask for the zombie layer, built in Start and used by the melee raycast.
	/// </summary>
	private int zombieLayerMask;
	private bool lockOrientation;
	private bool isHarvesting;
	private bool isDead;
	private CoolDown gunCoolDown;
	public float pitchLimit = 65f;
	public float speedPerSec = 1f;
	private Vector3 moveDir = Vector3.zero;
	/// <summary>
	/// Total yaw (x) and pitch (y) in degrees; only the pitch is clamped.
	/// </summary>
	private Vector2 accumAngle = Vector2.zero;
	/// <summary>
	/// Last joystick vector, kept to spot start and stop changes and to recompute moveDir when the
	/// facing changes.
	/// </summary>
	private Vector2 curNavInput = Vector2.zero;
	private float lookSensitive = 1f;

	private void Start ()
	{
		if (!GlobalController.Ins.IsBootStrapLoaded)
		{
			// Start returns right after queuing itself, so subscriptions happen only once, after
			// the bootstrap loads.
			GlobalController.Ins.AddOnBootStrapLoaded(() => {
				Start();
			});
			return;
		}

		zombieLayerMask = 1 << LayerMask.NameToLayer(CydaFen.Const.LAYERNAME_ZOMBIE);

		Evt.Ins.AutoRegister(CydaFen.GameEvent.Input_DragOrientation.ToString(), OnReceiveOrientationInput, gameObject);
		Evt.Ins.AutoRegister(CydaFen.GameEvent.Input_JoyStick.ToString(), OnJoyStickInput, gameObject);
		Evt.Ins.AutoRegister(CydaFen.GameEvent.OnUpdateSlotSave.ToString(), OnUpdateSlotSave, gameObject);
		Evt.Ins.AutoRegister(CydaFen.GameEvent.OnChangeLookSensitive.ToString(), OnChangeLookSensitive, gameObject);

		avatar.UpdateWear(InventoryCrl.Ins.GetListEquipmentSlots());
		avatar.CheckForHoldItem(InventoryCrl.Ins.GetMainWeaponSlot(), InventoryCrl.Ins.GetSubSlot());
		lookSensitive = PlayerSave.Ins.GetLookSensitive();
	}

	private void OnChangeLookSensitive (object obj)
	{
		lookSensitive = (float)obj;
	}

	private void OnUpdateSlotSave (object obj)
	{
		SlotSave slot = obj as SlotSave;
		List<SlotSave> eqs = InventoryCrl.Ins.GetListEquipmentSlots();
		// A change to an equipment slot re-dresses the avatar; any other slot re-checks the held
		// weapon.
		if (eqs.Contains(slot))
			avatar.UpdateWear(eqs);
		else
			avatar.CheckForHoldItem(InventoryCrl.Ins.GetMainWeaponSlot(), InventoryCrl.Ins.GetSubSlot());
	}

	private void OnReceiveOrientationInput (object obj)
	{
		if (isDead)
			return;
		if (lockOrientation)
			return;

		Vector2 delta = Vector2.zero;
		if (obj is Vector2)
		{
			delta = (Vector2)obj;
		}
		else
		{
			PointerEventData evtDt = obj as PointerEventData;
			delta = evtDt.delta;
		}

		// A drag across the full screen width turns 180 degrees. For example, 96 px on a 1920 px
		// wide screen at sensitivity 1 gives 9 degrees of yaw.
		Vector2 deltaAngle = new Vector2(delta.x / Screen.width * 180f, delta.y / Screen.height * 180f) * lookSensitive;
		accumAngle += deltaAngle;
		accumAngle.y = Mathf.Clamp(accumAngle.y, -pitchLimit, pitchLimit);

		// Replays the current stick input so moveDir is rebuilt against the new facing.
		ReceiveInputNav(curNavInput);
		avatar.UpdateOrientation(accumAngle);
		avatar.SetAimAngle(-accumAngle.y);
	}

	private void OnJoyStickInput (object data)
	{
		ReceiveInputNav((Vector2)data);
	}

	public void ReceiveInputNav (Vector2 navVec)
	{
		if (isDead)
			return;

		// Any joystick input, including zero, cancels an ongoing harvest or loot and hands control
		// back to movement.
		if (isHarvesting)
		{
			isHarvesting = false;
			avatar.PerformMove();
			lockOrientation = false;
		}

		// Events fire only when the stick goes from rest to moving or from moving to rest, with
		// !avatar.isWalk as the payload.
		if (curNavInput == Vector2.zero && navVec != Vector2.zero)
			Evt.Ins.Fire(CydaFen.GameEvent.AvatarStartPerformMove.ToString(), !avatar.isWalk);
		else if (curNavInput != Vector2.zero && navVec == Vector2.zero)
			Evt.Ins.Fire(CydaFen.GameEvent.AvatarStartPerformStop.ToString(), !avatar.isWalk);
		curNavInput = navVec;
		moveDir = ToMoveDir(navVec);
		avatar.SetMovementDir(new Vector2(navVec.x, navVec.y));
	}

	private Vector3 ToMoveDir (Vector2 navVec)
	{
		if (navVec == Vector2.zero)
			return Vector3.zero;

		// SignedAngle measures counterclockwise from the stick to up. For example, a stick at
		// (1,0) gives +90, which turns forward to the right. Normalizing drops the stick's length,
		// so any non-zero input yields a unit direction.
		float eulerAngle = Vector2.SignedAngle(navVec, Vector2.up);
		Vector3 forward = Quaternion.Euler(0f, eulerAngle, 0f) * transform.forward;
		forward.y = 0f;
		return forward.normalized;
	}

	private void Update ()
	{
		if (gunCoolDown != null)
			gunCoolDown.Cool(Time.deltaTime);
	}

	private void FixedUpdate ()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed step. For example, speed 1 with a
		// 0.02 s step moves 0.02 units per step.
		avatar.UpdatePosition(moveDir * speedPerSec * Time.deltaTime);
	}

	public void Harvest (CydaFen.ObjID toolID, Action onImpact, Action onFinish)
	{
		if (isHarvesting)
			return;

		// Called while isHarvesting is still false, so it stops movement without cancelling
		// anything.
		ReceiveInputNav(Vector2.zero);
		lockOrientation = true;
		isHarvesting = true;
		avatar.Harvest(toolID, onImpact, () => {
			lockOrientation = false;
			isHarvesting = false;
			if (onFinish != null)
				onFinish.Invoke();
		});
	}

	public void Loot (int lootSec, Action onFinish)
	{
		// Harvest and Loot share isHarvesting, so neither can start while the other is running.
		if (isHarvesting)
			return;

		ReceiveInputNav(Vector2.zero);
		lockOrientation = true;
		isHarvesting = true;
		avatar.PerformLoot(lootSec, () => {
			lockOrientation = false;
			isHarvesting = false;
			if (onFinish != null)
				onFinish.Invoke();
		});
	}

	private void OnPlayerReleaseAtk (object obj)
	{
		if (gunCoolDown != null)
			gunCoolDown.IsTriggerOnCool = false;
	}

	/// <summary>
	/// The main slot wins whenever it is not empty. The sub slot is used only when the main slot is
	/// empty and the sub item has a DmgCfg; otherwise the result is null.
	/// </summary>
	public SlotSave GetUsingWpSlot ()
	{
		SlotSave usingSlot = null;
		SlotSave mainSlot = InventoryCrl.Ins.GetMainWeaponSlot();
		SlotSave subSlot = InventoryCrl.Ins.GetSubSlot();

		if (mainSlot.IsEmpty())
		{
			if (!subSlot.IsEmpty() && GameUtil.Ins.GetCfg<DmgCfg>(subSlot.ContentSave.objID) != null)
				usingSlot = subSlot;
		}
		else
		{
			usingSlot = mainSlot;
		}

		return usingSlot;
	}

	public void OnPlayerPressAtk (object wasted)
	{
		PressAtk();
	}

	private void OnMeleeAtkImpact (SlotSave wpSlot, float range)
	{
		Ray ray;
		RaycastHit hit = GetCastHitInfo(zombieLayerMask, out ray);
		if (hit.collider != null)
		{
			Vector3 hitPos = hit.point;
			hitPos.y = transform.position.y;
			// The hit point is flattened to the character's height and compared by squared
			// distance. For example, with range 2, a hit 1.5 units away gives 2.25 ≤ 4 and fires
			// the event.
			if ((hitPos - transform.position).sqrMagnitude <= range * range)
			{
				Evt.Ins.Fire(CydaFen.GameEvent.OnMainPlayerMeleeAtk.ToString(), GameUtil.Ins.GetMasterTF(hit.collider.transform), ray.direction, hit);
			}
		}
	}

	public void OnGetHit ()
	{
		avatar.PerformGetHit();
	}

	public void OnDie (Action onDieFinal)
	{
		// Repeated calls are ignored, so the die animation and callback start only once.
		if (isDead)
			return;

		isDead = true;
		// The held stick's move is dropped, so the body stays where it is, and isDead blocks any later input.
		moveDir = Vector3.zero;
		avatar.UpdatePosition(Vector3.zero);
		avatar.PerformDie(onDieFinal);
	}
}
