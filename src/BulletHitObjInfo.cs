/*
 * Carries one bullet hit: damage amount, the shooter's transform, the raycast hit and the ray that
 * produced it.
 */
using UnityEngine;

public class BulletHitObjInfo
{
	public int dmg;
	public Transform sender;
	public RaycastHit castHit;
	public Ray ray;

	public BulletHitObjInfo (int dmg, Transform sender, RaycastHit castHit, Ray ray)
	{
		this.dmg = dmg;
		this.sender = sender;
		this.castHit = castHit;
		this.ray = ray;
	}
}
