/*
 * Plays a mine's impact and collapse sounds on their notifies and, on the RenderDestroyFx notify,
 * fades the object out before destroying it. Interacting fires no event, as FireInteractEvent is
 * overridden empty.
 */
using UnityEngine;
using CydaFen;

public class MetalMine : LandObjCrl {
	public SoundFx mineImpactSound;
	public SoundFx mineCollapseSound;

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
		mineCollapseSound.Play ();
		return null;
	}

	object PlayHarvestSound(object[] data){
		mineImpactSound.Play ();
		return null;
	}

	protected override void FireInteractEvent ()
	{
		// stub it
	}

	/// <summary>
	/// Destroy runs in the fade's completion callback instead of at once as in the base.
	/// </summary>
	public override LandObjCrl RenderDestroyFx_ ()
	{
		Fx.Ins.SetGameObjFade (this.gameObject, 1, () => {
			GameObject.Destroy (this.gameObject);
		});
		return this;
	}
}
