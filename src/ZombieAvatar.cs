using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The zombie's body, driven through masterTF: walks to the target ZAI approaches, plays the attack,
/// hit and death clips, says which body part a collider is, plays the sound cues, and hands the
/// animation events posted on the global bus by its own Animator to masterTF.
/// </summary>
public class ZombieAvatar : MonoBehaviour
{
    /// <summary>
    /// One part of the body: the collider a hit lands on and, for a limb, the object hidden once the
    /// limb is cut off.
    /// </summary>
    [Serializable]
    public class BodyPartInfo
    {
        public CydaFen.BodyPart bodyPart;
        public Collider collider;
        public GameObject limbObj;
    }

    public Transform masterTF;
    public Animator animator;
    public NavMeshAgent agent;
    public List<BodyPartInfo> listBodyPart = new List<BodyPartInfo>();
    public SoundFx idleSound, atkSound, atkImpactSound, finishAtkSound, getHitSound, dieSound;

    Transform approachTF;
    bool isApproaching;
    bool isDead;

    /// <summary>
    /// Registered in Awake, before the other zombie components register in Start, so on a hit this
    /// body stops first and a re-approach that ZAI starts at once is not cancelled afterwards.
    /// </summary>
    void Awake()
    {
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnZAIStartApproachToTarget.ToString(), OnZAIStartApproachToTarget);
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnZAIAtkTF.ToString(), OnZAIAtkTF);
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnGetHit.ToString(), OnGetHit);
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnZombieDieOnInit.ToString(), OnZombieDieOnInit);
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnZombieInitWithLostLimp.ToString(), OnZombieInitWithLostLimp);
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnPlaySound.ToString(), OnPlaySound);
        Req.Ins.RegisterHandle(masterTF.gameObject, CydaFen.GameEvent.AIAskForApproachValid.ToString(), OnAIAskForApproachValid);
        Req.Ins.RegisterHandle(masterTF.gameObject, CydaFen.GameEvent.AskForBodyPartGetHit.ToString(), OnAskForBodyPartGetHit);
        Req.Ins.RegisterHandle(masterTF.gameObject, CydaFen.GameEvent.GetShootableCollider.ToString(), OnGetShootableCollider);
        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnAnimEvent.ToString(), OnAnimEventPosted, masterTF.gameObject);
    }

    /// <summary>
    /// Deployment on land turns interaction on; a living zombie is not lootable, so it goes off
    /// again here and comes back on at death.
    /// </summary>
    void Start()
    {
        if (!isDead)
            EnableLoot(false);
    }

    /// <summary>
    /// AnimEventListener and AnimEventDispatcher post every animation event on the global bus; the
    /// ones sent from inside this zombie are passed on to masterTF, where ZombieAtkBound and
    /// ZombieSound listen. The payload is handed on as it came, since the parser reads either form.
    /// </summary>
    void OnAnimEventPosted(object data)
    {
        Transform sender = null;
        AnimEventListener.CallBackData callBackData = data as AnimEventListener.CallBackData;
        if (callBackData != null && callBackData.senderGO != null)
            sender = callBackData.senderGO.transform;
        AnimEventInfo info = data as AnimEventInfo;
        if (info != null)
            sender = info.sender;
        if (!Utils.IsParent(masterTF, sender))
            return;
        Req.Ins.Notify(masterTF.gameObject, CydaFen.GameEvent.OnAnimEvent.ToString(), data);
    }

    object OnZAIStartApproachToTarget(object[] data)
    {
        if (isDead)
            return null;
        approachTF = data[0] as Transform;
        if (approachTF == null)
            return null;
        isApproaching = true;
        agent.isStopped = false;
        agent.SetDestination(approachTF.position);
        animator.SetBool("Walk", true);
        return null;
    }

    /// <summary>
    /// Follows a target that moves (the player) until it is reached, attacked or gone.
    /// </summary>
    void Update()
    {
        if (!isApproaching)
            return;
        if (approachTF == null || !agent.isActiveAndEnabled)
        {
            StopMove();
            return;
        }
        if (agent.destination != approachTF.position)
            agent.SetDestination(approachTF.position);
    }

    /// <summary>
    /// Stands, turns to the target and swings. The attack clip's events (OnImpactAtk, OnFinishAtk)
    /// make ZombieAtkBound land the hit.
    /// </summary>
    object OnZAIAtkTF(object[] data)
    {
        if (isDead)
            return null;
        StopMove();
        Transform targetTF = data[0] as Transform;
        if (targetTF != null)
            FaceTo(targetTF.position);
        animator.SetTriggerReset("Atk");
        return null;
    }

    /// <summary>
    /// CombatCrl has already taken the HP when this arrives ({hitter, collider hit, point}). A hit
    /// that leaves HP stops the zombie until ZAI approaches again; the killing hit cuts the limb it
    /// landed on, if any, and the death counts for the horde wave.
    /// </summary>
    object OnGetHit(object[] data)
    {
        if (isDead)
            return null;
        int hp = (int)Req.Ins.Get(CydaFen.GameEvent.AskForHP.ToString(), masterTF);
        if (hp > 0)
        {
            StopMove();
            animator.SetTriggerReset("GetHit");
            return null;
        }

        Die();
        Collider hitCollider = data != null && data.Length > 1 ? data[1] as Collider : null;
        BodyPartInfo part = hitCollider != null ? FindBodyPart(hitCollider.transform) : null;
        if (part != null && IsLimb(part.bodyPart))
        {
            HideLimb(part.bodyPart);
            Req.Ins.Notify(masterTF.gameObject, CydaFen.GameEvent.OnZombieLimpBeCut.ToString(), part.bodyPart);
        }
        Evt.Ins.Fire(CydaFen.GameEvent.OnZombieDie.ToString(), masterTF);
        return null;
    }

    /// <summary>
    /// Loaded already dead: lies dead at once; the death was counted when it happened.
    /// </summary>
    object OnZombieDieOnInit(object[] data)
    {
        Die();
        return null;
    }

    object OnZombieInitWithLostLimp(object[] data)
    {
        Parser.GetZombieLimpDismember(data, out var bodyPart);
        HideLimb(bodyPart);
        return null;
    }

    /// <summary>
    /// The cues ZombieSound sends: Idle, Atk, AtkImpact, FinishAtk, GetHit and Die. A cue without a
    /// sound set is silent.
    /// </summary>
    object OnPlaySound(object[] data)
    {
        string cue = data != null && data.Length > 0 ? data[0] as string : null;
        SoundFx sound = null;
        if (cue == "Idle")
            sound = idleSound;
        else if (cue == "Atk")
            sound = atkSound;
        else if (cue == "AtkImpact")
            sound = atkImpactSound;
        else if (cue == "FinishAtk")
            sound = finishAtkSound;
        else if (cue == "GetHit")
            sound = getHitSound;
        else if (cue == "Die")
        {
            sound = dieSound;
            if (idleSound != null)
                idleSound.Stop();
        }
        if (sound != null)
            sound.Play();
        return null;
    }

    object OnAIAskForApproachValid(object[] data)
    {
        return !isDead && agent.isActiveAndEnabled;
    }

    /// <summary>
    /// data[0]: the transform of the collider hit. Null when it is not one of the body parts.
    /// </summary>
    object OnAskForBodyPartGetHit(object[] data)
    {
        Transform hitTF = data != null && data.Length > 0 ? data[0] as Transform : null;
        BodyPartInfo part = FindBodyPart(hitTF);
        if (part == null)
            return null;
        return part.bodyPart;
    }

    object OnGetShootableCollider(object[] data)
    {
        List<Collider> listCollider = new List<Collider>();
        foreach (BodyPartInfo part in listBodyPart)
        {
            if (part.collider != null)
                listCollider.Add(part.collider);
        }
        return listCollider;
    }

    void Die()
    {
        if (isDead)
            return;
        isDead = true;
        StopMove();
        agent.enabled = false;
        animator.SetTriggerReset("Die");
        EnableLoot(true);
    }

    void StopMove()
    {
        isApproaching = false;
        approachTF = null;
        if (agent.isActiveAndEnabled)
            agent.ResetPath();
        animator.SetBool("Walk", false);
    }

    void FaceTo(Vector3 position)
    {
        Vector3 dir = position - masterTF.position;
        dir.y = 0;
        if (dir.sqrMagnitude > 0.0001f)
            masterTF.rotation = Quaternion.LookRotation(dir);
    }

    void EnableLoot(bool enable)
    {
        LandObjCrl landObjCrl = masterTF.GetComponent<LandObjCrl>();
        if (landObjCrl != null)
            landObjCrl.EnablePlayerInteract_(enable);
    }

    BodyPartInfo FindBodyPart(Transform hitTF)
    {
        if (hitTF == null)
            return null;
        foreach (BodyPartInfo part in listBodyPart)
        {
            if (part.collider != null && part.collider.transform == hitTF)
                return part;
        }
        return null;
    }

    bool IsLimb(CydaFen.BodyPart bodyPart)
    {
        return bodyPart == CydaFen.BodyPart.LeftArm || bodyPart == CydaFen.BodyPart.RightArm
            || bodyPart == CydaFen.BodyPart.LeftLeg || bodyPart == CydaFen.BodyPart.RighLeg;
    }

    void HideLimb(CydaFen.BodyPart bodyPart)
    {
        foreach (BodyPartInfo part in listBodyPart)
        {
            if (part.bodyPart == bodyPart && part.limbObj != null)
                part.limbObj.SetActive(false);
        }
    }
}
