/*
 * Places this rect along its parent's width by a bound rate from 0 to 1. Anchors are pinned to the
 * parent's top-left corner, so the anchored position is measured from there. X is the width times
 * the rate, and y is minus half the parent height, which puts the pivot on the parent's horizontal
 * centre line.
 */
using UnityEngine;

using UIBinding;

[RequireComponent(typeof(RectTransform))]
[DisallowMultipleComponent]
public class UGUIPositionRateBinding : SingleBinding 
{

	RectTransform rect;
	
	void Reset()
	{
		OnValidate();
	}
	
	void OnValidate()
	{
		if (rect == null)
		{
			rect = GetComponent<RectTransform>();
			//以自己中心矩形反向计算位置
			rect.anchorMax = rect.anchorMin = new Vector2(0,1);
		}
	}

	void Awake()
	{
		OnValidate();
	}

	public override void OnChange()
	{
		if(IgnoreChanges) return;
		
		float rate = (float)GetTextValue(_property);
		
		ApplyNewValue(rate);
	}

    private void ApplyNewValue(float rate)
    {
        rate = Mathf.Clamp(rate, 0, 1);
        if (transform.parent != null && rect != null)
        {
            Rect parentRect = transform.parent.GetComponent<RectTransform>().rect;
            float width = parentRect.width;
            // In a 400 by 100 parent, a rate of 0.25 gives (100, -50); rates outside 0..1 were
            // clamped first.
            float localPosX = width * rate;

            //反向计算锚点位置
            rect.anchoredPosition = new Vector2(localPosX, -parentRect.height / 2);
        }
    }
}
