/*
 * On a left click without LeftShift held, casts a ray from the main camera through the mouse and
 * sends the agent to the hit point.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class ClickToMove : MonoBehaviour
{
    NavMeshAgent m_Agent;
    RaycastHit m_HitInfo = new RaycastHit();
	
    void Start ()
    {
        m_Agent = GetComponent<NavMeshAgent>();
    }

    void Update ()
    {
        if (Input.GetMouseButtonDown(0) && !Input.GetKey(KeyCode.LeftShift))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // If the ray hits nothing, the agent keeps its current destination.
            if (Physics.Raycast(ray.origin, ray.direction, out m_HitInfo))
                m_Agent.destination = m_HitInfo.point;
            }
    }
}
