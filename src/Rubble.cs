using UnityEngine;

/// <summary>
/// What a destroyed structure leaves on the land (the Rubble1x1..Rubble2x3 objects). The player
/// salvages it for part of the replaced structure's materials; GlobalController then drops it from
/// the save and the land list and asks it to go away, so the destroy effect must also remove the
/// object.
/// </summary>
public class Rubble : LandObjCrl {

	/// <summary>
	/// Fades out over 1 second, then destroys itself, like the other harvested land objects.
	/// </summary>
	public override LandObjCrl RenderDestroyFx_ ()
	{
		Fx.Ins.SetGameObjFade (this.gameObject, 1, () => {
			GameObject.Destroy (this.gameObject);
		});
		return this;
	}
}
