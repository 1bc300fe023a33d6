/*
 * Turns a zombie's messages into named sound requests sent back as OnPlaySound. At end of the
 * first frame it plays Idle if HP is above zero. Attack start, impact and finish map to Atk,
 * AtkImpact and FinishAtk, and hits play GetHit while alive and Die after death.
 */
using UnityEngine;

public class ZombieSound : MonoBehaviour
{
    public Transform masterTF;
    /// <summary>
    /// playDiedSound limits Die to one play; dying on init sets it too, so a zombie loaded dead
    /// never plays Die.
    /// </summary>
    bool isDead, playDiedSound;

    void Start()
    {
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnGetHit.ToString(), OnGetHit);
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnZombieDieOnInit.ToString(), OnZombieDie);
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnAnimEvent.ToString(), OnAnimEvent);
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnZAIAtkTF.ToString(), OnZAIAtkTF);
        
        StartCoroutine(Utils.WaitForEndOfFrame(() =>
        {
            var hp = (int)Req.Ins.Get(CydaFen.GameEvent.AskForHP.ToString(), masterTF);
            if (hp > 0)
            {
                Req.Ins.Notify(masterTF.gameObject, CydaFen.GameEvent.OnPlaySound.ToString(), "Idle");
            }
        }));
    }

    object OnZAIAtkTF(object[] data)
    {
        Req.Ins.Notify(masterTF.gameObject, CydaFen.GameEvent.OnPlaySound.ToString(), "Atk");
        return null;
    }

    object OnAnimEvent(object[] data)
    {
        var e = Parser.GetZombieAnimatorEvt(data);
        if (e == "OnFinishAtk")
        {
            Req.Ins.Notify(masterTF.gameObject, CydaFen.GameEvent.OnPlaySound.ToString(), "FinishAtk");
        }
        else if (e == "OnImpactAtk")
        {
            Req.Ins.Notify(masterTF.gameObject, CydaFen.GameEvent.OnPlaySound.ToString(), "AtkImpact");
        }
        return null;
    }

    object OnZombieDie(object[] data)
    {
        playDiedSound = true;
        isDead = true;
        return null;
    }

    object OnGetHit(object[] data)
    {
        if (!IsDead())
        {
            Req.Ins.Notify(masterTF.gameObject, CydaFen.GameEvent.OnPlaySound.ToString(), "GetHit");
        }
        else if (!playDiedSound)
        {
            playDiedSound = true;
            Req.Ins.Notify(masterTF.gameObject, CydaFen.GameEvent.OnPlaySound.ToString(), "Die");

        }
        return null;
    }

    /// <summary>
    /// A zero HP read here is not stored; isDead only becomes true through OnZombieDieOnInit, so HP
    /// is queried on each call until then.
    /// </summary>
    bool IsDead()
    {
        if (!isDead)
        {
            var hp = (int)Req.Ins.Get(CydaFen.GameEvent.AskForHP.ToString(), masterTF);
            return hp <= 0;
        }
        return true;
    }
}
