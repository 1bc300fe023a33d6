/*
 * Answers AskForAboveHeadPosition on masterTF's object with the current world position of
 * aboveHeadTF.
 */
using UnityEngine;

public class ZAnchorInfo : MonoBehaviour
{
    public Transform masterTF, aboveHeadTF;

    void Start()
    {
        Req.Ins.RegisterHandle(masterTF.gameObject, CydaFen.GameEvent.AskForAboveHeadPosition.ToString(), OnAskForAboveHeadPosition);
    }

    object OnAskForAboveHeadPosition(object[] data)
    {
        return aboveHeadTF.position; 
    }
}
