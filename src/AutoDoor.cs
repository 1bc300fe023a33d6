/*
 * Swings a door open when something enters its trigger and closes it three seconds after the most
 * recent entry. The opening direction depends on which side marker the entering object is nearer
 * to. Only one tween id is tracked, so each new rotation cancels the one still running.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoDoor : MonoBehaviour
{
    public Transform doorTF;
    public Transform openDoorASide;
    public Transform openDoorBSide;
    public float rotateOnSideA;
    public Collider triggerCollider;

    bool isOpening;

    int doorRotID = -1;


    private void OnTriggerEnter(Collider other)
    {
        // Every entry restarts the three-second close timer, even while the door is already open,
        // so the door stays open while objects keep entering.
        Invoker.Remove(CloseDoor);
        Invoker.invoke(CloseDoor, 3f, null, false);

        if (isOpening)
            return;

        isOpening = true;
        Transform avatarTF = other.transform;
        float rotateVal = 0;

        float distToOpenSideA = (avatarTF.position - openDoorASide.position).sqrMagnitude;
        float distToOpenSideB = (avatarTF.position - openDoorBSide.position).sqrMagnitude;
        rotateVal = rotateOnSideA;
        // When the object is nearer to side A, or equally near, the door turns by +rotateOnSideA;
        // when it is nearer to side B, the sign is flipped.
        if(distToOpenSideA>distToOpenSideB)
        {
            rotateVal = -rotateOnSideA;
        }
        LeanTween.cancel(doorRotID);
        doorRotID = LeanTween.rotateLocal(doorTF.gameObject, new Vector3(0, rotateVal, 0), 1f).setEaseOutExpo().uniqueId;
        Evt.Ins.Fire(CydaFen.GameEvent.OnPlaySound.ToString(), transform,"OnDoorOpen");
    }

    void CloseDoor(object wasted)
    {
        LeanTween.cancel(doorRotID);
        doorRotID = LeanTween.rotateLocal(doorTF.gameObject, new Vector3(0, 0, 0), 1f).setEaseOutExpo().uniqueId;
        isOpening = false;
    }
}
