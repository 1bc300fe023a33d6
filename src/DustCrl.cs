/*
 * Raises fog density as a target moves away from this object's centre and shows a dust object on
 * each side it has crossed. Start turns fog on and starts a coroutine that requests the main
 * player's transform. Update does nothing until that transform exists, and OnDestroy turns fog
 * off.
 */
using UnityEngine;
using System.Collections;

public class DustCrl : MonoBehaviour
{
	public GameObject left;
	public GameObject right;
	public GameObject top;
	public GameObject bot;

	public Transform targetTF;

	public float appearDustOffset = 15;
	public float maxDustOffset = 30;

	public float minFogDensity = 0.06f;
	public float maxFogDensity = 1;

	void Start()
	{
		RenderSettings.fog = true;
		StartCoroutine(RequestForTarget(0.5f, 10));
	}


	int curRetryCount = 0;
	/// <summary>
	/// Makes up to 10 requests, each after a 0.5 s wait, and stops once one returns a Transform. A
	/// target assigned beforehand skips the requests.
	/// </summary>
	IEnumerator RequestForTarget(float interval, int maxTryCount)
	{
		while (targetTF == null)
		{
			if (curRetryCount >= maxTryCount)
			{
				yield break;
			}
			yield return new WaitForSeconds(interval);

			targetTF =
											Req.Ins.Get(
											CydaFen.GameEvent.AskForMainPlayerTF.ToString(),
											new object[] { }
									) as Transform;
			curRetryCount++;
		}
	}

	void OnDestroy()
	{
		RenderSettings.fog = false;
	}

	void Update()
	{
		if (targetTF == null)
		{
			return;
		}

		Vector3 relDstPos = transform.InverseTransformPoint(targetTF.position);

		// Each axis factor rises from 0 at appearDustOffset to 1 at maxDustOffset, and the larger
		// factor sets the density; Lerp clamps it beyond 1. Example: x = 22.5 with offsets 15 and
		// 30 gives 0.5 and a density of 0.53. Inside the band the density keeps its last value.
		float maxMinDif = maxDustOffset - appearDustOffset;
		float factorX = 0;
		float factorZ = 0;

		// right
		if (relDstPos.x >= appearDustOffset)
		{
			right.SetActive(true);
			factorX = (relDstPos.x - appearDustOffset) / maxMinDif;
		}
		else
		{
			right.SetActive(false);
		}

		// left
		if (relDstPos.x <= -appearDustOffset)
		{
			left.SetActive(true);
			factorX = (-relDstPos.x - appearDustOffset) / maxMinDif;
		}
		else
		{
			left.SetActive(false);
		}

		// top
		if (relDstPos.z >= appearDustOffset)
		{
			top.SetActive(true);
			factorZ = (relDstPos.z - appearDustOffset) / maxMinDif;
		}
		else
		{
			top.SetActive(false);
		}

		// bot
		if (relDstPos.z <= -appearDustOffset)
		{
			bot.SetActive(true);
			factorZ = (-relDstPos.z - appearDustOffset) / maxMinDif;
		}
		else
		{
			bot.SetActive(false);
		}

		if (factorX != 0 || factorZ != 0)
		{
			float bestFactor = Mathf.Max(factorX, factorZ);
			RenderSettings.fogDensity = Mathf.Lerp(minFogDensity, maxFogDensity, bestFactor);
		}
	}
}
