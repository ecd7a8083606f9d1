/*
 * Exposes the transform's local scale to the PollingVector3Binding base class: GetValue reads it,
 * and ApplyNewPollingValue writes bound values back.
 */
using DG.Tweening;
using UIBinding;
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class UGUILocalScaleBinding : PollingVector3Binding
{

    #region implemented abstract members of PollingVector3Binding

    protected override void ApplyNewPollingValue(Vector3 newValue)
    {
        // All three axes are replaced together.
        transform.localScale = newValue;
    }

    protected override Vector3 GetValue()
    {
        return transform.localScale;
    }

    #endregion
}
