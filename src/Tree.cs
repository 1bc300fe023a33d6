/*
 * Plays chop and fall sounds on their notifies. On the RenderDestroyFx notify the top and bottom
 * rigidbodies are released, the top gets a push, and after a delay the tree fades and is
 * destroyed.
 */
using UnityEngine;
using CydaFen;

public class Tree : LandObjCrl {
	public SoundFx getChopSound;
	public SoundFx treeFallSound;

	public Rigidbody topPart;
	public Rigidbody botPart;

	public Transform addForceTF;

	void Start(){
		Req.Ins.RegisterNotify (this.gameObject, ReqID.PlayMine_HarvestSound.ToString (), PlayHarvestSound);	
		Req.Ins.RegisterNotify (this.gameObject, ReqID.PlayMine_DepleteSound.ToString (), PlayDepleteSound);	
		Req.Ins.RegisterNotify (this.gameObject, GameEvent.RenderDestroyFx.ToString(), OnRenderDestroyFx);
	}

	object OnRenderDestroyFx(object[] data){
		this.RenderDestroyFx_ ();
		return null;
	}

	object PlayDepleteSound(object[] data){
		treeFallSound.Play ();
		return null;
	}

	object PlayHarvestSound(object[] data){
		getChopSound.Play ();
		return null;
	}

	public override LandObjCrl RenderDestroyFx_ ()
	{
		topPart.isKinematic = false;
		botPart.isKinematic = false;

		// Forward rotated by a random angle about up is a horizontal unit direction; times 5 it is
		// the impulse applied at addForceTF, so the top topples that way.
		Vector3 randomVec = Quaternion.AngleAxis (Random.Range (0f, 360f), Vector3.up) * (Vector3.forward);
		randomVec *= 5;
		topPart.AddForceAtPosition (randomVec, addForceTF.position, ForceMode.Impulse);

		Invoker.invoke (() => {
			Fx.Ins.SetGameObjFade (this.gameObject, 1, () => {
				GameObject.Destroy (this.gameObject);
			});
		}, 5);

		return this;
	}
}
