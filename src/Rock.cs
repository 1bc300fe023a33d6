/*
 * Overrides destroy so the rock fades out through Fx and is destroyed in the fade's callback, also
 * on the RenderDestroyFx notify.
 */
using UnityEngine;
using CydaFen;

public class Rock : LandObjCrl {
	void Start(){
		Req.Ins.RegisterNotify (this.gameObject, GameEvent.RenderDestroyFx.ToString (), OnRenderDestroyFx);
	}

	object OnRenderDestroyFx(object[] data){
		this.RenderDestroyFx_ ();
		return null;
	}

	public override LandObjCrl RenderDestroyFx_ ()
	{
		Fx.Ins.SetGameObjFade (this.gameObject, 1, () => {
			GameObject.Destroy (this.gameObject);
		});
		return this;
	}
}
