/*
 * Adds physics, wheel and track references for a driven tank, and keeps TankCollider, an array of
 * the active child colliders that Awake fills.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class TankHierarchyKeeper : BaseTankHierarchyKeeper
{
    [System.NonSerialized]
    public AimArea AimArea;

    public Rigidbody Rigidbody;
    public Renderer TrackRendererL;
    public Renderer TrackRendererR;
    public Transform[] WheelTransformL;
    public Transform[] WheelTransformR;
    public Transform[] UselessGearTransformL;
    public Transform[] UselessGearTransformR;
    public Transform[] TrackBonesL;
    public Transform[] TrackBonesR;

    [System.NonSerialized]
    public Collider[] TankCollider;

    protected override void Awake()
    {
        base.Awake();

        ResetTankCollider();
    }

    /// <summary>
    /// The array is a snapshot, so call this again after colliders are added or enabled.
    /// </summary>
    public void ResetTankCollider()
    {
        TankCollider = GetComponentsInChildren<Collider>();
    }
}
