/*
 * Gives the ground selection circle for an object: centre and width come from the skinned mesh
 * bounds when one is set, else from the collider bounds or a fixed centre and width, with the
 * height set to 0.1 in every case.
 */
using UnityEngine;
using CydaFen;

public class Interactable : MonoBehaviour {

    public SkinnedMeshRenderer defineMesh;
    public InteractionType interactType;
	public Collider col;
	public Transform circelCenter;
	public float circleWidth;
	public bool circleDefineByBox = true;

    [HideInInspector]
    public bool isEnable = true;

	public void GetSelectCircle(out Vector3 position, out float width){
		if (defineMesh != null) {
			var bound = defineMesh.bounds;
			position = bound.center;
			position.y = 0.1f;
			width = Mathf.Max (bound.size.x, bound.size.z);
		} else {
			if (circleDefineByBox) {
				position = col.bounds.center;
				position.y = 0.1f;
				width = Mathf.Max (col.bounds.size.x, col.bounds.size.z);
			} else {
				position = circelCenter.position;
				position.y = 0.1f;
				width = circleWidth;
			}
		}	
	}
}
