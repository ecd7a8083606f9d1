/*
 * Holds aiming and view state that tank scripts share, as one lazily created MonoBehaviour. Inst
 * builds a GameObject carrying the component on first access if no instance is registered. Awake
 * registers a scene-placed instance when the slot is empty, and OnDestroy empties the slot.
 * ViewControl writes the aim end point and turret rotation here and reads the telescope flag back.
 */
using UnityEngine;

     
public class RadarMgr : MonoBehaviour
{
    static RadarMgr _inst;
    public static RadarMgr Inst
    {
        get
        {
            if(_inst == null)
            {
                GameObject radarMgr = new GameObject("RadarMgr");
                _inst = radarMgr.AddComponent<RadarMgr>();
            }
            return _inst;
        }
    }
    /// <summary>
    /// Lets callers check for an instance without triggering the lazy creation inside Inst.
    /// </summary>
    public static bool IsExist
    {
        get
        {
            return _inst != null;
        }
    }
    void Awake()
    {
        // A later instance's Awake leaves the registered one in place, so Inst keeps returning the
        // first instance.
        if (_inst == null)
        {
            _inst = this;
        }
    }

    void OnDestroy()
    {
        // After this, IsExist reports false and the next Inst access creates a new GameObject.
        _inst = null;
    }
    private Vector3 aimTargtePosition = Vector3.zero;
    public Vector3 AimTargtePosition
    {
        get
        {
            return aimTargtePosition;
        }
    }
    private Vector3 bulletEndPosition = Vector3.zero;
    public Vector3 BulletEndPosition
    {
        get
        {
            return bulletEndPosition;
        }
        set
        {
            bulletEndPosition = value;
        }
    }
    private bool isTelescopeMode;
    public bool IsTelescopeMode
    {
        get
        {
            return isTelescopeMode;
        }
        set
        {
            isTelescopeMode = value;
        }
    }
    private Quaternion tankTowerDir;
    public Quaternion TankTowerDir
    {
        get
        {
            return tankTowerDir;
        }
        set
        {
            tankTowerDir = value;
        }
    }
    private float targetDistance;
    public float TargetDistance
    {
        get
        {
            return targetDistance;
        }
        set
        {
            targetDistance = value;
        }
    }

    private Vector3 vecEndPos = Vector3.zero;
    public Vector3 VecEndPos
    {
        get
        {
            return vecEndPos;
        }
        set
        {
            vecEndPos = value;
        }
    }
    private Vector2 powerInput;
    public Vector2 PowerInput
    {
        get
        {
            return powerInput;
        }
        set
        {
            powerInput = value;
        }
    }
    /// <summary>
    /// AimTargtePosition has no setter, so this method is the only way to change it.
    /// </summary>
    public void UpdateAimTargtePosition(Vector3 position)
    {
        aimTargtePosition = position;
    }
}
