/*
 * Shows loading progress by moving a RectTransform's right anchor instead of resizing an image.
 * Value is clamped to 0..1, and values near the stored one are ignored. Otherwise the value goes
 * into anchorMax.x, so 0.25 spans a quarter of the parent's width when anchorMin.x is 0.
 */
using UnityEngine;
using UGUIExtend;

public class LoadingProgressBar : ProgressBar 
{
    public RectTransform RectTransform;

	void Reset()
	{
	}

	void OnValidate()
	{
	}

	void Awake()
	{
        if (RectTransform == null)
        {
            RectTransform = GetComponent<RectTransform>();
        }
	}

    public override float Value
    {
        set
        {
            value = Mathf.Clamp01(value);

            if (Mathf.Approximately(ProtectedValue, value))
            {
                return;
            }

            ProtectedValue = value;

            if (RectTransform != null)
            {
                RectTransform.anchorMax = new Vector2(ProtectedValue, 0.5f);
            }
        }
        get
        {
            return ProtectedValue;
        }
       
    }
}
