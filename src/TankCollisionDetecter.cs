using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Watches what the player's tank is pressed against. Building colliders in contact are counted;
/// touching another tank records the time and freezes the body's tilt (x and z rotation) until no
/// tank touches it, so the tanks do not climb onto each other. A hit harder than HardHitSpeed locks
/// the engine and steering for LockTime seconds.
/// </summary>
public class TankCollisionDetecter : MonoBehaviour
{
    public float HardHitSpeed = 5f;
    public float LockTime = 0.3f;

    private const RigidbodyConstraints FreezeTilt = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;

    private readonly HashSet<Collider> _buildings = new HashSet<Collider>();
    private readonly HashSet<Transform> _tanks = new HashSet<Transform>();
    private Rigidbody _rigidbody;

    public int TouchBuildingCount { get { return _buildings.Count; } }

    public float LastDetectTouchOtherTankTime { get; private set; }

    public float LockEngineUtil { get; private set; }

    public float LockSteerUtil { get; private set; }

    /// <summary>
    /// Two or more other tanks touch this one at once.
    /// </summary>
    public bool IsCrowded { get { return _tanks.Count >= 2; } }

    public bool IsFreezeRotation
    {
        get { return _rigidbody != null && (_rigidbody.constraints & FreezeTilt) == FreezeTilt; }
    }

    /// <summary>
    /// Squeezed between a building and another tank.
    /// </summary>
    public bool IsBuildingExtrusion { get { return _buildings.Count > 0 && _tanks.Count > 0; } }

    private void Awake()
    {
        _rigidbody = GetComponentInChildren<Rigidbody>();
        LastDetectTouchOtherTankTime = float.MinValue;
    }

    private void OnCollisionEnter(Collision collision)
    {
        Touch(collision);
        if (collision.relativeVelocity.magnitude > HardHitSpeed)
        {
            LockEngineUtil = LockSteerUtil = Time.time + LockTime;
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        Touch(collision);
    }

    private void OnCollisionExit(Collision collision)
    {
        _buildings.Remove(collision.collider);
        if (collision.collider != null)
        {
            _tanks.Remove(collision.collider.transform.root);
        }
        UpdateFreeze();
    }

    private void Touch(Collision collision)
    {
        Collider other = collision.collider;
        if (other == null)
        {
            return;
        }
        Transform otherRoot = other.transform.root;
        if (otherRoot != transform.root && otherRoot.GetComponent<EntityBooter>() != null)
        {
            _tanks.Add(otherRoot);
            LastDetectTouchOtherTankTime = Time.time;
        }
        else if (other.gameObject.layer == LayerMgr.Layer_Building)
        {
            _buildings.Add(other);
        }
        UpdateFreeze();
    }

    private void UpdateFreeze()
    {
        if (_rigidbody != null)
        {
            _rigidbody.constraints = _tanks.Count > 0 ? _rigidbody.constraints | FreezeTilt : _rigidbody.constraints & ~FreezeTilt;
        }
    }
}
