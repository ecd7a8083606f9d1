/*
 * Applies per-side pixel padding to this object's RectTransform, either by recomputing its anchors
 * or by shifting its anchored position. A side counts only when its flag is set in mode; otherwise
 * its getter returns 0 and the stored value is ignored. Unity runs Awake before OnEnable, so the
 * baseline position and anchors are captured before the first Handle. Handle first restores that
 * baseline and then applies the current padding, so repeated calls never stack offsets. Every
 * setter that changes a value, and OnEnable, reapplies Handle.
 */
using System;

using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Handle's switch matches only the exact values 1 and 2; a combined value of 3 falls to default,
/// which only restores the recorded layout.
/// </summary>
[Flags]
public enum PosMoveMode
{
	Anchor = 1,
	Position = 2
}

public class CanvasPadding : UIBehaviour
{
	[NonSerialized] Vector2 position;
	[NonSerialized] Vector2 originalAnchorMin;
	[NonSerialized] Vector2 originalAnchorMax;
	[NonSerialized] Vector2 originalPadding;

	[NonSerialized] Mode originalMode;
	[NonSerialized] ScreenOrientation deviceOrientation;

	[SerializeField]
	public string id = "Main";

	[SerializeField, Header("根据手机横屏方向反转")]
	bool useDeviceOrientation;

	[SerializeField]
	private PosMoveMode posMoveMode = PosMoveMode.Anchor;

	[SerializeField]
	private Mode mode;

	[SerializeField]
	private int top;

	[SerializeField]
	private int bottom;

	[SerializeField]
	private int left;

	[SerializeField]
	private int right;

	/// <summary>
	/// Unlike the other setters, this one calls Handle even when the value is unchanged.
	/// </summary>
	public bool UseDeviceOrientation
	{
		get
		{ 
			return useDeviceOrientation;
		}

		set
		{
			useDeviceOrientation = value;

			Handle ();
		}
	}

	public PosMoveMode PosMoveMode
	{
		get
		{
			return posMoveMode;
		}

		set
		{
			if (posMoveMode == value)
				return;
			posMoveMode = value;
			Handle ();
		}
	}

	public Mode Mode
	{
		get
		{
			return mode;
		}

		set
		{
			if (mode == value)
				return;
			mode = value;
			Handle ();
		}
	}

	public RectTransform safeAreaTransform
	{
		get
		{
			return transform as RectTransform;
		}
	}

	public int Top
	{
		// Example: top = 40 with the Top flag cleared in mode reads as 0, so SafeArea and Position
		// ignore it until the flag is set.
		get { return mode.HasFlag (Mode.Top) ? top : 0; }

		set
		{
			if (top == value)
				return;
			top = value;
			Handle ();
		}
	}

	public int Bottom
	{
		get { return mode.HasFlag (Mode.Bottom) ? bottom : 0; }

		set
		{
			if (bottom == value)
				return;
			bottom = value;
			Handle ();
		}
	}

	public int TopAndBottom
	{
		get { return Top + Bottom; }
	}

	public int Left
	{
		get { return mode.HasFlag (Mode.Left) ? left : 0; }

		set
		{
			if (left == value)
				return;
			left = value;
			Handle ();
		}
	}

	public int Right
	{
		get { return mode.HasFlag (Mode.Right) ? right : 0; }

		set
		{
			if (right == value)
				return;
			right = value;
			Handle ();
		}
	}

	public int LeftAndRight
	{
		get { return Left + Right; }
	}

	public int width
	{
		get
		{
			var rect = safeAreaTransform.rect;
			return Mathf.FloorToInt (rect.width);
		}
	}

	public int height
	{
		get
		{
			var rect = safeAreaTransform.rect;
			return Mathf.FloorToInt (rect.height);
		}
	}

	/// <summary>
	/// The rect is in local pixels, with its origin at the left and bottom padding and its size
	/// reduced by both paddings on each axis. Example: a 1000x500 rect with left 20, right 30, top
	/// 10 and bottom 0 gives (20, 0, 950, 490).
	/// </summary>
	public Rect SafeArea()
	{
		return new Rect (
			Left, 
			Bottom, 
			width - LeftAndRight, 
			height - TopAndBottom
		);
	}
		
	protected override void OnEnable ()
	{
		Handle ();
	}

	/// <summary>
	/// Baseline for Record. Without it, each Handle would pad an already padded rect.
	/// </summary>
	protected override void Awake ()
	{
		position = safeAreaTransform.anchoredPosition;
			
		originalAnchorMin = safeAreaTransform.anchorMin;
		originalAnchorMax = safeAreaTransform.anchorMax;

		originalMode = mode;
		originalPadding.x = left;
		originalPadding.y = right;
	}

	/// <summary>
	/// Converts the pixel SafeArea into normalized anchors by dividing by the full width and
	/// height. Example: (20, 0, 950, 490) in 1000x500 gives anchorMin (0.02, 0) and anchorMax
	/// (0.97, 0.98). These replace the anchors outright; they are not relative to the original
	/// anchors.
	/// </summary>
	void Anchor()
	{
		var safeArea = SafeArea ();

		Vector2 anchorMin = safeArea.position;
		Vector2 anchorMax = safeArea.position + safeArea.size;

		anchorMin.x /= width;
		anchorMin.y /= height;
		anchorMax.x /= width;
		anchorMax.y /= height;

		safeAreaTransform.anchorMin = anchorMin;
		safeAreaTransform.anchorMax = anchorMax;
	}

	/// <summary>
	/// Record has just reset anchoredPosition, so this offset is applied to the baseline once.
	/// Example: left 20 and right 30 give x - (30 - 20), which moves x by -10; top 10 and bottom 0
	/// move y by -10.
	/// </summary>
	void Position()
	{
		safeAreaTransform.anchoredPosition -= new Vector2 (Right - Left, Top - Bottom);
	}

	protected void LateUpdate()
	{
		Flipping ();
	}


	/// <summary>
	/// Called every LateUpdate. It stores Screen.orientation only while UseDeviceOrientation is on.
	/// </summary>
	public void Flipping()
	{
		if (!UseDeviceOrientation)
			return;

		deviceOrientation = Screen.orientation;
	}
		

	public void Handle()
	{
		// Must run before Anchor or Position so that each call starts from the Awake baseline.
		Record ();

		switch (PosMoveMode) {
			case PosMoveMode.Anchor:
				Anchor ();
				break;
			case PosMoveMode.Position:
				Position ();
				break;
			default:
				break;
		}
	}

	void Record()
	{
		safeAreaTransform.anchoredPosition = position;
		safeAreaTransform.anchorMin = originalAnchorMin;
		safeAreaTransform.anchorMax = originalAnchorMax;
	}
}
