/*
 * Runs in OnAnimatorMove, so the Animator's root motion is not applied on its own. Rotation comes
 * from the animator's root rotation or from facing the agent's desired velocity, and the agent's
 * velocity can be driven by the animation's motion. veloCrl starts as Animator, the first enum
 * value, and rotationCrl starts as Agent.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// reference: http://forum.unity3d.com/threads/m_controlling-motion-getting-root-motion-animation-showing-in-scene-view.269546/#post-1776617
/// </summary>
public class AIRootMotion : MonoBehaviour
{
    Animator animator;
    NavMeshAgent agent;
    Crl veloCrl;
    Crl rotationCrl = Crl.Agent;

    void Start()
    {
        animator = GetComponentInChildren<Animator>();

        agent = gameObject.GetComponentInChildren<NavMeshAgent>();
        if (agent == null)
        {
            agent = gameObject.AddComponent<NavMeshAgent>();
        }
    }

    public enum Crl
    {
        Animator, Agent,
    }
    public void SetRotationControlledBy(Crl controller)
    {
        rotationCrl = controller;
    } 

    public void SetVeloControlledBy(Crl controller)
    {
        veloCrl = controller;
    }  

    void OnAnimatorMove()
    {
        if (rotationCrl == Crl.Animator)
        {
            transform.rotation = animator.rootRotation;
        } 
        else if (agent != null && rotationCrl == Crl.Agent)
        {
            // A stopped agent leaves the current facing unchanged.
            if (agent.desiredVelocity != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(agent.desiredVelocity);
            }
        }

        if (agent != null)
        {
            if (veloCrl == Crl.Animator)
            {
                // Turns this frame's root displacement into a speed: 0.05 units over a 0.02 s
                // frame gives 2.5 units per second.
                agent.velocity = animator.deltaPosition / Time.deltaTime;
            } 
        }

    }
}
