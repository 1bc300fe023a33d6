/*
 * Pans and pinch-zooms a camera over the ground. Drag deltas accumulate, and Update projects the
 * drag's start and end screen points onto the Y=0 plane and moves the camera by the difference in
 * the opposite direction, so the grabbed ground point follows the finger. Zoom maps
 * curZoomPix/totalZoomPix onto a segment from maxLerpPoint, on the plane y=maxY, to minLerpPoint,
 * minY above the pinched point. Each frame CheckForPanLimit compares the visible ground corners
 * with limitCol's bounds to block outward pans, and OnEndZoom tweens the camera back inside. Drag
 * stays off from the start of a pinch until OnEndZoom.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WorldDrag : MonoBehaviour
{
	public bool enableCheckForCamOffset;
	public Camera camToCrl;
	public BoxCollider limitCol;

	/// <summary>
	/// Pixels dragged since the last Update, which uses them and then resets this to zero.
	/// </summary>
	private Vector2 accumDelta;
	private Vector2 lastTouch;
	private Vector2 dragDelta;
	private Vector3 minLerpPoint;
	private Vector3 maxLerpPoint;
	/// <summary>
	/// Equals Screen.height; curZoomPix runs from 0 at maxLerpPoint to this value at minLerpPoint.
	/// </summary>
	private float totalZoomPix;
	private float curZoomPix;
	/// <summary>
	/// A normal of down with distance maxY describes the plane y = maxY.
	/// </summary>
	private Plane upperPlane;
	private Vector3 targetZoomPos;
	/// <summary>
	/// -1, 0 or 1 for which bound is already visible on that axis; panLimY refers to world z.
	/// </summary>
	private int panLimX;
	private int panLimY;
	/// <summary>
	/// x holds world x and y holds world z of the collider's bounds.
	/// </summary>
	private Rect limitRect;
	/// <summary>
	/// How far the view overshoots a bound; OnEndZoom moves the camera back by this amount.
	/// </summary>
	private float overX;
	private float overZ;
	private int moveCamID;
	private bool fireEndZoomEvt;

	[HideInInspector]
	public bool isOverrideZoom;
	public bool isEnableZoom = true;
	/// <summary>
	/// A value of -1 means no layer was set; PrepareZoom then projects onto the ground plane
	/// instead of raycasting colliders.
	/// </summary>
	private int accurateCastLayer = -1;
	private bool enableDrag = true;
	public float minY = 10f;
	public float maxY = 200f;
	private bool canZoom = true;
	private bool isFireZoomEvent = true;

	private void Start ()
	{
		totalZoomPix = Screen.height;
		upperPlane = new Plane(Vector3.down, maxY);
		limitRect.min = new Vector2(limitCol.bounds.min.x, limitCol.bounds.min.z);
		limitRect.max = new Vector2(limitCol.bounds.max.x, limitCol.bounds.max.z);
	}

	public void Init (int accurateCastLayer)
	{
		this.accurateCastLayer = accurateCastLayer;
	}

	public void OnDrag (PointerEventData evtData)
	{
		if (!enableDrag)
			return;

		// Stops any MoveToCamTarget tween so the finger takes over right away.
		LeanTween.cancel(moveCamID);
		dragDelta = evtData.delta;
		accumDelta += dragDelta;
		lastTouch = evtData.position;
	}

	/// <summary>
	/// Sets curZoomPix so that the Lerp in Update reproduces the current camera position, assuming
	/// it lies on the segment. For example, with a segment 100 long, a camera 40 from maxLerpPoint
	/// and a 1000 px screen, curZoomPix is 400 and the lerp is 0.4.
	/// </summary>
	public void PrepareZoom (Vector2 touchPos)
	{
		if (accurateCastLayer != -1)
			targetZoomPos = GetAccuratePrjPos(camToCrl, touchPos);
		else
			targetZoomPos = GetDragPos(camToCrl, touchPos);

		float bwdOffset = CalBwdOffset(minY, camToCrl.transform.forward);
		minLerpPoint = targetZoomPos - camToCrl.transform.forward * bwdOffset;

		Vector3 toCam = (camToCrl.transform.position - minLerpPoint).normalized;
		float planeDst;
		upperPlane.Raycast(new Ray(minLerpPoint, toCam), out planeDst);
		maxLerpPoint = minLerpPoint + toCam * planeDst;

		float lerpLength = Vector3.Distance(maxLerpPoint, minLerpPoint);
		float camDst = Vector3.Distance(maxLerpPoint, camToCrl.transform.position);
		curZoomPix = camDst / lerpLength * totalZoomPix;
	}

	/// <summary>
	/// Returns the distance along dir that spans offsetY vertically. For example, looking 45° down
	/// with offsetY 10, the horizontal part is 10 and the result is about 14.14, so backing off
	/// that far along forward rises 10.
	/// </summary>
	private float CalBwdOffset (float offsetY, Vector3 dir)
	{
		float horizontal = offsetY * new Vector2(dir.x, dir.z).magnitude / dir.y;
		return Mathf.Sqrt(horizontal * horizontal + offsetY * offsetY);
	}

	private void Update ()
	{
		CheckForPanLimit();

		if (isEnableZoom)
		{
			bool isZooming = DetechZoom();
			if (canZoom && (isZooming || isOverrideZoom))
			{
				float lerp = curZoomPix / totalZoomPix;
				camToCrl.transform.position = Vector3.Lerp(maxLerpPoint, minLerpPoint, lerp);
			}
		}

		if (accumDelta == Vector2.zero)
			return;

		// Rebuilds where the built-up drag began, so the whole drag is converted in one
		// projection.
		Vector2 startTouch = lastTouch - accumDelta;
		Vector3 startPos = GetDragPos(camToCrl, startTouch);
		Vector3 endPos = GetDragPos(camToCrl, lastTouch);
		Vector3 move = endPos - startPos;

		// Uses only the latest frame's delta direction, blocking an axis when the finger would
		// push the view further past a bound; screen y maps to world z.
		if ((panLimX == -1 && dragDelta.x > 0f) || (panLimX == 1 && dragDelta.x < 0f))
			move.x = 0f;
		if ((panLimY == -1 && dragDelta.y > 0f) || (panLimY == 1 && dragDelta.y < 0f))
			move.z = 0f;

		camToCrl.transform.position -= move;
		accumDelta = Vector2.zero;

		if (enableCheckForCamOffset)
		{
			float dst;
			Vector3 groundPos = GetAccuratePrjPos(camToCrl, Vector3.down, out dst);
			// dst stays 0 when the downward ray hits nothing; the camera then keeps its place.
			if (dst > 0f && dst < minY)
				camToCrl.transform.position = groundPos + Vector3.up * minY;
		}
	}

	/// <summary>
	/// When both bounds on an axis are exceeded, the later check wins; for example, panLimX ends as
	/// 1.
	/// </summary>
	private void CheckForPanLimit ()
	{
		Vector3 topLeft = GetDragPos(camToCrl, new Vector2(0f, Screen.height));
		Vector3 topRight = GetDragPos(camToCrl, new Vector2(Screen.width, Screen.height));
		Vector3 bottomLeft = GetDragPos(camToCrl, Vector2.zero);

		panLimX = 0;
		panLimY = 0;

		if (topLeft.x <= limitRect.min.x)
		{
			overX = topLeft.x - limitRect.min.x;
			panLimX = -1;
		}
		if (topRight.x >= limitRect.max.x)
		{
			overX = topRight.x - limitRect.max.x;
			panLimX = 1;
		}
		if (topRight.z >= limitRect.max.y)
		{
			overZ = topRight.z - limitRect.max.y;
			panLimY = 1;
		}
		if (bottomLeft.z <= limitRect.min.y)
		{
			overZ = bottomLeft.z - limitRect.min.y;
			panLimY = -1;
		}

		if (panLimX == 0)
			overX = 0f;
		if (panLimY == 0)
			overZ = 0f;
	}

	/**
	 * 获取传入的camera看向的屏幕点，打到Y=0平面的位置。
	 */
	private Vector3 GetDragPos (Camera cam, Vector2 screenPoint, float overrideY = 0f)
	{
		Ray ray = cam.ScreenPointToRay(screenPoint);
		Plane plane = new Plane(Vector3.up, 0f);
		float dst;
		plane.Raycast(ray, out dst);
		return ray.origin + ray.direction * dst;
	}

	/**
	 * 返回打到物体的最近点
	 */
	private Vector3 GetAccuratePrjPos (Camera cam, Vector2 screenPoint)
	{
		float dst;
		Ray ray = cam.ScreenPointToRay(screenPoint);
		return GetAccuratePrjPos(cam, ray, out dst);
	}

	/**
	 * 返回打到物体的最近点
	 */
	private Vector3 GetAccuratePrjPos (Camera cam, Vector3 dir, out float dst)
	{
		Ray ray = new Ray(cam.transform.position, dir);
		return GetAccuratePrjPos(cam, ray, out dst);
	}

	/// <summary>
	/// Returns Vector3.zero with dst 0 when nothing on accurateCastLayer is hit.
	/// </summary>
	private Vector3 GetAccuratePrjPos (Camera cam, Ray ray, out float dst)
	{
		dst = 0f;
		Vector3 point = Vector3.zero;
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, float.PositiveInfinity, accurateCastLayer))
		{
			point = hit.point;
			dst = hit.distance;
		}
		return point;
	}

	/// <summary>
	/// Shifts the camera horizontally so that the ground point at the view centre lands on the
	/// target, while its height stays the same.
	/// </summary>
	public void SetCamTarget (Transform target)
	{
		Ray ray = new Ray(camToCrl.transform.position, camToCrl.transform.forward);
		Plane plane = new Plane(Vector3.up, 0f);
		float dst;
		plane.Raycast(ray, out dst);
		Vector3 lookPos = camToCrl.transform.position + camToCrl.transform.forward * dst;
		Vector3 offset = target.position - lookPos;
		offset.y = 0f;
		camToCrl.transform.position += offset;
	}

	public void MoveToCamTarget (Transform target, float time)
	{
		Ray ray = new Ray(camToCrl.transform.position, camToCrl.transform.forward);
		Plane plane = new Plane(Vector3.up, 0f);
		float dst;
		plane.Raycast(ray, out dst);
		Vector3 lookPos = camToCrl.transform.position + camToCrl.transform.forward * dst;
		Vector3 offset = target.position - lookPos;
		offset.y = 0f;
		LeanTween.cancel(moveCamID);
		// The tween id is stored so that a drag or the next call can cancel it.
		moveCamID = LeanTween.move(camToCrl.gameObject, camToCrl.transform.position + offset, time).setEaseOutExpo().uniqueId;
	}

	/**
	 * 检测缩放
	 */
	private bool DetechZoom ()
	{
		// Once the second finger lifts, OnEndZoom runs a single time and the next pinch is allowed
		// to start again.
		if (Input.touchCount != 2)
		{
			if (fireEndZoomEvt)
			{
				fireEndZoomEvt = false;
				OnEndZoom();
			}
			isFireZoomEvent = true;
		}

		bool isStartZoom = false;
		if (Input.touchCount == 2)
		{
			if (isFireZoomEvent)
			{
				isStartZoom = true;
				isFireZoomEvent = false;
				enableDrag = false;
			}

			Touch touch1 = Input.GetTouch(0);
			Touch touch2 = Input.GetTouch(1);
			float lastGap = (touch1.position - touch1.deltaPosition - (touch2.position - touch2.deltaPosition)).magnitude;
			float curGap = (touch1.position - touch2.position).magnitude;
			float gapShrink = lastGap - curGap;

			// Fingers closing make gapShrink positive and lower curZoomPix toward maxLerpPoint.
			// For example, a gap shrinking from 300 to 260 takes 400 down to 360; the cast
			// truncates fractions.
			curZoomPix = Mathf.Clamp(curZoomPix - (int)gapShrink, 10f, totalZoomPix - 10f);

			if (isStartZoom)
			{
				fireEndZoomEvt = true;
				// Runs after the clamp and resets curZoomPix from the camera, so the first frame's
				// pinch delta is dropped.
				PrepareZoom(Vector2.Lerp(touch1.position, touch2.position, 0.5f));
			}
			return true;
		}
		return false;
	}

	public void OnEndZoom ()
	{
		Vector3 temp = camToCrl.transform.position;
		bool needMove = false;

		if (overX != 0f)
		{
			needMove = true;
			// The extra 0.1 moves the view just inside the bound so the limit doesn't trip again
			// right away.
			temp.x -= overX + 0.1f;
		}
		if (overZ != 0f)
		{
			needMove = true;
			temp.z -= overZ + 0.1f;
		}

		if (needMove)
		{
			// Zooming stays off during the 1 s tween; drag and zoom come back together when it
			// completes.
			canZoom = false;
			LeanTween.move(camToCrl.gameObject, temp, 1f).setEase(LeanTweenType.easeOutExpo).setOnComplete(() => {
				enableDrag = true;
				canZoom = true;
			});
		}
		else
		{
			enableDrag = true;
		}
	}
}
