/*
 * Drives an AI-controlled tank through its rigidbody. Firing spawns a physical shell. Breaking and
 * reviving switch the rigidbody off or on around the base entity calls. Remote sync simply
 * teleports the tank.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class TankActionBridge_AI : TankActionBridge
{
    private readonly Rigidbody _rigidbody;
    private readonly TankHierarchyKeeper _keeper;

    public TankActionBridge_AI(GameObject obj, TankHierarchyKeeper keeper) : base(obj, keeper)
    {
        _keeper = keeper;
        _rigidbody = ((AITankHierarchyKeeper)keeper).Rigidbody;
    }

    public override void Fire(Vector3 pos, Quaternion rot, Vector3 force, Dictionary<byte, object> hitContent)
    {
        CannonBallForce bullet = CannonBallForce.CreateCannon(pos, rot);
        {
            // The muzzle flash uses the entity's caliber and the barrel-out transform, not the pos
            // and rot given for the shell.
            MonoSingletonAC<EffectMgr>.Inst.MakeSparkyMuzzleFire(_boot.Entity.Proxy.BarrelCaliber, BarrelOut.position
                , BarrelOut.rotation);
            List<Collider> colliders = new List<Collider>();
            // The shell gets a new list holding this tank's colliders; the boolean argument
            // records whether hit data was supplied.
            colliders.AddRange(_keeper.TankCollider);
            bullet.Init(_boot.Entity.Proxy.Camp, colliders, BarrelOut.position, hitContent != null, null);
        }
        // VelocityChange sets the shell's speed directly, whatever its mass.
        bullet.Rigidbody.AddForce(force, ForceMode.VelocityChange);
    }

    public override void Broken()
    {
        // The rigidbody is frozen before the entity is destroyed, and on Revive it is restored
        // before the entity revives.
        ToggleRigidbody(_rigidbody, false);
        base.Broken();
    }

    public override void Revive()
    {
        ToggleRigidbody(_rigidbody, true);
        base.Revive();
    }

    protected override void ResetPhysics()
    {
        _rigidbody.velocity = Vector3.zero;
        _rigidbody.angularVelocity = Vector3.zero;
    }

    public override bool IsMoving()
    {
        return true;
    }

    public override void SyncRemoteTankPosAndRot(Vector3 position, Quaternion rotation)
    {
        SetTankPositionAndRotation(position, rotation);
    }
}
