/*
 * Once per second while enabled, finds colliders on targetLayer within distance and within half of
 * angle from forward, and reports each one that no obstructViewLayer collider hides. A visible
 * target goes to OnSign if it is set. Otherwise an OnTFInSign notification carrying the target's
 * master transform is sent through Req on masterTF's object. An OnDisableLignOfSign notification
 * registered on masterTF deactivates this object, and OnDisable then stops the polling.
 */
using System;
using System.Collections;
using UnityEngine;

public class LineOfSign : MonoBehaviour
{
    public Transform masterTF;
    public LayerMask targetLayer;
    public LayerMask obstructViewLayer;
    public float distance = 5;
    public float height = 1.5f;
    public float angle;
    public Action<Collider> OnSign;


    IEnumerator routineCheckOnSign;


    void OnEnable()
    {
        // The first check runs one second after enabling.
        routineCheckOnSign = CheckOnSign(1);
        StartCoroutine(routineCheckOnSign);
    }

    void OnDisable()
    {
        StopCoroutine(routineCheckOnSign);
    }

    // Use this for initialization
    void Start()
    {
        if (masterTF != null)
        {
            Req.Ins.RegisterNotify(masterTF.gameObject, CydaFen.GameEvent.OnDisableLignOfSign.ToString(), OnDisableLignOfSign);
        }
    }

    object OnDisableLignOfSign(object[] data)
    {
        gameObject.SetActive(false);
        return null;
    }

    IEnumerator CheckOnSign(float intervalSec)
    {
        while (true)
        {
            yield return new WaitForSeconds(intervalSec);
            CheckOnSign();
        }
    }

    public Vector3 AngleToDir(float degree)
    {
        // Adds the object's yaw, so degree is measured from its facing; example: 90 with yaw 0
        // gives (1, 0, 0).
        float worldDegree = degree + transform.rotation.eulerAngles.y;
        return new Vector3(Mathf.Sin(worldDegree * Mathf.Deg2Rad), 0, Mathf.Cos(worldDegree * Mathf.Deg2Rad));
    }

    public void CheckOnSign()
    {
        Collider[] targets = Physics.OverlapSphere(transform.position, distance, targetLayer);
        foreach (var target in targets)
        {
            // Example: with angle 90, targets up to 45 degrees off forward pass this test.
            if (Vector3.Angle(target.transform.position - transform.position, transform.forward) <= angle * 0.5f)
            {
                Vector3 dirToTarget = target.transform.position - transform.position;
                float distToTarget = dirToTarget.magnitude;
                // Casts from this position toward the target; any obstructViewLayer hit closer
                // than the target means the view is blocked.
                if (!Physics.Raycast(transform.position, dirToTarget.normalized, distToTarget, obstructViewLayer))
                {
                    if (OnSign != null)
                    {
                        OnSign(target);
                    }
                    else
                    {
                        Transform targetMasterTF = GameUtil.Ins.GetMasterTF(target.transform);
                        Req.Ins.Notify(masterTF.gameObject, CydaFen.GameEvent.OnTFInSign.ToString(), new object[] { targetMasterTF });
                    }
                }
            }
        }
    }
}
