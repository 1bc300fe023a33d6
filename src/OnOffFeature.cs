/*
 * Listens for the OnToggle event and, on each one, flips the enabled state of the MeshColliders
 * cached at Start.
 */
using UnityEngine;
using CydaFen;

public class OnOffFeature : MonoBehaviour {

	public GameObject[] collision;
    Collider [] cols;

    bool collsionOn = true;

    void Start() {
        Evt.Ins.AutoRegister(GameEvent.OnToggle.ToString(), OnToggle, this.gameObject);
        // Only colliders that exist when Start runs are cached; colliders created later are not
        // affected by the toggle.
        cols = GameObject.FindObjectsOfType<MeshCollider>();
    }

    void OnToggle(object obj) {
        // The flag starts true, so the first toggle disables the colliders.
        collsionOn = !collsionOn;
        if (collsionOn) {
            foreach (var c in cols) {
                c.enabled = true;
            }
        } else {            
            foreach(var c in cols) {
                c.enabled = false;
            }
        }
    }
}
