using UnityEngine;

// This script destroys the attached game object when a particular tag enters its trigger collider
public class DestroyOnTrigger : MonoBehaviour
{
    public string m_Tag = "Player";

    void OnTriggerEnter (Collider other)
    {
        // Exact tag match. Unity sends trigger events only when one side has a Rigidbody.
        if (other.gameObject.tag == m_Tag)
            Destroy(gameObject);
    }

}
