/*
 * Base for objects placed on land: holds their saved property container and drives the optional
 * Interactable and Damagable found on the same object. Awake turns interaction off, deploy turns
 * it on and, a frame later, renders damage from the HP ratio. Creating writes position, rotation
 * and scale into the container and loading applies them back. Subclasses override the
 * trailing-underscore methods to add effects, sounds and their own destroy.
 */
using UnityEngine;
using CydaFen;
using Newtonsoft.Json;

public class LandObjCrl : MonoBehaviour {
	protected Interactable interactable;
	Damagable damagable;

	[HideInInspector]
	public PropertyContainer propContainer;

	CydaFen.InteractionType originalInteractType;

	protected virtual void Awake(){
		interactable = this.GetComponent<Interactable> ();
		damagable = this.GetComponent<Damagable> ();

		if (interactable != null) {
			interactable.isEnable = false;
			originalInteractType = interactable.interactType;
		}
	}

	public virtual void LoadData_(){
		LoadTFInfo (propContainer);
	}

	public virtual LandObjCrl RenderDestroyFx_(){
		GameObject.Destroy (this.gameObject);
		return this;
	}

	public virtual void OnCreate_(){
		SaveTFInfo (propContainer);
	}

	public virtual void EnablePlayerInteract_(bool enable){
		if (interactable != null) {
			interactable.isEnable = enable;
		}
	}

	public virtual void OnDeployOnLand_(){
		if (interactable != null) {
			interactable.isEnable = true;
		}

		// Deferred by a frame; the ratio comes from a request on this transform, e.g. 0.7 renders
		// damage 0.3, and full HP renders nothing.
		Invoker.invokeLaterFrame(()=> {
			if (damagable != null) {
				float ratioHP = (float)Req.Ins.Get(CydaFen.GameEvent.AskForHPRatio.ToString(), this.transform);
				if (ratioHP < 1) {
					RenderDmg_ (1 - ratioHP);
				}
			}
		});
	}

	public virtual void OnPlayerInteract_(Transform interactorTF){
		// Damaged objects fire no interact event; others call the FireInteractEvent hook, which is
		// empty here.
		if (damagable != null && damagable.IsDamaged()) {
		} else {
			FireInteractEvent ();
		}
	}

	public virtual void RenderDmg_(float howBad){
		if (damagable != null) {
			damagable.RenderDamage (howBad);
		}
	}

	protected virtual void FireInteractEvent(){
	}

	protected void LoadTFInfo(PropertyContainer propContainer){
		Vector3 savedPos = propContainer.Get<Vector3> (SaveProp.Position.ToString());
		Vector3 savedRot = propContainer.Get<Vector3> (SaveProp.Rotation.ToString());
		Vector3 savedScale = propContainer.Get<Vector3> (SaveProp.Scale.ToString());
		this.transform.position = savedPos;
		this.transform.rotation = Quaternion.Euler(savedRot);
		this.transform.localScale = savedScale;
	}

	protected void SaveTFInfo(PropertyContainer propContainer){
		// OnCreate_ passes the current propContainer, so it must already be assigned before
		// OnCreate_ runs.
		propContainer.AddUnique (SaveProp.Position.ToString(), transform.position);
		propContainer.AddUnique (SaveProp.Rotation.ToString(), transform.rotation.eulerAngles);
		propContainer.AddUnique (SaveProp.Scale.ToString(), transform.localScale);

		this.propContainer = propContainer;
	}
}
