/*
 * Drives a zombie's choice of target and its attack loop through messages on masterTF's object.
 * Start registers the handlers, then at end of frame asks for the AI type. An Active zombie starts
 * a two-second polling loop that picks the closest attackable transform. Apprach either requests
 * movement toward the target or, if the target is already in attack range, goes straight to
 * FireAtkEvt, which sends an attack message and reschedules itself every atkInterval while
 * targetInRange holds. Range enter and exit, sign, hit and land-list messages update curTargetTF,
 * targetInRange and listTFInRange, and most handlers stop once isDead is set.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ZAI : MonoBehaviour
{
    public Transform masterTF;
    /// <summary>
    /// True only while curTargetTF itself is inside attack range; other transforms entering range
    /// leave it unchanged.
    /// </summary>
    bool targetInRange;
    Transform curTargetTF;
    /// <summary>
    /// The pending attack repeat, kept so that scheduling a new one or switching to approach stops
    /// the old one first.
    /// </summary>
    IEnumerator atkTarget;
    /// <summary>
    /// Every transform reported in attack range and not yet reported out, target or not; Apprach
    /// checks it to skip movement.
    /// </summary>
    HashSet<Transform> listTFInRange = new HashSet<Transform>();
    /// <summary>
    /// Restarted on each hit, so only the last hit's delay decides when the zombie resumes.
    /// </summary>
    IEnumerator resumeAfterGetHit;
    /// <summary>
    /// A recovery time of zero or less makes OnGetHit react at once instead of waiting.
    /// </summary>
    public float atkInterval = 2f, interuptByGetHitRecoverTime = 1f;
    bool isDead;

    void Start()
    {
        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnListLandObjChange_Step2.ToString(), OnListLandObjChange, masterTF.gameObject);
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnTFInAtkRange.ToString(), OnTFInAtkRange);
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnTFOutAtkRange.ToString(), OnTFOutAtkRange);
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnGetHit.ToString(), OnGetHit);
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnTFInSign.ToString(), OnTFInSign);
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnZombieDieOnInit.ToString(), OnMyDie);
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnSeftDestruct.ToString(), OnMyDie);
        Req.Ins.RegisterHandle(masterTF.gameObject, CydaFen.GameEvent.AskForStealKill.ToString(), OnAskForStealKill);
        // Runs at end of frame, after this frame's Start calls, so handlers registered there, such
        // as the AI type answer, exist when asked.
        StartCoroutine(WaitForEndOfFrame(() =>
        {
            var aiType = (CydaFen.ZombieAIType)Req.Ins.Get(masterTF.gameObject, CydaFen.GameEvent.AskForAIType.ToString());
            if (aiType == CydaFen.ZombieAIType.Active)
            {
                StartCoroutine (FindTarget ());
                StartCoroutine(WaitForEndOfFrame(()=> Req.Ins.Notify(masterTF.gameObject, CydaFen.GameEvent.OnDisableLignOfSign.ToString())));
            }
        }));
    }

    /// <summary>
    /// Offers a steal kill only while alive and holding no target.
    /// </summary>
    object OnAskForStealKill(object[] data)
    {
        if (isDead)
            return false;
        return curTargetTF == null;
    }

    object OnMyDie(object[] data)
    {
        isDead = true;
        return null;
    }

    object OnTFInSign(object[] data)
    {
        if (IsDead())
            return null;
        if (curTargetTF != null) //presever the already approched one, when in this object atked sign, skip it
            return null;
        Parser.GetTFInSign(data, out var targetInSign);
        curTargetTF = targetInSign;
        Apprach(curTargetTF);
        return null;
    }

    /// <summary>
    /// With a positive recovery time, each hit restarts the wait: at 1 second, hits at 0 and 0.5
    /// seconds resume at 1.5 seconds. The approach-valid check is only made on the immediate path.
    /// </summary>
    object OnGetHit(object[] data)
    {
        if (interuptByGetHitRecoverTime <= 0)
        {
            if (IsDead())
                return null;
            var canApproach = Req.Ins.Get<bool>(masterTF.gameObject, CydaFen.GameEvent.AIAskForApproachValid.ToString());
            Debug.Log("can approach : " + canApproach);
            if (!canApproach)
                return null;
            FindAndApproachTarget();
        }
        else
        {
            if (resumeAfterGetHit != null)
                StopCoroutine(resumeAfterGetHit);
            resumeAfterGetHit = Utils.WaitFor(interuptByGetHitRecoverTime, () =>
            {
                if (!IsDead())
                    FindAndApproachTarget();
            });
            StartCoroutine(resumeAfterGetHit);
        }

        return null;
    }

    /// <summary>
    /// Keeps the current target if one is held; otherwise picks the closest, and does nothing when
    /// none is found.
    /// </summary>
    void FindAndApproachTarget()
    {
        if (curTargetTF == null)
        {
            curTargetTF = FindClosestTarget();
            if (curTargetTF != null)
                Apprach(curTargetTF);
        }
        else
            Apprach(curTargetTF);
    }

    /// <summary>
    /// Once true, isDead stays true without asking HP again; an HP read of zero or below also sets
    /// it.
    /// </summary>
    bool IsDead()
    {
        if (!isDead)
        {
            var hp = (int)Req.Ins.Get(CydaFen.GameEvent.AskForHP.ToString(), masterTF);
            isDead = hp <= 0;
        }

        return isDead;
    }

    IEnumerator WaitForEndOfFrame(Action onFinish)
    {
        yield return new WaitForEndOfFrame ();
        onFinish ();
    }

    /// <summary>
    /// Runs for the component's lifetime and only acts when no target is held, so a held target is
    /// never swapped for a closer one.
    /// </summary>
    IEnumerator FindTarget()
    {
        while (true)
        {
            yield return new WaitForSeconds (2f);
            if (curTargetTF == null)
            {
                curTargetTF = FindClosestTarget();
                if (curTargetTF != null)
                {
                    Apprach(curTargetTF);
                }
            }
        }
    }

    /// <summary>
    /// The pending attack is not stopped here: its next tick finds targetInRange false and
    /// approaches again.
    /// </summary>
    object OnTFOutAtkRange(object[] data)
    {
        if (IsDead())
            return null;
        Parser.GetTFInRange(data, out var tfOutRange);
        if (tfOutRange == null)
            return null;
        listTFInRange.Remove(tfOutRange);
        if (tfOutRange != curTargetTF)
            return null;
        targetInRange = false;
        return null;
    }

    object OnTFInAtkRange(object[] data)
    {
        if (IsDead())
            return null;
        Parser.GetTFInRange(data, out var tfInRange);
        if (tfInRange == null)
            return null;
        OnTFInAtkRange(tfInRange);
        return null;
    }

    /// <summary>
    /// Every transform entering range is recorded, but only the current target starts the attack.
    /// </summary>
    void OnTFInAtkRange(Transform targetInRange)
    {
        listTFInRange.Add(targetInRange);
        if (targetInRange != curTargetTF)
            return;
        this.targetInRange = true;
        FireAtkEvt();
    }

    /// <summary>
    /// With atkInterval 2, attacks go out at t, t+2, t+4 while in range; after the target leaves,
    /// the next tick at most 2 seconds later switches to approaching.
    /// </summary>
    void FireAtkEvt()
    {
        if (curTargetTF == null)
            return;
        if (IsDead())
            return;
        if (targetInRange)
        {
            Req.Ins.Notify(masterTF.gameObject, CydaFen.GameEvent.OnZAIAtkTF.ToString(), curTargetTF);
            if (atkTarget != null)
                StopCoroutine(atkTarget);
            atkTarget = WaitFor(atkInterval, FireAtkEvt);
            StartCoroutine(atkTarget);
        }
        else
        {
            if (atkTarget != null)
                StopCoroutine(atkTarget);
            Apprach(curTargetTF);
        }
    }

    IEnumerator WaitFor(float sec, Action onFinish)
    {
        yield return new WaitForSeconds (sec);
        onFinish ();
    }

    /// <summary>
    /// Drops a target that left the attackable list; the polling loop or the next hit can then pick
    /// a new one.
    /// </summary>
    void OnListLandObjChange(object obj)
    {
        if (IsDead())
            return;
        if (curTargetTF == null)
            return;
        var list = Req.Ins.Get(CydaFen.GameEvent.ZombieAskForListTFAtkable.ToString()) as List<Transform>;
        if (!list.Contains(curTargetTF))
        {
            curTargetTF = null;
            targetInRange = false;
        }
    }

    /// <summary>
    /// A target already in listTFInRange goes straight to the attack path, since it is already
    /// inside range.
    /// </summary>
    void Apprach(Transform target)
    {
        Debug.LogFormat("zombie {0} apprach {1}", transform.parent.name, target.name);
        curTargetTF = target;
        if (!listTFInRange.Contains(target))
            Req.Ins.Notify(masterTF.gameObject, CydaFen.GameEvent.OnZAIStartApproachToTarget.ToString(), target);
        else
            OnTFInAtkRange(target);
    }

    /// <summary>
    /// Compares squared distances, which keeps the same order without square roots: distances 3 and
    /// 4 compare as 9 and 16. Ties keep the earlier item; an empty list returns null.
    /// </summary>
    Transform FindClosestTarget(List<Transform> listTarget)
    {
        if (listTarget == null)
            return null;
        float distance = float.MaxValue;
        Transform target = null;
        foreach (var item in listTarget)
        {
            var sqrDist = (item.position - transform.position).sqrMagnitude;

            if (sqrDist < distance)
            {
                distance = sqrDist;
                target = item.transform;
            }
        }

        return target;
    }

    Transform FindClosestTarget()
    {
        // A result that is not a List of Transform becomes null through as, so no target is
        // chosen.
        var list = Req.Ins.Get(CydaFen.GameEvent.ZombieAskForListTFAtkable.ToString()) as List<Transform>;
        return FindClosestTarget(list);
    }
}
