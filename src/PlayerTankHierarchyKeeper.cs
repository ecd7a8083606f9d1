/*
 * Player tank parts: adds wheel colliders, a centre-of-mass transform and the entity booter. Awake
 * sets each active child renderer's queue to 2002, just after Unity's default opaque queue of
 * 2000.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class PlayerTankHierarchyKeeper : TankHierarchyKeeper
{
    public EntityBooter Booter;
    public Transform COM;
    public WheelCollider[] WheelCollidersL;
    public WheelCollider[] WheelCollidersR;

    public Transform Pivot
    {
        get { return Root; }
    }

    protected override void Awake()
    {
        base.Awake();

        ResetTankCollider();

        var rds = GetComponentsInChildren<Renderer>();
        foreach (var r in rds)
        {
            r.material.renderQueue = 2002;
        }
    }

    private void Start()
    {
    }
}
