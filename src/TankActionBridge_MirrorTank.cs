/*
 * Moves a mirrored remote tank to the poses it receives. Firing spawns a shell the same way as for
 * AI tanks, and ResetPhysics does nothing because no rigidbody is held. Normally each received
 * pose is applied directly. While the entity's MirrorKeepBalanceUtil time is still ahead, a
 * smoothing phase instead caps how fast the tank may travel toward the target, and the cap rises
 * the longer smoothing lasts.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class TankActionBridge_MirrorTank : TankActionBridge
{
    private readonly TankHierarchyKeeper _keeper;

    public TankActionBridge_MirrorTank(GameObject obj, TankHierarchyKeeper keeper) : base(obj, keeper)
    {
        _keeper = keeper;
        // Seeds the sync clock, so the first received pose measures its interval from
        // construction.
        lastSyncRemoteClock = Time.time;
    }

    public override bool IsMoving()
    {
        return true;
    }

    public override void Fire(Vector3 pos, Quaternion rot, Vector3 force, Dictionary<byte, object> hitContent)
    {
        CannonBallForce bullet = CannonBallForce.CreateCannon(pos, rot);
        {
            MonoSingletonAC<EffectMgr>.Inst.MakeSparkyMuzzleFire(_boot.Entity.Proxy.BarrelCaliber, BarrelOut.position
                , BarrelOut.rotation);
            List<Collider> colliders = new List<Collider>();
            colliders.AddRange(_keeper.TankCollider);
            bullet.Init(_boot.Entity.Proxy.Camp, colliders, BarrelOut.position, hitContent != null, null);
        }
        bullet.Rigidbody.AddForce(force, ForceMode.VelocityChange);
    }

    protected override void ResetPhysics()
    {
    }

    public override void Revive()
    {
        base.Revive();
        if (_boot.Entity.Proxy.IsMirror)
        {
            // If no state has arrived for over 3 seconds, the tank is set onto the terrain surface
            // rather than left at its last pose.
            if (Time.time - _boot.Entity.Proxy.LastReceiveStateTime > 3)
                LetOfflineTankDoNotHangInTheAir();
        }
    }

    #region synctank

    /// <summary>
    /// Static, so this switch applies to every mirror tank at once.
    /// </summary>
    private static bool FLAG_SmoothWhileEmbed = true;
    private bool smoothMoving = false;
    private float startSmoothMoveTime;
    private float lastSyncRemoteClock;

    private void LetOfflineTankDoNotHangInTheAir()
    {
        ObjectEntity.PutTankOnTerrainSurface(TankGameObject.transform);
    }

    public override void SyncRemoteTankPosAndRot(Vector3 position, Quaternion rotation)
    {
        if (FLAG_SmoothWhileEmbed)
        {
            if (!smoothMoving)
            {
                if (Time.time < _boot.Entity.MirrorKeepBalanceUtil)
                    smoothMoving = true;
                if (smoothMoving)
                {
                    startSmoothMoveTime = Time.time;
                }
            }

            if (smoothMoving)
            {
                float lastFixedDelta = Time.time - lastSyncRemoteClock;
                // The floor of 0.0001 seconds avoids dividing by zero when two poses arrive at the
                // same time.
                lastFixedDelta = lastFixedDelta < 0.0001f ? 0.0001f : lastFixedDelta;


                float dt = Time.time - startSmoothMoveTime;
                // The speed cap, in units per second, grows with smoothing time: 0.5 at the start,
                // 5.5 after one second.
                float bimodalSpeed = 0.5f + 5.0f * dt;
                Vector3 dpos = position - TankPosition;
                if ((dpos / lastFixedDelta).sqrMagnitude < bimodalSpeed * bimodalSpeed)
                {
                    SetTankPositionAndRotation(position, rotation);
                }
                else
                {
                    // Example: with a cap of 5.5, an interval of 0.02 seconds and a target 1 unit
                    // away, the implied speed is 50, so the tank steps only 0.11 units toward it.
                    Vector3 posFixh = dpos.normalized * bimodalSpeed * lastFixedDelta + TankPosition;
                    SetTankPositionAndRotation(posFixh, rotation);
                }
                // Measured before this step's move: smoothing ends once a received pose lies
                // within about 0.32 units of the tank.
                if (dpos.sqrMagnitude < 0.1f)
                {
                    smoothMoving = false;
                }
            }
            else
            {
                SetTankPositionAndRotation(position, rotation);
            }

            lastSyncRemoteClock = Time.time;
        }
        else
        {
            SetTankPositionAndRotation(position, rotation);
        }
    }

    #endregion
}
