using UnityEngine;

/// <summary>
/// One road wheel: its collider, its model and track bone, and how far the model has turned.
/// </summary>
public class WheelData
{
    public WheelCollider col;

    public Transform wheelTransform;

    public Transform boneTransform;

    public float rotationValue;

    public float rotationDeltaValue;
}
