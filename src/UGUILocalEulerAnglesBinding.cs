/*
 * Reads and writes the transform's local Euler angles for the polling base. Unity reports these
 * angles normalized, so a written -90 reads back as 270.
 */
using DG.Tweening;
using UIBinding;
using UnityEngine;

public class UGUILocalEulerAnglesBinding : PollingVector3Binding
{

    #region implemented abstract members of PollingVector3Binding

    protected override void ApplyNewPollingValue(Vector3 newValue)
    {
        transform.localEulerAngles = newValue;
    }

    protected override Vector3 GetValue()
    {
        return transform.localEulerAngles;
    }

    #endregion
}
