/*
 * Keeps a zombie's saved property container in step with combat and answers data requests. At end
 * of the first frame it reads HP: a zombie already at zero or below is marked dead and announces
 * OnZombieDieOnInit, and a saved lost limb is announced through OnZombieInitWithLostLimp. Later
 * hits that bring HP to zero store position and rotation, cut limbs are written to the container,
 * and requests for AI type and HP ratio are answered from the container and HP data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombieDataHandler : MonoBehaviour
{
    public Transform masterTF;
    bool isDead;
    PropertyContainer curBs;
    /// <summary>
    /// Caches the first non-null answer; a null answer is requested again on the next access.
    /// </summary>
    public PropertyContainer CurBs
    {
        get
        {
            if (curBs == null)
                curBs = (PropertyContainer)Req.Ins.Get(CydaFen.GameEvent.AskForSaveObj.ToString(), masterTF);
            return curBs;
        }
    }

    void Start()
    {
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnGetHit.ToString(), OnGetHit);
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnZombieLimpBeCut.ToString(), OnZombieLimpBeCut);
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnSeftDestruct.ToString(), OnSeftDestruct);
        Req.Ins.RegisterHandle(masterTF.gameObject, CydaFen.GameEvent.AskForAIType.ToString(), OnAskForAIType);
        Req.Ins.RegisterHandle(masterTF.gameObject, CydaFen.GameEvent.ZombieAskForHPRatio.ToString(), OnZombieAskForHPRatio);
        StartCoroutine(WaitEndOfFrame(() =>
        {
            var hp = (int)Req.Ins.Get(CydaFen.GameEvent.AskForHP.ToString(), masterTF);
            if (hp <= 0)
            {
                isDead = true;
                Req.Ins.Notify(masterTF.gameObject, CydaFen.GameEvent.OnZombieDieOnInit.ToString()); // we know obj is dead
            }

            var limp = SavePropUtil.Ins.GetLostLimp(CurBs);
            if (limp != CydaFen.BodyPart.None)
                Req.Ins.Notify(masterTF.gameObject, CydaFen.GameEvent.OnZombieInitWithLostLimp.ToString(), limp);
        }));
    }

    /// <summary>
    /// Relays the per-object self-destruct message as a global event carrying masterTF.
    /// </summary>
    object OnSeftDestruct(object[] data)
    {
        Evt.Ins.Fire(CydaFen.GameEvent.OnSeftDestruct.ToString(), masterTF); // we know obj is dead
        return null;
    }

    object OnZombieAskForHPRatio(object[] data)
    {
        return (float)Req.Ins.Get(CydaFen.GameEvent.AskForHPRatio.ToString(), masterTF);
    }

    object OnAskForAIType(object[] data)
    {
        return SavePropUtil.Ins.GetZombieAIType(CurBs);
    }

    object OnZombieLimpBeCut(object[] data)
    {
        Parser.GetZombieLimpDismember(data, out var bodyPart);
        SavePropUtil.Ins.SetZombieLostLimp(CurBs, bodyPart);
        return null;
    }

    object OnGetHit(object[] data)
    {
        var hp = (int)Req.Ins.Get(CydaFen.GameEvent.AskForHP.ToString(), masterTF);
        // isDead makes the pose save happen only on the first hit that finds HP at or below zero.
        if (!isDead && hp  <= 0) {
            isDead = true;
            SavePropUtil.Ins.SetPosition(CurBs, masterTF.position);
            SavePropUtil.Ins.SetRotation(CurBs, masterTF.rotation.eulerAngles);
        }
        return null;
    }

    IEnumerator WaitEndOfFrame(System.Action onFinish)
    {
        yield return new WaitForEndOfFrame ();
        onFinish ();
    }
}
