using UnityEngine;

// Enabales a behaviour when the rigidbody sleeping state changes
public class EnableIffSleeping : MonoBehaviour
{
    public Behaviour m_Behaviour;
    Rigidbody m_Rigidbody;

	// Use this for initialization
	void Start ()
    {
        // Taken from this object only. Without a Rigidbody, Update does nothing.
        m_Rigidbody = GetComponent<Rigidbody>();
	}

    void Update ()
    {
        if (m_Rigidbody == null || m_Behaviour == null)
            return;
        // The behaviour stays enabled exactly while the body sleeps, and is disabled as soon as it
        // wakes.
        if (m_Rigidbody.IsSleeping() && m_Behaviour.enabled == false)
            m_Behaviour.enabled = true;
        if (m_Rigidbody.IsSleeping() == false && m_Behaviour.enabled == true)
            m_Behaviour.enabled = false;
    }
}
