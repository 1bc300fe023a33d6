/*
 * Base class for character visuals: every movement, aim, attack, harvest, loot, wear, hit and
 * death hook is virtual and empty, so subclasses override only what they display.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CharacterAvatar : MonoBehaviour {

    public bool isWalk = true;

    public virtual void SetMovementDir(Vector2 moveDir) { }

    public virtual void SetAimAngle(float angle) { }

    public virtual void UpdatePosition(Vector3 moveDir) {  }

    public virtual void UpdateOrientation(Vector2 angle) {  }

    /// <summary>
    /// The base versions never invoke the callbacks passed to them, so a caller that waits on
    /// onFireCB, onFinish or onDieFinish relies on an override.
    /// </summary>
    public virtual void PerformFire(Action onFireCB, params object[] data)    {    }

    public virtual void Harvest(CydaFen.ObjID objID, Action onImpact, Action onFinish)    {    }

    public virtual void InteruptCurAction()  { }

    public virtual void PerformMove() { }

    public virtual void PerformLoot(int openSec, Action onFinish) { }

    public virtual void UpdateWear(List<SlotSave> listEquipmentSlot) { }

    public virtual void CheckForHoldItem(SlotSave mainSlot,SlotSave subSlot) { }

    public virtual void PerformMeleeAtk(CydaFen.ObjID objID, Action onAtkImpact) { }

    public virtual void PerformFistAtk(Action onAtkImpact) { }

    public virtual void PerformGetHit() { }

    public virtual void PerformDie(Action onDieFinish) { }
}
