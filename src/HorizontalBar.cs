/*
 * Draws a bar with two fills over a background sprite. The front fill jumps to the new fraction at
 * once. A second "late" fill waits a quarter second and then tweens to the same width over another
 * quarter second, so a shrink leaves a trail behind. The full width is the background sprite's
 * width, and values are fractions of it.
 */
using UnityEngine;
using System.Collections;

public class HorizontalBar : MonoBehaviour {
	public SpriteRenderer bgSpr;
	public SpriteRenderer fillLateSpr;
	public SpriteRenderer fillSpr;

	Coroutine coroutinFillLate;
	float curVal;
	/// <summary>
	/// -1 marks the width as not yet read, so GetMaxWidth can read it even when SetValue runs
	/// before Start.
	/// </summary>
	float maxWidth = -1f;
	bool initSet;

	void Start()
	{
		maxWidth = bgSpr.size.x;
	}

	float GetMaxWidth()
	{
		if( maxWidth == -1f)
		{
			maxWidth = bgSpr.size.x;
		}

		return maxWidth;
	}

	/// <summary>
	/// On the first call, both fills snap to perc so no tween plays from the editor width. For
	/// example, with a width of 2 and perc 0.3, the front fill becomes 0.6 wide.
	/// </summary>
	public void SetValue( float perc)
	{
		if(!initSet)
		{
			initSet = true;
			SetValueImmdiate(perc);
		}


		curVal = perc;
		var fillSize = fillSpr.size;
		fillSize.x = GetMaxWidth() * perc;
		fillSpr.size = fillSize;

		// Only the most recent change drives the late fill, because a pending wait is cancelled
		// before a new one starts.
		if( coroutinFillLate != null)
		{
			StopCoroutine( coroutinFillLate );
		}
		coroutinFillLate = StartCoroutine( FillLate(fillSize));
	}

	public float GetValue()
	{
		return curVal;
	}

	IEnumerator FillLate( Vector2 size)
	{
		yield return new WaitForSeconds(0.25f);

		var startAnimX = fillLateSpr.size.x;
		var iSize = size;

		LeanTween.value(fillLateSpr.gameObject, startAnimX, size.x, 0.25f).setOnUpdate(
			(float newX)=>
			{
				iSize.x = newX;
				fillLateSpr.size = iSize;
			});
	}

	void SetValueImmdiate( float perc )
	{
		curVal = perc;
		var fillSize = fillSpr.size;
		fillSize.x = GetMaxWidth() * perc;
		fillSpr.size = fillSize;
		fillLateSpr.size = fillSize;
	}
}
