/*
 * Keeps a wheel model on the ground with simple suspension. Awake leaves an anchor transform at
 * the wheel's rest pose. Each Update casts down from that anchor: the wheel sits one radius above
 * a hit, or hangs at full droop when there is no hit, and an optional track bone follows it.
 * UpdateWheelRotation spins the wheel about local X using the angle for its side.
 */
using UnityEngine;

public class WheelModelCtl : MonoBehaviour
{

    public bool touchGround = true;
    public float radius = 0.4f;
    public float suspensionDistance = 0.2f;
    public float groundOffset;
    public float trackOffset = -0.2f;

    public WheelSide wheelSide=WheelSide.Left;

    private Vector3 initLocalPos = Vector3.zero;
    public Transform bindTrackBone;

    private Transform tempTrans;

    public float rotateSpeedScale = 1;

    void Awake()
    {
        initLocalPos = transform.localPosition;
        // The anchor shares the wheel's parent and rest pose, so it moves with the tank but not
        // with suspension travel, which gives a steady ray origin.
        GameObject go = new GameObject("_" + gameObject.name);
        tempTrans = go.transform;
        tempTrans.parent = transform.parent;
        tempTrans.localPosition = initLocalPos;
        tempTrans.rotation = transform.rotation;
        transform.localScale = transform.localScale;
    }

    void Update()
    {
        UpdateWheel();
    }

    void UpdateWheel()
    {
        if (touchGround)
        {
            Vector3 wheelPos = tempTrans.position;
            RaycastHit hit;
            float tankScaleY = transform.localScale.y;
            // The ray covers suspension travel plus radius plus offset, scaled by the wheel's
            // local Y scale: 0.2 + 0.4 + 0 = 0.6 by default. Hits on anything under the same root
            // are ignored.
            if (Physics.Raycast(wheelPos, -tempTrans.up, out hit, (suspensionDistance + radius + groundOffset) * tankScaleY) && hit.transform.root != transform.root)
            {
                transform.position = hit.point + tempTrans.up * (radius + groundOffset) * tankScaleY;
            }
            else
            {
                // With no ground hit, the wheel hangs suspensionDistance + groundOffset below the
                // anchor, which is 0.2 by default.
                transform.position = wheelPos - tempTrans.up * (suspensionDistance + groundOffset) * tankScaleY;
            }
        }
        if (bindTrackBone != null)
        {
            // The default trackOffset of -0.2 places the bone 0.2 below the wheel centre, along
            // the anchor's up axis.
            bindTrackBone.position = transform.position + tempTrans.up * trackOffset;
        }
    }

    /// <summary>
    /// 更新轮子  与 轨迹
    /// </summary>
    public void UpdateWheelRotation(float leftWheelRotation, float rightWheelRotation)
    {
        if (wheelSide == WheelSide.Left)
        {
            // The angle replaces the rotation outright, so callers must pass an accumulated angle
            // rather than a per-frame change. A wheelSide other than Left or Right keeps its
            // current rotation.
            transform.localRotation = Quaternion.Euler(leftWheelRotation * rotateSpeedScale, 0, 0);
        }
        else if (wheelSide == WheelSide.Right)
        {
            transform.localRotation = Quaternion.Euler(rightWheelRotation * rotateSpeedScale, 0, 0);
        }
    }
}
