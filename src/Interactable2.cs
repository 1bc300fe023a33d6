/*
 * Answers which interaction an object offers and switches whether its colliders can be hit.
 * Disabling moves the listed colliders to the Ground layer; enabling puts back their remembered
 * layer, then refits the first collider as a box to the combined skinned mesh bounds once a second
 * for five seconds. The answer is None while disabled, Salvage or Repair for rubble or damaged
 * structures, and the inspector's type otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CydaFen;

public class Interactable2 : MonoBehaviour {
	public Collider[] colliderForInteract;
	public SkinnedMeshRenderer[] meshBoundForInteraction;
	public InteractionType interactType;

	IEnumerator updateBoundRoutine;
	float corotineElapsedTime = 0;

	int prevLayer = -1;
	bool enableInteract = true;

	float minBoxColH = 1f;
	void Start(){
		Req.Ins.RegisterHandle (this.gameObject, GameEvent.AskForInteractType.ToString(), OnAskForInteractType);
		Req.Ins.RegisterNotify (this.gameObject, GameEvent.EnableInteraction.ToString (), EnableInteraction);
	}

	object EnableInteraction(object[] data){
		bool wasEnabled = enableInteract;
		// data[0] must hold a bool for this cast to succeed.
		enableInteract = (bool)data [0];

		if (colliderForInteract != null) {
			// The original layer is remembered (on the first of repeated disables, before the colliders
			// are on Ground) so re-enabling can put the colliders back.
			if (enableInteract == false) {
				// With an empty collider list the object's own layer is remembered instead.
				if (wasEnabled)
					prevLayer = colliderForInteract.Length > 0 ? colliderForInteract [0].gameObject.layer : gameObject.layer;
				int layerGround = LayerMask.NameToLayer ("Ground");
				foreach(var o in colliderForInteract){
					o.gameObject.layer = layerGround;
				}
			} else {
				// A prevLayer of -1 means no disable has happened yet, so such an enable leaves
				// layers and the box untouched.
				if (prevLayer != -1) {
					
					foreach(var o in colliderForInteract){
						o.gameObject.layer = prevLayer;
					}

					AdjustBoxCollider ();
				}
			}
		}

		return null;
	}

	void AdjustBoxCollider(){
		// A refit still running stops, and the new one tracks the bounds for five seconds again.
		if (updateBoundRoutine != null)
			StopCoroutine(updateBoundRoutine);
		updateBoundRoutine = this.UpdateColliderBound (1);
		corotineElapsedTime = 0;
		StartCoroutine (updateBoundRoutine);
	}

	/// <summary>
	/// For a structure, rubble always gives Salvage; HP below max gives Repair above zero and
	/// Salvage at zero or below. Full-HP structures and all others get interactType. A missing save
	/// logs an error and returns null.
	/// </summary>
	object OnAskForInteractType(object[] data){
		if (!enableInteract) {
			return InteractionType.None;
		}
			
		Transform masterTF = GameUtil.Ins.GetMasterTF(this.transform);
		BaseSave bs = LandView.Ins.GetBaseSaveOnLand(masterTF.gameObject);
		if (bs == null) {
			Debug.LogError ("Can not get bs of gameObject : " + this.gameObject.name);
			return null;
		}
		TagCfg tCfg = GameUtil.Ins.GetCfg<TagCfg> (bs.objID);
		if (tCfg.IsTag<ObjPath> (ObjPath.Structure)) {
			if (tCfg.IsTag<ObjTag> (ObjTag.Rubble)) {
				return InteractionType.Salvage;
			}
				
			HPConfig hPCfg = GameUtil.Ins.GetCfg<HPConfig> (bs);
			int currHP = SavePropUtil.Ins.GetHP (bs);
			if (currHP < hPCfg.maxHP) {
				if (currHP > 0) {
					return InteractionType.Repair;
				} else {
					return InteractionType.Salvage;
				}
			}
		}

		return interactType;
	}

	IEnumerator UpdateColliderBound(float interval){
		while (true) {
			Debug.Log ("interable");
			yield return new WaitForSeconds (interval);
			corotineElapsedTime += interval;

			if (meshBoundForInteraction != null && meshBoundForInteraction.Length > 0) {
				if (colliderForInteract != null && colliderForInteract.Length > 0) {
					// The union of all mesh bounds is in world space; its centre is turned into
					// the collider's local space.
					var bound = meshBoundForInteraction [0].bounds;
					for (int i = 1; i < meshBoundForInteraction.Length; ++i) {
						bound.Encapsulate (meshBoundForInteraction [i].bounds);
					}

					// Only the first collider is refit, and it is used as a BoxCollider.
					var boxCol = colliderForInteract [0] as BoxCollider;
					boxCol.center = boxCol.transform.InverseTransformPoint (bound.center);
					boxCol.size = bound.size;

					// E.g. a height of 0.4 is raised to minBoxColH 1, and the centre y then set to
					// 0.5 so the box sits on local y 0.
					if (boxCol.size.y < minBoxColH) {
						Vector3 newSize = boxCol.size;
						newSize.y = minBoxColH;
						boxCol.size = newSize;
					}

					var cenPos = boxCol.center;
					cenPos.y = boxCol.size.y * 0.5f;
					boxCol.center = cenPos;
				}
			}

			// turn off after 5 seconds
			if (corotineElapsedTime >= 5) {
				// With interval 1 the fifth tick reaches 5 and ends the refit; AdjustBoxCollider
				// resets the count for a fresh five.
				StopCoroutine (updateBoundRoutine);
			}
		}
	}
}
