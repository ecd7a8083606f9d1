/*
 * Turns one screen touch into a two-axis stick value and feeds it to TankConsole as gas and steer
 * each frame. Update first recomputes the cached tangents and the touch rectangle from the public
 * fields. It then lets InputTouch claim a finger that begins inside RestrictRect and not over UI.
 * That finger's offset, in UI units, moves the Front knob and becomes Output via MoveStick and
 * FilterOutput. Finally SetToConsole normalizes Output and writes it out. _fingerId, _isWorking
 * and _screenStartPosition carry the tracked touch between frames, and ResetStick clears all
 * three.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.EventSystems;


public class TouchJoyStick : MonoBehaviour
{
	/// <summary>
	/// Sentinel stored in _fingerId while no finger is being tracked.
	/// </summary>
	private const int InvalidFingerIdx = -100;
	private int _fingerId = InvalidFingerIdx;
	private bool _isWorking;
	/// <summary>
	/// Tangents of the three tolerance angles, cached by UpdateTan so that FilterOutput compares
	/// axis ratios instead of calling atan.
	/// </summary>
	private float _tolerateDegreeDownTan;
	private float _tolerateDegreeTan;

	private float _tolerateDegreeUpTan;
	public Transform Front;
	public bool IsManualOutput;
	[InspectorReadOnly] public Vector2 Output;

    public bool UseNoviceMode { get; private set; }

	private void Start()
	{
		UpdateRect();
		UpdateTan();
	}

	private void UpdateTan()
	{
		_tolerateDegreeTan = Mathf.Tan(TolerateDegree * Mathf.Deg2Rad);
		_tolerateDegreeUpTan = Mathf.Tan(TolerateDegreeUp * Mathf.Deg2Rad);
		_tolerateDegreeDownTan = Mathf.Tan(TolerateDegreeDown * Mathf.Deg2Rad);
	}

	private void UpdateRect()
	{
		RestrictRect.x = RestrictRect.y = 0;
		// Free mode: a rectangle anchored at the screen origin covering the given fractions of
		// width and height.
		RestrictRect.width = Screen.width * RectWdithScale;
		RestrictRect.height = Screen.height * RectHeightScale;
		if (FixPosition)
		{
			// Fixed mode: a square centred on the joystick's own screen position; for example, a
			// 1920-pixel-wide screen with scale 0.2 gives a 384-pixel square.
			var areaSize = FixPositionScale * Screen.width;
			var position = ScreenHelper.Inst.UIToScreenSpace(transform.localPosition);
			RestrictRect.width = RestrictRect.height = areaSize;
			RestrictRect.center = position;
		}
			
	}

	private void Update()
	{
		// When control is blocked, the knob is recentred but Output and the tracked finger are
		// kept, and nothing is written to TankConsole.
		if (!TankConsole.Inst.CanControlTank())
		{
			SetFrontPosition(
				Vector3.zero);
			return;
		}

		// Recomputed every frame, so changes to the angle or area fields take effect on the next
		// frame.
		UpdateTan();
		UpdateRect();
		InputTouch();
		SetToConsole();
	}

	private void InputTouch()
	{
		var touchCount = Input.touchCount;
		if (touchCount == 0)
		{
			ResetStick();
			return;
		}

		var touch = Input.touches;
		for (int i = 0; i < touchCount; i++)
		{
			// While no finger is tracked, only a touch that begins this frame can be claimed.
			if (_fingerId == InvalidFingerIdx) //存在一个新的手指碰到屏幕
			{
				if (touch[i].phase == TouchPhase.Began)
				{
					// Touches over UI are skipped so the next touch can still be tried. A new
					// touch outside RestrictRect, by contrast, ends the scan for this frame.
					if (EventSystem.current.IsPointerOverGameObject(touch[i].fingerId))
						continue;

					var screenPosition = touch[i].position;
					if (!RestrictRect.Contains(screenPosition))
					{
						return;
					}

					_fingerId = touch[i].fingerId;
					SetInitMove(screenPosition);
				}
			}
			else //取这个新的手指
			{
				// Once a finger is claimed, every other touch is ignored. If the tracked finger is
				// absent from the list, nothing changes this frame.
				if (touch[i].fingerId == _fingerId)
				{
					if (_isWorking)
					{
						if (touch[i].phase == TouchPhase.Moved || touch[i].phase == TouchPhase.Stationary)
						{
							MoveStick(GetTotalMove(touch[i].position));
						}
						else if (touch[i].phase == TouchPhase.Ended || touch[i].phase == TouchPhase.Canceled)
						{
							ResetStick();
						}
					}

					break;
				}
			}
		}
	}

	private void MouseTouch()
	{
		if (Input.GetMouseButtonDown(0) && EventSystem.current.IsPointerOverGameObject())
			return;

		if (Input.GetMouseButtonDown(0))
		{
			var screenPosition = (Vector2) Input.mousePosition;
			if (!RestrictRect.Contains(screenPosition))
			{
				return;
			}

			SetInitMove(screenPosition);
		}

		if (Input.GetMouseButton(0))
		{
			if (_isWorking)
			{
				MoveStick(GetTotalMove(Input.mousePosition));
			}
		}
		else
		{
			ResetStick();
		}
	}

    private Vector2 _screenStartPosition;
	private void SetInitMove(Vector2 screenPosition)
	{
		_screenStartPosition = screenPosition;
		_isWorking = true;
        // In free mode the stick jumps under the finger and the output starts at zero. In fixed
        // mode the first contact already counts as an offset from the area centre.
        if (!FixPosition)
        {
		    UpdateJoystickPosition(screenPosition); //移动摇杆位置
        }
        else
        {
            var moveDistance = (screenPosition - RestrictRect.center) *ScreenHelper.Inst.ScreenToUIScale;
            MoveStick(moveDistance);
        }
	}

	private Vector2 GetTotalMove(Vector2 screenPosition)
	{
		Vector2 moveDistance;
        if (!FixPosition)
        {
            // Screen pixels are scaled to UI units so that the offset is in the same units as
            // Radius and SpriteRadius.
            moveDistance = (screenPosition - _screenStartPosition ) * ScreenHelper.Inst.ScreenToUIScale;
        }
        else
        {
            moveDistance = (screenPosition - RestrictRect.center) *ScreenHelper.Inst.ScreenToUIScale;
        }

        return moveDistance;
    }

	private void MoveStick(Vector2 totalMove)
	{
		// The knob is limited to a circle of SpriteRadius, while Output is limited per axis to a
		// square of Radius. Example: a move of (340, 85) with Radius 170 is clamped to (170, 85),
		// which gives Output (1, 0.5).
		SetFrontPosition(Vector2.ClampMagnitude(totalMove, SpriteRadius));
		totalMove.x = Mathf.Clamp(totalMove.x, -Radius, Radius);
		totalMove.y = Mathf.Clamp(totalMove.y, -Radius, Radius);

		Output.x = Mathf.Clamp(totalMove.x / Radius, -1, 1);
		Output.y = Mathf.Clamp(totalMove.y / Radius, -1, 1);

		FilterOutput();
	}


	private void ResetStick()
	{
		_isWorking = false;
		Output = Vector2.zero;
		_fingerId = InvalidFingerIdx;

		SetFrontPosition(Vector3.zero);
	}

    private void SetFrontPosition(Vector3 position)
    {
        if (Front == null) return;
        Front.localPosition = position;
    }

	private void SetToConsole()
	{
		// Any non-zero result is stretched to unit length. A stick held just past the dead zone at
		// (0, 0.6) therefore sends full gas of 1.
		Output = Output.normalized;
		TankConsole.Inst.GasInput = Output.y;
		TankConsole.Inst.SteerInput = Output.x;
	}

	#region 滤波复杂处理^_^|||

	[Header("固定摇杆位置")] public bool FixPosition = true;
    [Range(0.1f,1)][Header("固定位置摇杆区域比例")]
    public float FixPositionScale = 0.2f;
	[Range(0.1f, 1)] [Header("摇杆高度区域比例")] public float RectHeightScale = 1;
	[Range(0.1f, 1)] [Header("摇杆宽度区域比例")] public float RectWdithScale = 0.5f;


	[InspectorReadOnly] public Rect RestrictRect = new Rect(0, 0, Screen.width * 0.4f, Screen.height);
	public Vector2 ManualOutput = Vector2.zero;
	public float Radius = 170;
    public float SpriteRadius = 150;
	public float TolerateDegree = 20;
	public float TolerateDegreeDown = 25;
	public float TolerateDegreeUp = 5;

	[Range(0.1f, 1)] public float TolerateRadius = 0.5f;

	private void FilterOutput()
	{
	    // Continuing the MoveStick example, (1, 0.5) becomes about (0.894, 0.447).
	    Output = Vector2.ClampMagnitude(Output, 1);

		// Dead zone: with TolerateRadius 0.5, any push shorter than half the range sends zero.
		if (Output.magnitude < TolerateRadius)
		{
			Output.x = 0;
			Output.y = 0;
			return;
		}

		// Mostly vertical input within TolerateDegree of the vertical axis loses its x. Example:
		// (0.2, 0.9) gives 0.22 < tan 20° ≈ 0.36, so it snaps to (0, 0.9). The magnitude tests in
		// both branches guarantee that the divisor is not zero.
		if (Mathf.Abs(Output.x) < Mathf.Abs(Output.y) && Mathf.Abs(Output.x / Output.y) < _tolerateDegreeTan)
		{
			Output.x = 0;
		}
		else if (Mathf.Abs(Output.x) > Mathf.Abs(Output.y))
		{
			// Mostly horizontal input uses a narrower band when pushed up than when pushed down.
			// Example: (0.9, −0.3) gives 0.33 < tan 25° ≈ 0.47, so y is dropped. Input with equal
			// |x| and |y| passes through both branches unchanged.
			if (Output.y > 0)
			{
				if (Mathf.Abs(Output.y / Output.x) < _tolerateDegreeUpTan)
				{
					Output.y = 0;
				}
			}
			else
			{
				if (Mathf.Abs(Output.y / Output.x) < _tolerateDegreeDownTan)
				{
					Output.y = 0;
				}
			}
		}

		if (UseNoviceMode)
		{
            // Reads the stick as a direction relative to the view base, with x to the right and y
            // forward. It is converted to world space and then into the tank's local frame,
            // flattened, and renormalized, so steering follows the view instead of the hull.
            Vector3 worldMovement = TankConsole.Inst.ViewSystem.BaseTrans.TransformDirection(new Vector3(Output.x, 0, Output.y));
            Vector3 localMovement = TankConsole.Inst.TankTrans.InverseTransformDirection(worldMovement);
            localMovement.y = 0;
            localMovement = localMovement.normalized;
            Output.x = localMovement.x;
            Output.y = localMovement.z;
		}
	}

	private void UpdateJoystickPosition(Vector2 touchPosition)
	{
	    transform.localPosition = ScreenHelper.Inst.ScreenToUISpace(touchPosition);
    }

    #endregion

    #region test
    public void SwitchMode()
    {
        UseNoviceMode = !UseNoviceMode;
    }



	private void OnDisable()
	{
		Output = Vector2.zero;
		// The console inputs are zeroed only when a TankConsole instance exists.
		if (TankConsole.Exist())
		{
			TankConsole.Inst.GasInput = Output.y;
			TankConsole.Inst.SteerInput = Output.x;
		}
		ResetStick();
	}


	private void OnDrawGizmosSelected()
	{
		Gizmos.matrix = transform.localToWorldMatrix;

		// Gizmos are drawn in the joystick's local space: green for the vertical tolerance lines,
		// red for the up and down bands, blue for the dead zone and Radius circles, and white for
		// the axes.
		var z = Mathf.Sin(TolerateDegree * Mathf.Deg2Rad) * Radius;
		var y = Mathf.Cos(TolerateDegree * Mathf.Deg2Rad) * Radius;

		Gizmos.color = Color.green;
		Gizmos.DrawLine(new Vector3(-z, -y, 0), new Vector3(z, y, 0));
		Gizmos.DrawLine(new Vector3(z, -y, 0), new Vector3(-z, y, 0));

		Gizmos.color = Color.red;
		z = Mathf.Cos(TolerateDegreeUp * Mathf.Deg2Rad) * Radius;
		y = Mathf.Sin(TolerateDegreeUp * Mathf.Deg2Rad) * Radius;
		Gizmos.DrawLine(Vector3.zero, new Vector3(z, y, 0));
		Gizmos.DrawLine(Vector3.zero, new Vector3(-z, y, 0));

		z = Mathf.Cos(TolerateDegreeDown * Mathf.Deg2Rad) * Radius;
		y = -Mathf.Sin(TolerateDegreeDown * Mathf.Deg2Rad) * Radius;
		Gizmos.DrawLine(Vector3.zero, new Vector3(z, y, 0));
		Gizmos.DrawLine(Vector3.zero, new Vector3(-z, y, 0));

		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(Vector3.zero, TolerateRadius * Radius);
		Gizmos.DrawWireSphere(Vector3.zero, Radius);

        Gizmos.DrawWireSphere(Front.localPosition, 2);

		Gizmos.color = Color.white;
		Gizmos.DrawLine(new Vector3(0, Radius, 0), new Vector3(0, -Radius, 0));
		Gizmos.DrawLine(new Vector3(Radius, 0, 0), new Vector3(-Radius, 0, 0));
	}

    #endregion
}
