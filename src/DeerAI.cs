/*
 * Makes a deer flee on its NavMeshAgent, either from whatever its sight trigger reports or from
 * whoever hit it. The deer plays its run animation until the agent arrives, then goes back to
 * idle. HP is asked for through Req on each hit and on each land-object deployment. At zero or
 * below, the sight trigger and the agent are switched off and the death animation plays. The
 * isRuning flag links Flee to Update, which checks for arrival only while the flag is set and the
 * agent is enabled.
 */
using UnityEngine;
using UnityEngine.AI;
using CydaFen;

public class DeerAI : MonoBehaviour
{
    public LineOfSign lineOfSign;
    public Deer deer;
    public NavMeshAgent agent;
    public Transform masterTF;

    /// <summary>
    /// Size of the land, taken as centred on the origin: landW spans x and landH spans z, so the
    /// edges sit at plus or minus half of each.
    /// </summary>
    public float landW, landH;
    bool isRuning;
    public float preFleeDst = 5f;

    void Start()
    {
        lineOfSign.OnSign = OnSign;
        Req.Ins.RegisterNotify(gameObject, GameEvent.OnGetHit.ToString(), OnGetHit);
        Req.Ins.RegisterNotify(gameObject, GameEvent.OnLandObjDeployed.ToString(), OnLandObjDeployed);
    }

    object OnLandObjDeployed(object[] data)
    {
        int hp = (int)Req.Ins.Get(GameEvent.AskForHP.ToString(), transform);
        if (hp <= 0)
        {
            lineOfSign.gameObject.SetActive(false);
            agent.enabled = false;
            deer.PerformDie(false);
            isRuning = false;
        }
        return null;
    }

    object OnGetHit(object[] data)
    {
        int hp = (int)Req.Ins.Get(GameEvent.AskForHP.ToString(), transform);
        if (hp > 0)
        {
            Transform fromTF;
            Parser.GetBeHitInfo(data, out fromTF);
            Flee(fromTF);
        }
        else
        {
            lineOfSign.gameObject.SetActive(false);
            agent.enabled = false;
            deer.PerformDie(true);
            isRuning = false;

            // On a fatal hit, the save object returned for masterTF gets masterTF's current
            // position and Euler rotation.
            PropertyContainer bs = (PropertyContainer)Req.Ins.Get(GameEvent.AskForSaveObj.ToString(), masterTF);
            SavePropUtil.Ins.SetPosition(bs, masterTF.position);
            SavePropUtil.Ins.SetRotation(bs, masterTF.rotation.eulerAngles);
        }
        return null;
    }

    void OnSign(Collider obj)
    {
        Flee(obj.transform);
    }

    float GetMinFleeDst()
    {
        // Distance to the nearest x or z edge, capped at preFleeDst, so the result never exceeds
        // preFleeDst. Example: landW 20 with x at 8 gives 10 - 8 = 2, so minDst is 2.
        float dstToMinX = Mathf.Min((landW * 0.5f) - Mathf.Abs(transform.position.x), preFleeDst);
        float dstToMinY = Mathf.Min((landH * 0.5f) - Mathf.Abs(transform.position.z), preFleeDst);
        float minDst = Mathf.Min(dstToMinX, dstToMinY);
        return minDst;
    }

    void Flee(Transform from)
    {
        float minDst = GetMinFleeDst();
        Vector3 toPos;
        // When closer than preFleeDst to an edge, the deer picks a random point anywhere on the
        // land instead of running straight away.
        if (minDst < preFleeDst)
        {
            float x = Random.Range(-landW * 0.5f, landW * 0.5f);
            float z = Random.Range(-landH * 0.5f, landH * 0.5f);
            toPos = new Vector3(x, 0, z);
        }
        else
        {
            // The deer runs directly away from the source, turned by up to 22.5 degrees either way
            // around the vertical axis, for exactly minDst, which in this branch equals
            // preFleeDst.
            Vector3 dir = transform.position - from.position;
            float xzAngle = Random.Range(-22.5f, 22.5f);
            dir = Quaternion.AngleAxis(xzAngle, Vector3.up) * dir;
            dir = dir.normalized;
            toPos = transform.position + dir * minDst;
        }
        agent.SetDestination(toPos);
        deer.PerformRun();
        isRuning = true;
    }

    void Update()
    {
        if (!isRuning)
        {
            return;
        }

        if (!agent.enabled)
        {
            return;
        }

        if (Utils.AgentReachDestination(agent))
        {
            isRuning = false;
            deer.PerformIdle();
        }
    }
}
