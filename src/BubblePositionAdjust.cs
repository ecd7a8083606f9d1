/*
 * Keeps a background RectTransform from sinking below the bottom edge of its root canvas. Awake
 * stores the background's starting anchored position, the canvas corners and the inverse canvas
 * scale once. Each Update resets to that start, measures the bottom corner less Offset, and pushes
 * the background up by any overflow.
 */
using UnityEngine;

public class BubblePositionAdjust : MonoBehaviour
{
	Vector2 _originalPosition;
	public RectTransform BKG;
	RectTransform _canvasTrans;
	public float Offset;

	Vector3[] _canvasWorldCorners = new Vector3[4];
	Vector3[] _bkgWorldCorners = new Vector3[4];
	Vector3 _canvasScale;

	void Awake()
	{
		_canvasTrans = (RectTransform)transform.root;
		if(BKG != null && _canvasTrans != null)
		{
		_originalPosition = BKG.anchoredPosition;

		_canvasTrans.GetWorldCorners(_canvasWorldCorners);
		_canvasScale = new Vector3(1 / _canvasTrans.localScale.x, 1 / _canvasTrans.localScale.y,
		                           1 / _canvasTrans.localScale.z);
		}
	}

	void Update()
	{
		if(_canvasTrans != null && BKG != null)
		{
			// Resetting first makes each frame measure the unshifted position, so the push does
			// not build up.
			BKG.anchoredPosition = _originalPosition;
            BKG.GetWorldCorners(_bkgWorldCorners);

			float targetY = _bkgWorldCorners[0].y - Offset;

			if(targetY < _canvasWorldCorners[0].y)
			{
				// Converts the world overflow to canvas units: with a canvas scale of 0.01, an
				// overflow of 0.5 becomes 50 upward.
				BKG.anchoredPosition = _originalPosition + Vector2.Scale(new Vector2(0, _canvasWorldCorners[0].y - targetY), _canvasScale);
			}
		}
	}
}
