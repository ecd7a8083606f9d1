using DG.Tweening;
using UIBinding;
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class UGUILocalScaleBinding : PollingVector3Binding
{

    #region implemented abstract members of PollingVector3Binding

    protected override void ApplyNewPollingValue(Vector3 newValue)
    {
        // Multiplies the current sizeDelta rather than setting localScale, so each applied value
        // compounds on the last.
        Vector2 sizeDelta = GetComponent<RectTransform>().sizeDelta;
        sizeDelta = Vector3.Scale(sizeDelta, newValue);
        GetComponent<RectTransform>().sizeDelta = sizeDelta;
    }

    protected override Vector3 GetValue()
    {
        return transform.localScale;
    }

    #endregion
}
