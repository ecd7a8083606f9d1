/*
 * Plain data holders for wheels: one driven by a WheelCollider, one with suspension and bone, and
 * one with only radius and rotation.
 */
using UnityEngine;

public class Wheel
{
    public WheelCollider Collider;
    public bool IsPowerWheel;
    public float Torque;
}

public class FakeWheel
{
    public Vector3 LocalPosition;
    public float RotationValue;
    public float Radius;
    public float SuspensionDistance;
    public Transform BoneTrans;
    public Transform WheelTrans;
}

public class UselessWheel
{
    public float Radius;
    public float RotationValue;
    public Transform WheelTrans;
}
