/*
 * Moves a NavMeshAgent across off-mesh links by script instead of by the agent itself. Start is a
 * never-ending coroutine that checks once per frame whether the agent is on a link, runs the
 * movement coroutine chosen by m_Method to completion, and then hands the agent back to
 * navigation. Every movement coroutine sets the transform directly and aims at the link's end
 * point raised by the agent's baseOffset.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

// This script moves the agent between the start and end point of an off-mesh link
[RequireComponent(typeof(NavMeshAgent))]
public class AgentLinkMover : MonoBehaviour
{
    public OffMeshLinkMoveMethod m_Method = OffMeshLinkMoveMethod.Parabola;
    public AnimationCurve m_Curve = new AnimationCurve();

    IEnumerator Start ()
    {
        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        // With automatic traversal off, the agent stops at each link and waits until
        // CompleteOffMeshLink is called below.
        agent.autoTraverseOffMeshLink = false;
        while (true)
        {
            if (agent.isOnOffMeshLink)
            {
                if (m_Method == OffMeshLinkMoveMethod.NormalSpeed)
                    yield return StartCoroutine(NormalSpeed(agent));      
                else if (m_Method == OffMeshLinkMoveMethod.Parabola)
                    yield return StartCoroutine(Parabola(agent, 2.0f, 0.5f));
                else if (m_Method == OffMeshLinkMoveMethod.Curve)
                    yield return StartCoroutine(Curve(agent, 0.5f));
                // Called only after the chosen movement coroutine has finished, so the agent
                // resumes its path from the link's end.
                agent.CompleteOffMeshLink();
            }
            // Waits one frame between checks, both while idle and after a link is done.
            yield return null;
        }
    }

    IEnumerator NormalSpeed(NavMeshAgent agent)
    {
        OffMeshLinkData data = agent.currentOffMeshLinkData;
        // The transform sits baseOffset above the navmesh, so the target is raised by the same
        // amount to avoid a snap at the end.
        Vector3 endPos = data.endPos + Vector3.up*agent.baseOffset;
        while (agent.transform.position != endPos)
        {
            // MoveTowards never overshoots, so the position eventually equals endPos exactly and
            // the loop ends; the step is agent.speed units per second.
            agent.transform.position = Vector3.MoveTowards(agent.transform.position, endPos, agent.speed * Time.deltaTime);
            yield return null;
        }
    }
    
    IEnumerator Parabola(NavMeshAgent agent, float height, float duration)
    {
        OffMeshLinkData data = agent.currentOffMeshLinkData;
        Vector3 startPos = agent.transform.position;
        Vector3 endPos = data.endPos + Vector3.up*agent.baseOffset;
        float normalizedTime = 0.0f;
        while (normalizedTime < 1.0f)
        {
            // 4h(t - t²) is zero at t = 0 and t = 1 and peaks at t = 0.5; with height 2 that peak
            // is 2 * 4 * 0.25 = 2 units above the straight line.
            float yOffset = height * 4.0f * (normalizedTime - normalizedTime * normalizedTime);
            agent.transform.position = Vector3.Lerp(startPos, endPos, normalizedTime) + yOffset * Vector3.up;
            // With duration 0.5, a 60 fps frame adds about 0.033, so the jump takes roughly 30
            // frames.
            normalizedTime += Time.deltaTime / duration;
            yield return null;
        }
    }
    
    IEnumerator Curve(NavMeshAgent agent, float duration)
    {
        OffMeshLinkData data = agent.currentOffMeshLinkData;
        Vector3 startPos = agent.transform.position;
        Vector3 endPos = data.endPos + Vector3.up * agent.baseOffset;
        float normalizedTime = 0.0f;
        while (normalizedTime < 1.0f)
        {
            // The curve is sampled on normalized time 0..1, and its value is added as a vertical
            // offset to the straight start-to-end line.
            float yOffset = m_Curve.Evaluate(normalizedTime);
            agent.transform.position = Vector3.Lerp(startPos, endPos, normalizedTime) + yOffset * Vector3.up;
            normalizedTime += Time.deltaTime / duration;
            yield return null;
        }
    }

}
