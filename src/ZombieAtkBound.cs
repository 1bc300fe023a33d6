/*
 * Collects what touches the attack trigger and reports it when the blow lands. OnZAIAtkTF enables
 * the collider. On the OnImpactAtk animation event, each collected transform is mapped to its
 * master and OnZombieAktSomeThing is fired with that list. OnFinishAtk disables the collider and
 * clears the list, ready for the next swing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Atk 范围
/// </summary>
public class ZombieAtkBound : MonoBehaviour
{
    public Transform masterTF;
    public Collider mainCollider;

    /// <summary>
    /// A list, so a transform that enters twice appears twice; each exit removes one entry.
    /// </summary>
    List<Transform> listTFInBound = new List<Transform>();

    void Start()
    {
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnZAIAtkTF.ToString(), OnZAIAtkTF);
        Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnAnimEvent.ToString(), OnAnimEvent);
    }

    object OnAnimEvent(object[] data)
    {
        var e = Parser.GetZombieAnimatorEvt(data);
        if (e == "OnImpactAtk")
        {
            var listRealTF = new List<Transform>();
            foreach (var item in listTFInBound)
            {
                listRealTF.Add(GameUtil.Ins.GetMasterTF(item));
            }
            Evt.Ins.Fire(CydaFen.GameEvent.OnZombieAktSomeThing.ToString(), masterTF, listRealTF);
        }
        else if (e == "OnFinishAtk")
        {
            mainCollider.enabled = false;
            listTFInBound.Clear();
        }
        return null;
    }

    object OnZAIAtkTF(object[] data)
    {
        mainCollider.enabled = true;
        return null;
    }

    void OnTriggerEnter(Collider other)
    {
        listTFInBound.Add(other.transform);
    }

    void OnTriggerExit(Collider other)
    {
        listTFInBound.Remove(other.transform);
    }
}
