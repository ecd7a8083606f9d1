/*
 * Base for objects that move and pose a tank's scene hierarchy for an agent. The constructor
 * caches the root, turret, barrel and muzzle transforms from the hierarchy keeper, plus the
 * EntityBooter. Subclasses supply the movement query, remote sync and how physics are reset.
 * Teleporting and rigidbody toggling both end in the subclass ResetPhysics, so each subclass
 * decides what happens to leftover motion.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class TankActionBridge : ITankActionBridge
{
    private readonly Transform _root;
    private readonly Transform _turret;
    private readonly Transform _barrel;
    protected readonly Transform BarrelOut;

    private readonly GameObject _obj;
    protected readonly EntityBooter _boot;

    protected TankActionBridge(GameObject go, TankHierarchyKeeper hierarchyKeeper)
    {
        _obj = go;
        _boot = go.GetComponent<EntityBooter>();
        _root = hierarchyKeeper.Root;
        _turret = hierarchyKeeper.Turret;
        _barrel = hierarchyKeeper.Barrel;
        BarrelOut = hierarchyKeeper.BarrelOut;

        // The starting local angles are copied so each angle setter can change one axis and write
        // back the cached other two.
        _turretlocalEulerAngles = _turret.localEulerAngles;
        _barrellocalEulerAngles = _barrel.localEulerAngles;
    }

    private Vector3 _turretlocalEulerAngles;
    private Vector3 _barrellocalEulerAngles;

    public GameObject TankGameObject { get { return _obj; } }
    public Vector3 TankPosition { get { return _root.position; } }
    public Quaternion TankRotation { get { return _root.rotation; } }
    public Vector3 TankEulerAngles { get { return _root.eulerAngles; } }
    public float TurretAngle
    {
        get { return _turret.localEulerAngles.y; }
        set
        {
            // Only y is replaced; x and z keep the values cached at construction, not whatever the
            // transform holds now.
            _turretlocalEulerAngles.y = value;
            _turret.localEulerAngles = _turretlocalEulerAngles;
        }
    }

    public float BarrelAngle
    {
        get { return _barrel.localEulerAngles.x; }
        set
        {
            _barrellocalEulerAngles.x = value;
            _barrel.localEulerAngles = _barrellocalEulerAngles;
        }
    }

    public void SetTankPositionAndRotation(Vector3 position, Quaternion rotation)
    {
        // Teleports first, then lets the subclass reset physics for the new pose.
        _root.SetPositionAndRotation(position, rotation);
        ResetPhysics();
    }

    public virtual void Fire(Vector3 pos, Quaternion rot, Vector3 force, Dictionary<byte, object> hitContent)
    {
    }

    public virtual void Broken()
    {
        // The booter may be absent, in which case breaking changes nothing here.
        if (_boot != null)
            _boot.DestroyEntity();
    }

    public virtual void Revive()
    {
        if (_boot != null)
            _boot.Revive();
    }

    public abstract bool IsMoving();
    public abstract void SyncRemoteTankPosAndRot(Vector3 position, Quaternion rotation);
    protected abstract void ResetPhysics();

    protected void ToggleRigidbody(Rigidbody rigidbody, bool open)
    {
        if (rigidbody != null)
        {
            // Open means a simulated body under gravity; closed means kinematic with gravity off,
            // as used while broken.
            rigidbody.useGravity = open;
            rigidbody.isKinematic = !open;
            ResetPhysics();
        }
    }
}
