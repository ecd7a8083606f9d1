/*
 * Moves a RectTransform's anchoredPosition to ActivePosition or DeactivePosition as the bound
 * boolean changes; Reset and OnValidate fill the RectTransform reference from the same object when
 * it is unset.
 */
using UIBinding;
using UnityEngine;
[RequireComponent(typeof(RectTransform))]
public class ActiveAnchorPositionBinding : BooleanBinding
{
    public Vector2 ActivePosition = Vector2.zero;
    public Vector2 DeactivePosition = Vector2.zero;

    [InspectorReadOnly]
    public RectTransform RectTransform;
   
    void Reset()
    {
        OnValidate();
    }
    void OnValidate()
    {
        if (RectTransform == null)
        {
            RectTransform = GetComponent<RectTransform>();
        }
    }

    protected override void ApplyNewValue(bool newValue)
    {
        this.RectTransform.anchoredPosition = newValue ? ActivePosition : DeactivePosition;
    }

}
