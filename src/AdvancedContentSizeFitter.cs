/*
 * Sizes the object to its content's minimum or preferred size plus a fixed Offset on each
 * constrained axis. The horizontal pass runs before the vertical one, so the tracker is cleared
 * once and then refilled for both axes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AdvancedContentSizeFitter : ContentSizeFitter
{ 
    public float Offset;
    /// <summary>
    /// Marks the sizeDelta components this fitter drives so they appear locked in the editor.
    /// </summary>
    private DrivenRectTransformTracker m_Tracker;

    [NonSerialized]
    private RectTransform m_Rect;
    private RectTransform rectTransform
    {
        get
        {
            if (m_Rect == null)
                m_Rect = GetComponent<RectTransform>();
            return m_Rect;
        }
    }
    public override void SetLayoutHorizontal()
    {
        m_Tracker.Clear();
        HandleSelfFittingAlongAxis(0);
    }

    public override void SetLayoutVertical()
    {
        HandleSelfFittingAlongAxis(1);
    }

    private void HandleSelfFittingAlongAxis(int axis)
    {
        // Axis 0 is horizontal and 1 vertical, matching RectTransform.Axis so the casts below
        // hold.
        FitMode fitting = (axis == 0 ? horizontalFit : verticalFit);
        if (fitting == FitMode.Unconstrained)
        {
            // Keep a reference to the tracked transform, but don't control its properties:
            m_Tracker.Add(this, rectTransform, DrivenTransformProperties.None);
            return;
        }

        m_Tracker.Add(this, rectTransform, (axis == 0 ? DrivenTransformProperties.SizeDeltaX : DrivenTransformProperties.SizeDeltaY));

        // Set size to min or preferred size
        if (fitting == FitMode.MinSize)
        {
            // m_Rect is non-null here because the rectTransform getter above assigned it.
            rectTransform.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, LayoutUtility.GetMinSize(m_Rect, axis) + Offset);
        }
        else
        {
            // Example: a preferred height of 40 with Offset 10 gives a height of 50.
            rectTransform.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, LayoutUtility.GetPreferredSize(m_Rect, axis) + Offset);
        }
    }
}
