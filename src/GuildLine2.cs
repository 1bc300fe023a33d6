/*
 * Draws a UI line image from a start point to an end point and scrolls its texture so it appears
 * to flow. Setting the points moves, rotates and stretches the rect and scales texture tiling with
 * length. Enabling movement then slides the drawn start toward the end across the startTime to
 * endTime span, either once a second in a coroutine or every frame in Update when smooth. Calls
 * made before Start has run are retried after the end of the frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class GuildLine2 : MonoBehaviour {
	public float flowSpeed = 0.1f;
	public Image img;
	public RectTransform rectTF;

	private float acummOffsetX;
	const float tilingDstRatio = 0.02f;

	Material selfMat;
	Vector2 startPoint;
	Vector2 endPoint;
	long startTime;
	long endTime;
	bool started = false;
	bool smoothUpdateEndPoint = false;
	Vector2 curStartPoint;

	Action OnUpdateAct;

	void Start(){
		// clone material
		selfMat = new Material(img.material);
		// Assigning the clone keeps this line's tiling and offset changes from touching other
		// images that share the original material.
		img.material = selfMat;

		started = true;
		// The iterator is created but not started, so the first StopCoroutine in
		// EnableGuildLineMove has a non-null target.
		routineUpdateGuilLineMovePoint = ReupdateGuildLineMovePoint ();
	}

	public void SetStartEndPoint(Vector2 startPoint, Vector2 endPoint){
		if (!started) {
			StartCoroutine (Utils.WaitForEndOfFrame (() => {
				this.SetStartEndPoint(startPoint, endPoint);
			}));
		}
		else{
			UpdateEndPoint(startPoint, endPoint);
			this.startPoint = startPoint;
			this.endPoint = endPoint;
		}
	}

	void UpdateEndPoint(Vector2 startPoint, Vector2 endPoint){
		// set the ratio tilingX/dst equal to constant
		// tilingX = (dst * cont)
		Vector2 relativeVec = endPoint - startPoint;
		float dst = relativeVec.magnitude;
		// A 300-long line gives 300 * 0.02 = 6 texture repeats, so repeat density stays the same
		// whatever the length.
		float tilingX = Vector2.Distance (startPoint, endPoint) * tilingDstRatio;
		selfMat.SetTextureScale ("_MainTex", new Vector2 (tilingX, 1));

		rectTF.anchoredPosition = startPoint;
		// angle
		float angle = Vector2.SignedAngle (Vector2.right, relativeVec);
		rectTF.localRotation = Quaternion.Euler (0f, 0f, angle);
		// stretch
		rectTF.sizeDelta = new Vector2 (dst, rectTF.sizeDelta.y);
	}

	public void EnableGuildLineMove(long startTime, long endTime, bool smooth = false){
		// The same times and mode as now return at once, so repeated calls don't restart the
		// movement.
		if (this.startTime == startTime && this.endTime == endTime && smoothUpdateEndPoint == smooth) {
			return;
		}
			
		if (!started) {
			StartCoroutine (Utils.WaitForEndOfFrame (() => {
				this.EnableGuildLineMove(startTime, endTime, smooth);
			}));
		} else {
			this.startTime = startTime;
			this.endTime = endTime;
			StopCoroutine (routineUpdateGuilLineMovePoint);

			// update guildLines end point
			smoothUpdateEndPoint = false;
			// smoothUpdateEndPoint is cleared just before this, so switching to stepped mode stops
			// Update from moving the point as well.
			if (!smooth) {
				StartCoroutine (routineUpdateGuilLineMovePoint = ReupdateGuildLineMovePoint ());
			} else {
				this.smoothUpdateEndPoint = true;
			}
		}	
	}

	void Update(){
		if (selfMat == null) {
			return;
		}

		acummOffsetX += (-flowSpeed) * Time.deltaTime;
		// The offset wraps into (-1, 1), e.g. -1.03 becomes -0.03, keeping the float small.
		if (Mathf.Abs (acummOffsetX) >= 1) {
			acummOffsetX %= 1;
		}

		selfMat.SetTextureOffset ("_MainTex", new Vector2 (acummOffsetX, 0));

		if (smoothUpdateEndPoint) {
			this.UpdateGuildLineEndPoint ();
		}
	}

	IEnumerator routineUpdateGuilLineMovePoint;
	IEnumerator ReupdateGuildLineMovePoint(){
		while (startTime != 0) {
			yield return new WaitForSeconds (1);
			UpdateGuildLineEndPoint ();
		}
	}

	void UpdateGuildLineEndPoint(){
		// E.g. a span of 100 with 25 elapsed gives t 0.25, drawing the start a quarter of the way
		// to the end; at t 1 startTime is zeroed, which also ends the coroutine loop.
		float dur = endTime - startTime;
		float elapsed = GameUtil.Ins.GetCachedNetTimeFrom (startTime);
		float t = Mathf.Clamp01 (elapsed / dur);
		curStartPoint = Vector2.Lerp (startPoint, endPoint, t);
		UpdateEndPoint (curStartPoint, endPoint);

		if (t == 1) {
			startTime = 0;
			smoothUpdateEndPoint = false;
		}

		if (OnUpdateAct != null) {
			OnUpdateAct ();
		}
	}

	public Vector2 GetCurrentStartPoint(){
		return curStartPoint;
	}

	public void OnUpdate(Action act){
		OnUpdateAct = act;
	}

	public void SetColor(Color color){
		this.img.color = color;
	}
}
