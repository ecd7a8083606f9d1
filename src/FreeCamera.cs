/*
 * Orbits a camera around a followed target using touch input. This object follows the target and
 * carries the yaw. The camera's parent acts as a pivot and carries the tilt, and the camera sits
 * at a local z of minus CameraCurrentDist. Update turns touches into _lookAngle, _tiltAngle,
 * _scrollWheel and _lastStopScrollTime. LateUpdate then applies follow, rotation, zoom, zoom
 * snap-back and pivot smoothing, in that order. Start must run first, because it finds the child
 * camera and its parent, which LateUpdate uses every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class FreeCamera : MonoSingleton<FreeCamera>
{
	/// <summary>
	/// Sentinel stored in _singleFingerId to mean that no finger owns the single-finger drag.
	/// </summary>
	private const int InvalidFingerIdx = -999999;
	/// <summary>
	/// Pinch or wheel values at or below this count as no zoom, both for moving the camera and for
	/// restarting the snap-back delay.
	/// </summary>
	private const float StopScrollValue = 0.0001f;


	public float CameraInitZ = -28.0f;
	[SerializeField]
	private Transform _target;
	public float DPI = 326f;
	[HideInInspector]
	public float FollowSpeed = 9999f;
	public float LerpScale = 0.1f;
	public float NormalFOV = 30;
	public float PivotInitEulerX = 13;

	[Space(20)]
	public Vector3 PivotInitPosition = new Vector3(0f, 2.807f, 0f);

	public Threshold TiltNormal = new Threshold () { Max = 20.0f, Min = -15.0f };

	[Header ("滑动速度")]
	[Space(20)]
	public Vector2 TurnSpeed = new Vector2(70.0f, 70.0f);

	/// <summary>
	/// Hard bounds for CameraCurrentDist, applied every frame; ZoomNormal is the softer range the
	/// distance eases back into after input stops.
	/// </summary>
	public Threshold ZoomLimit = new Threshold () { Max = 20.0f, Min = -15.0f };

	public Threshold ZoomNormal = new Threshold () { Max = 20.0f, Min = -15.0f };

	[Header ("手指抬起多久之后做弹回")]
	public float ZoomReturnDelay = 1.0f;
	public float ZoomReturnSmoothing = 0.4f;
	public float ZoomSpeed = 10f;

	public float PivotMoveSmoothTime = 0.2f;

	private Transform _baseTrans;
	public Camera Cam;
	private float _cameraMoveVelocity;
	private float _cameraOriginalDist;
	private Transform _camTrans;
	private Vector2 _lastScreenPosition;
	private float _lastStopScrollTime;
	private float _lookAngle;
	private Transform _pivot;
	private float _scrollWheel;
	private float _tiltAngle;
	private float _tiltAngleBeforSniperMode;
	/// <summary>
	/// Distance from the pivot to the camera along the pivot's back axis; it starts at the absolute
	/// value of CameraInitZ, and ZoomCamera then clamps it into ZoomLimit.
	/// </summary>
	public float CameraCurrentDist;
	public Vector2 FinalInput;

	[Header ("锁定X方向滑动")]
	public bool LockX;

	[Header ("锁定Y方向滑动")]
	public bool LockY;

	private Vector3 _pivotPosition;

	private Vector2 _oldPosition1;
	private Vector2 _oldPosition2;

	/// <summary>
	/// Screen rectangles in which a new touch or click starts no drag; IsInUIRect tests against
	/// them.
	/// </summary>
	private readonly List<Rect> _uiRects = new List<Rect> ();
	
	private int _singleFingerId = InvalidFingerIdx;
	private bool _fingerUp = true;

	/// <summary>
	/// This can run before Start, so it caches the transform itself and snaps the base to the
	/// target at once rather than waiting for FollowTarget.
	/// </summary>
	public void SetTarget(Transform target)
	{
		_target = target;
		if (_target != null)
		{
			if (_baseTrans == null)
			{
				_baseTrans = transform;
			}
			_baseTrans.position = _target.position;
		}
	}

	private void Start()
	{
		_baseTrans = transform;
		_baseTrans.rotation = Quaternion.identity;

		// Needs a Camera among the children whose parent transform serves as the tilt pivot;
		// without one, the lines below throw.
		Cam = GetComponentInChildren<Camera> ();
		_camTrans = Cam.transform;
		_pivot = _camTrans.parent;

		_pivot.localPosition = PivotInitPosition;
		_pivotPosition = _pivot.localPosition;
		_pivot.localEulerAngles = new Vector3 (PivotInitEulerX, 0, 0);

		_camTrans.localPosition = new Vector3 (0f, 0f, CameraInitZ);
		_camTrans.localRotation = Quaternion.identity;

		Cam.fieldOfView = NormalFOV;

		_cameraOriginalDist = Mathf.Abs (CameraInitZ);
		CameraCurrentDist = _cameraOriginalDist;

		// The look angle is taken from the target only when one is assigned before Start runs.
		if (_target != null)
		{
			_lookAngle = _target.eulerAngles.y - 205; // 这里锁的是角度,所以改了prefab里的角度 这里也要更改
		}

		_tiltAngle = PivotInitEulerX;

		// Overwrites the inspector DPI, when the device reports one, so that swipe and pinch
		// deltas are measured in inches rather than pixels.
		if (Screen.dpi > 0)
		{
			DPI = Screen.dpi;
		}

		if (_target != null)
		{
			_baseTrans.position = _target.position;
		}
	}

	public void Update()
	{
		InputTouch ();
	}

	Vector3 velocity;
	private void LateUpdate()
	{
		FollowTarget ();
		HandleRotate ();
		ZoomCamera ();
		ZoomReturn ();
		// Eases the pivot toward _pivotPosition, which SetPivot or SetPivotX set; velocity must
		// persist across frames for SmoothDamp to work.
		_pivot.localPosition = Vector3.SmoothDamp(_pivot.localPosition, _pivotPosition, ref velocity, PivotMoveSmoothTime);
	}

	#region Input
	/// <summary>
	/// Processing input
	/// </summary>
	private void InputTouch()
	{
		// No touches means every finger is up, which arms ZoomReturn; the early return leaves
		// _scrollWheel as it was.
		var fingerCount = Input.touchCount;
		if (fingerCount == 0)
		{
			FingerUp ();
			return;
		}
		_fingerUp = false;
		// Cleared on every frame that has touches, so only a pinch measured in this frame zooms.
		_scrollWheel = 0f;
		var touches = Input.touches;
		if (touches.Length == 1)
		{
			foreach (var touch in touches)
			{
				// With one touch, the first finger that begins outside EventSystem UI and outside
				// _uiRects claims the drag; later frames only follow that fingerId.
				if (_singleFingerId == InvalidFingerIdx)
				{
					if (touch.phase == TouchPhase.Began)
					{
						if (EventSystem.current.IsPointerOverGameObject (touch.fingerId))
						{
							continue;
						}
						var touchPos = touch.position;
						if (IsInUIRect (touchPos))
						{
							return;
						}
						_singleFingerId = touch.fingerId;
						SingleFingerDown (touchPos);
					}
				}
				else if (touch.fingerId == _singleFingerId)
				{
					if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
					{
						SingleFingerMove (touch.position);
					}
					else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					{
						// The final position is applied before the claim is released, so the last
						// bit of movement is kept.
						SingleFingerMove (touch.position);
						SingleFingerUp ();
					}
					break;
				}
			}
		}
		else
		{
			// A second finger ends any single-finger drag, so rotating and pinching never mix.
			SingleFingerUp ();
			// Double fingers
			if (touches.Length == 2)
			{
				if (EventSystem.current.IsPointerOverGameObject (touches [0].fingerId) || EventSystem.current.IsPointerOverGameObject (touches [1].fingerId))
				{
					return;
				}
				// Old positions are stored only when both touches begin in the same frame;
				// otherwise the first Moved frame compares against the pair stored earlier.
				if (touches [0].phase == TouchPhase.Began && touches [1].phase == TouchPhase.Began)
				{
					_oldPosition1 = touches [0].position;
					_oldPosition2 = touches [1].position;
				}
				if (touches [0].phase == TouchPhase.Moved && touches [1].phase == TouchPhase.Moved)
				{
					var tempPosition1 = touches [0].position;
					var tempPosition2 = touches [1].position;
					var currentDistance = Vector2.Distance (tempPosition1, tempPosition2);
					var oldDistance = Vector2.Distance (_oldPosition1, _oldPosition2);
					// The change in finger spread, converted to inches: spreading from 300 to 400
					// pixels at 326 DPI gives about +0.31, which zooms in.
					_scrollWheel = currentDistance - oldDistance;
					// On a device that reports Screen.dpi as 0, the inspector DPI is used here.
					_scrollWheel /= DPI;
					_oldPosition1 = tempPosition1;
					_oldPosition2 = tempPosition2;
					if (Mathf.Abs (_scrollWheel) > StopScrollValue)
					{
						_lastStopScrollTime = Time.time;
					}
				}
				// Holding both fingers still, or lifting both, restarts the delay before
				// ZoomReturn may act.
				if (touches [0].phase == TouchPhase.Stationary && touches [1].phase == TouchPhase.Stationary)
				{
					_lastStopScrollTime = Time.time;
				}
				if (touches [0].phase == TouchPhase.Ended && touches [1].phase == TouchPhase.Ended)
				{
					_lastStopScrollTime = Time.time;
				}
			}
		}
	}

	/// <summary>
	/// Mouse counterpart of InputTouch: the wheel drives zoom and the left button drives the same
	/// drag methods, with _fingerUp marking an active drag.
	/// </summary>
	private void MouseTouch()
	{
		_scrollWheel = Input.GetAxis ("Mouse ScrollWheel");
		if (Mathf.Abs(_scrollWheel) > StopScrollValue)
		{
			_lastStopScrollTime = Time.time;
		}
		if (Input.GetMouseButtonDown (0) && EventSystem.current.IsPointerOverGameObject ())
		{
			return;
		}
		if (Input.GetMouseButtonDown (0))
		{
			var mousePos = (Vector2)Input.mousePosition;
			if (IsInUIRect (mousePos))
			{
				return;
			}
			_fingerUp = false;
			SingleFingerDown (mousePos);
		}
		if (!_fingerUp)
		{
			if (Input.GetMouseButton (0))
			{
				SingleFingerMove ((Vector2)Input.mousePosition);
			}
			else
			{
				// On release, the last position is applied once more before the drag ends.
				SingleFingerMove ((Vector2)Input.mousePosition);
				SingleFingerUp ();
				_fingerUp = true;
			}
		}
	}

	private void SingleFingerDown(Vector2 screenPosition)
	{
		_lastScreenPosition = screenPosition;
	}

	private void SingleFingerMove(Vector2 screenPosition)
	{
		// The delta is measured against the previous position, which SingleFingerDown seeds so
		// that the first move does not jump.
		var delta = screenPosition - _lastScreenPosition;
		_lastScreenPosition = screenPosition;
		if (LockY)
		{
			delta.y = 0;
		}
		if (LockX)
		{
			delta.x = 0;
		}
		// Worked case: 32.6 pixels to the right at 326 DPI is 0.1 inch; with FinalInput at zero
		// and LerpScale 0.1 the smoothed input is 0.01, which HandleInput turns into 0.7 degrees
		// of yaw.
		var realInput = delta / DPI;
		FinalInput = Vector2.Lerp (FinalInput, realInput, LerpScale);
		HandleInput (FinalInput);
	}

	private void HandleInput(Vector2 input)
	{
		var h = input.x * TurnSpeed.x;
		var v = input.y * TurnSpeed.y;
        _lookAngle += h;
        // Dragging up lowers the tilt, and the tilt is kept inside TiltNormal, while the yaw has
        // no bound.
        _tiltAngle -= v;
        _tiltAngle = Mathf.Clamp (_tiltAngle, TiltNormal.Min, TiltNormal.Max);
	}

	/// <summary>
	/// Unlike FingerUp, this leaves _fingerUp alone, so ZoomReturn stays blocked while fingers
	/// remain on the screen.
	/// </summary>
	private void SingleFingerUp()
	{
		FinalInput = Vector2.zero;
		_singleFingerId = InvalidFingerIdx;
	}

	private void FingerUp()
	{
		_fingerUp = true;
		FinalInput = Vector2.zero;
		_singleFingerId = InvalidFingerIdx;
	}
	#endregion

	private void FollowTarget()
	{
		if (_target == null)
		{
			return;
		}
		_baseTrans.position = Vector3.Lerp (_baseTrans.position, _target.position, Time.deltaTime * FollowSpeed);
	}

	private void HandleRotate()
	{
		_pivot.localRotation = Quaternion.Euler (_tiltAngle, 0, 0);
		_baseTrans.localRotation = Quaternion.Euler (0, _lookAngle, 0);
	}

	/// <summary>
	/// Once fingers are up and ZoomReturnDelay has passed since the last zoom activity, the
	/// distance moves a fixed fraction toward the nearer ZoomNormal bound each frame; for example,
	/// 20 toward a bound of 15 with smoothing 0.4 becomes 18, then 16.8.
	/// </summary>
	private void ZoomReturn()
	{
		if (_fingerUp && Time.time - _lastStopScrollTime > ZoomReturnDelay)
		{
			if (CameraCurrentDist > ZoomNormal.Max)
			{
				CameraCurrentDist = Mathf.Lerp (CameraCurrentDist, ZoomNormal.Max, ZoomReturnSmoothing);
			}
			if (CameraCurrentDist < ZoomNormal.Min)
			{
				CameraCurrentDist = Mathf.Lerp (CameraCurrentDist, ZoomNormal.Min, ZoomReturnSmoothing);
			}
		}
	}

	private void ZoomCamera()
	{
		if (Mathf.Abs(_scrollWheel) > StopScrollValue)
		{
			// Only the sign of the pinch matters, not its size: a positive spread shortens the
			// distance by ZoomSpeed per second, which is 10/60, about 0.17 per frame at 60 fps.
			CameraCurrentDist -= Time.deltaTime * Mathf.Sign (_scrollWheel) * ZoomSpeed;
		}
		CameraCurrentDist = Mathf.Clamp (CameraCurrentDist, ZoomLimit.Min, ZoomLimit.Max);
		_camTrans.localPosition = -Vector3.forward * CameraCurrentDist;
	}

	private bool IsInUIRect(Vector2 screenPosition)
	{
		foreach (var rect in _uiRects)
		{
			if (rect.Contains (screenPosition))
			{
				return true;
			}
		}
		return false;
	}

	[InspectorButton (InspectorDiplayMode.Player)]
	public void SetPivotX(float x)
	{
		_pivotPosition.x = x;
	}

	[InspectorButton (InspectorDiplayMode.Player)]
	public void SetPivot(Vector3 position)
	{
		_pivotPosition = position;
	}

	protected override void Construct ()
	{
	}

	protected override void Release ()
	{
	}
}
