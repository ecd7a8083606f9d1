/*
 * Switches a RectTransform's edge offsets between two inspector-set pairs whenever the bound
 * boolean changes. Reset and OnValidate fill the RectTransform reference from the same object;
 * with controlScroll set, a ScrollRect on that object has its content shifted before the offsets
 * change.
 */
using System;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(RectTransform))]
public class ActiveAnchorBinding : BooleanBinding
{
    [Serializable]
    public class RectValue
    {
        public Vector2 OffsetMin;
        public Vector2 OffsetMax;
    }
    public RectValue ActiveValue;
    public RectValue DeactiveValue;

    [InspectorReadOnly]
    public RectTransform RectTransform;
    public bool controlScroll;
    void Reset()
    {
        OnValidate();
    }
    void OnValidate()
    {
        // Only an unset reference is filled, so one assigned by hand is kept.
        if (RectTransform == null)
        {
            RectTransform = GetComponent<RectTransform>();
        } 
    }

    protected override void ApplyNewValue(bool newValue)
    {
        if (controlScroll)
        {
            ScrollRect sroll = GetComponent<ScrollRect>();
            if (sroll != null)
            {
                var contentHeight = sroll.content.sizeDelta.y;
                var position = sroll.content.anchoredPosition;
                float scrollY = position.y;
                // Worked example: an active OffsetMax.y of 0 and a deactive one of 100 give a
                // deltaHeight of 100.
                var deltaHeight = DeactiveValue.OffsetMax.y - ActiveValue.OffsetMax.y;
                // With content height 500 and scrollY 450, 50 <= 100, so position.y drops to 350;
                // neither branch depends on newValue.
                if ((contentHeight - scrollY) <= deltaHeight)
                {
                    position.y -= deltaHeight;
                    sroll.content.anchoredPosition = position;
                }
                else if (scrollY <= deltaHeight)
                {
                    position.y += deltaHeight;
                    sroll.content.anchoredPosition = position;
                }
            }
        }
        RectTransform.offsetMax = newValue ? ActiveValue.OffsetMax : DeactiveValue.OffsetMax;
        RectTransform.offsetMin = newValue ? ActiveValue.OffsetMin : DeactiveValue.OffsetMin;
    }
}
