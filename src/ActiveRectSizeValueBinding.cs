/*
 * Sets its RectTransform's sizeDelta to one of two sizes chosen by a bound boolean. The transform
 * is found on the same object when the component is added or validated.
 */
using UIBinding;
using UnityEngine;

public class ActiveRectSizeValueBinding : BooleanBinding {
    public Vector2 ActiveSize = new Vector2(100, 100);
    public Vector2 DeactiveSize = new Vector2(100, 100);
    [InspectorReadOnly]
    public RectTransform RectTransform;
    void Reset()
    {
        OnValidate();
    }

    void OnValidate()
    {
        if(RectTransform == null)
        {
            RectTransform = GetComponent<RectTransform>();
        }
    }
    protected override void ApplyNewValue(bool newValue)
    {
        if(RectTransform != null)
        {
            RectTransform.sizeDelta = newValue ? ActiveSize : DeactiveSize;
        }
    }
}
