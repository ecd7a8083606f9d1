/*
 * Aims a tank's turret and barrel at whatever the camera's centre ray hits. Boot must run before
 * OnLateUpdate: it caches the turret and barrel transforms, measures where TankBarrelInTrans sits
 * in them, builds an empty virtual turret and barrel, and loads the ignore prefixes. Each
 * OnLateUpdate finds the aiming point, buffers it and picks the point from RotateDelay seconds
 * earlier. It then turns the real turret and barrel toward that delayed point at limited speed,
 * while the virtual pair jumps to the current point within the same limits. When the turret is
 * stuck at a narrow limit, the hull is steered to help.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared base for tank subsystems wired to a TankConsole; Shutdown only clears Booted.
/// </summary>
public abstract class TankSystem : MonoBehaviour
{
    public TankConsole Console;

    protected bool Booted;
    public abstract void Boot();

    public virtual void Shutdown()
    {
        Booted = false;
    }
}

public sealed class TankTargetingSystem : TankSystem
{
    /// <summary>
    /// 炮塔转速
    /// </summary>
    [Header("炮塔转速")]
    public float TurretRotateSpeed = 30f;

    /// <summary>
    /// 炮管转速
    /// </summary>
    [Header("炮管转速")]
    public float BarrelRotateSpeed = 30f;

    /// <summary>
    /// 炮塔旋转范围
    /// </summary>
    [Header("炮塔旋转范围")]
    public Threshold TurretLookThreshold = new Threshold {Min = -180, Max = 180};

    /// <summary>
    /// 旋转延迟
    /// </summary>
    [Header("旋转延迟")]
    public float RotateDelay = 0.3f;

    /// <summary>
    /// 炮管俯仰范围
    /// </summary>
    [Header("炮管俯仰范围")]
    public Threshold BarrelTiltThreshold = new Threshold {Min = -20, Max = 13};

    private Transform _turretTrans;
    private Transform _barrelTrans;
    private Ray _ray;

    /// <summary>
    /// 最大射程
    /// </summary>
    [Header("最大射程")]
    public float MaxRange = 400;

    /// <summary>
    /// 准星分离距离
    /// </summary>
    [Header("准星分离距离")]
    public float MinViewPointDistance = 50;

    /// <summary>
    /// 自由视角
    /// </summary>
    [Header("自由视角")]
    public bool FreeViewMode;

    private readonly Vector2 _centerOfViewPoint = new Vector2(0.5f, 0.5f);
    private readonly RaycastHit[] _aimingHitResults = new RaycastHit[10];
    private float _horizontalDeviation;
    private float _verticalDeviation;


    [InspectorReadOnly]
    public Vector3 BarrelInPositionInTurret;

    [InspectorReadOnly]
    public Vector3 BarrelInPositionInBarrel;

    [InspectorReadOnly]
    public float BarrelInDistanceInTurret;

    [InspectorReadOnly]
    public float BarrelInAngleInTurret;

    public GameObject VirtualTurret;
    public GameObject VirtualBarrel;

    public override void Boot()
    {
        _barrelTrans = Console.TankBarrelTrans;
        _turretTrans = Console.TankTurrelTrans;

        // The TankBarrelInTrans point in turret and in barrel local space; the turret-space x and
        // the barrel-space y become the offsets that the aiming angles correct for.
        BarrelInPositionInTurret = _turretTrans.InverseTransformPoint(Console.TankBarrelInTrans.position);
        BarrelInPositionInBarrel = _barrelTrans.InverseTransformPoint(Console.TankBarrelInTrans.position);

        BarrelInDistanceInTurret =
            new Vector2(BarrelInPositionInTurret.x, BarrelInPositionInTurret.z).magnitude;
        BarrelInAngleInTurret =
            Mathf.Atan2(BarrelInPositionInTurret.x, BarrelInPositionInTurret.z) * Mathf.Rad2Deg;

        _horizontalDeviation = BarrelInPositionInTurret.x;
        _verticalDeviation = BarrelInPositionInBarrel.y;

        // Copies with the same parent, local pose and scale as the real turret and barrel, rotated
        // each frame straight to the undelayed aim.
        VirtualTurret = new GameObject("VirtualTurret");
        VirtualBarrel = new GameObject("VirtualBarrel");

        VirtualTurret.transform.parent = _turretTrans.parent;
        VirtualTurret.transform.localPosition = _turretTrans.localPosition;
        VirtualTurret.transform.localRotation = _turretTrans.localRotation;
        VirtualTurret.transform.localScale = _turretTrans.localScale;

        VirtualBarrel.transform.parent = VirtualTurret.transform;
        VirtualBarrel.transform.localPosition = _barrelTrans.localPosition;
        VirtualBarrel.transform.localRotation = _barrelTrans.localRotation;
        VirtualBarrel.transform.localScale = _barrelTrans.localScale;

        // Name prefixes that the aim ray looks past when the hit object is tagged CanBeDestroyed
        // or CanBeDown.
        _outlineneedIgnoreItems = CfgDataCollection.GetBattlefiledEtcCfgData(true).GetOutlineIgnoreObjPrefix(MonoSingleton<GameRoomMgr>.Inst.TerrainName);

        Booted = true;
    }

    public void FreeView()
    {
        FreeViewMode = !FreeViewMode;
    }

    /// <summary>
    /// Written to AimingHitPoint whenever no near obstacle pushes the aim outward.
    /// </summary>
    private static readonly Vector3 InvalidHitPoint = new Vector3(0, -100000, 0);

    private bool IsOutlineneedIgnoreItem(string onjName)
    {
        foreach (var item in _outlineneedIgnoreItems)
        {
            if (onjName.StartsWith(item))
            {
                return true;
            }
        }

        return false;
    }

    List<string> _outlineneedIgnoreItems;

    /// <summary>
    /// 相机瞄准点
    /// </summary>
    [Header("相机瞄准点")]
    [InspectorReadOnly]
    public Vector3 AimingPoint;

    /// <summary>
    /// 相机瞄准距离
    /// </summary>
    [Header("相机瞄准距离")]
    public float AimingDistance;

    /// <summary>
    /// 相机视线触点
    /// </summary>
    [Header("相机视线触点")]
    public Vector3 AimingHitPoint;

    private Vector3 GetAimingPostion(out float aimingDistance, out Vector3 hitPoint)
    {
        // The ray origin moves forward by the depth of TankBarrelInTrans in camera space, so
        // nothing between the camera and that depth is hit.
        var cameraPointForBarrelInView = Console.TankCamera.transform
            .InverseTransformPoint(Console.TankBarrelInTrans.position);
        
        _ray = Console.TankCamera.ViewportPointToRay(_centerOfViewPoint);
        _ray.origin = _ray.origin + _ray.direction * cameraPointForBarrelInView.z;

        hitPoint = InvalidHitPoint;

        Vector3 aimingPoint;
        // At most 10 hits are kept; the copy is sorted with TankViewSystem.Comparison and then
        // scanned in that order.
        var hitAmount = Physics.RaycastNonAlloc(_ray, _aimingHitResults, MaxRange, LayerMgr.LayerMask_CheckOtherTankVisible);
        if (hitAmount > 0)
        {
            var raycastHits = new RaycastHit[hitAmount];
            for (var i = 0; i < raycastHits.Length; i++)
            {
                raycastHits[i] = _aimingHitResults[i];
            }
            Sort.QuikSort(raycastHits, TankViewSystem.Comparison);

            var hit = raycastHits[0];
            // Stops at the first hit unless it is tagged CanBeDestroyed or CanBeDown and has an
            // ignored name prefix; if every hit is skipped, the last one is used.
            foreach (RaycastHit hit1 in raycastHits)
            {
                hit = hit1;
                if (hit.collider.CompareTag("CanBeDestroyed") || hit.collider.CompareTag("CanBeDown"))
                {
                    bool needContinue = false;
                    string hitName = hit.transform.name;
                    foreach (var item in _outlineneedIgnoreItems)
                    {
                        if (hitName.StartsWith(item))
                        {
                            needContinue = true;
                            break;
                        }
                    }

                    if (needContinue)
                    {
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }

                break;
            }

            aimingDistance = hit.distance;

            // A hit closer than MinViewPointDistance that is not another tank, an outline or
            // terrain pushes the aim out along the ray: with 50 and a hit at 20, the aim sits 50
            // along the ray and AimingHitPoint keeps the real contact.
            if (hit.collider.gameObject.layer != LayerMgr.Layer_OtherTankBody && hit.collider.gameObject.layer != LayerMgr.Layer_Outline && hit.collider.gameObject.layer != LayerMgr.Layer_Terrain && hit.distance < MinViewPointDistance)
            {
                aimingPoint = _ray.GetPoint(MinViewPointDistance);
                hitPoint = hit.point;
            }
            else
            {
                aimingPoint = hit.point;
            }
        }
        else
        {
            // With no hit, the aim lies MaxRange along the normalised ray, so the distance equals
            // MaxRange, 400 by default.
            aimingPoint = _ray.origin + _ray.direction * MaxRange;
            aimingDistance = (aimingPoint - _ray.origin).magnitude;
        }

        return aimingPoint;
    }

    /// <summary>
    /// The base speed scaled by both bonus ratios: 30 with 0.2 and 0.1 gives 39 degrees per second.
    /// </summary>
    public float RealTurretRotateSpeed { get { return TurretRotateSpeed * (1 + AddRatio_Prop_TurretRotateSpeed + AddRatio_NearTarTurretSPD); } }

    [InspectorReadOnly]
    public float CurrentTurretRotateSpeed;

    [InspectorReadOnly]
    public float CurrentBarrelRotateSpeed;

    [InspectorReadOnly]
    public float AddRatio_Prop_TurretRotateSpeed;

    [InspectorReadOnly]
    public float AddRatio_NearTarTurretSPD;

    private struct State
    {
        public float Timestamp;
        public Vector3 AimingPoint;
    }

    /// <summary>
    /// Recent aim points, newest at index 0; each frame shifts every entry one slot older and drops
    /// the oldest.
    /// </summary>
    private readonly State[] _bufferedState = new State[30];
    private int _timestampCount;
    private Vector3 _delayAimingPoint;

    public void OnLateUpdate(float deltaTime)
    {
        // In free view the turret, the barrel and the aim fields keep their last values.
        if (FreeViewMode) return;

        AimingPoint = GetAimingPostion(out AimingDistance, out AimingHitPoint);

        var state = new State {Timestamp = Time.realtimeSinceStartup, AimingPoint = AimingPoint};
        for (var i = _bufferedState.Length - 1; i >= 1; i--)
        {
            _bufferedState[i] = _bufferedState[i - 1];
        }
        _bufferedState[0] = state;

        _timestampCount = Mathf.Min(_timestampCount + 1, _bufferedState.Length);

        // Picks the newest point at least RotateDelay old, which at 60 frames per second and 0.3 s
        // is about 18 frames back. If no point is old enough, as in the first 0.3 s or when 30
        // frames span less than the delay, _delayAimingPoint keeps its previous value.
        for (var i = 0; i < _timestampCount; i++)
        {
            if (_bufferedState[i].Timestamp <= Time.realtimeSinceStartup - RotateDelay)
            {
                _delayAimingPoint = _bufferedState[i].AimingPoint;
                break;
            }
        }

        // The turret turns before the barrel, so the barrel's angle is measured from the turret's
        // new heading.
        RotateTurret(deltaTime);

        RotateBarrel(deltaTime);
    }

    public float GetTurretRotateAngle()
    {
        Vector3 _delayAimingPointInTurret = _turretTrans.InverseTransformPoint(_delayAimingPoint);
        float angleTurret =
            Mathf.Atan2(_delayAimingPointInTurret.x, _delayAimingPointInTurret.z) * Mathf.Rad2Deg;

        float radius = Mathf.Sqrt(_delayAimingPointInTurret.x * _delayAimingPointInTurret.x +
                                  _delayAimingPointInTurret.z * _delayAimingPointInTurret.z);

        // Corrects for the sideways offset of TankBarrelInTrans: with an offset of 0.5 and a
        // target 10 away horizontally, the turret turns about 2.9 degrees less, so the offset line
        // passes through the target rather than the pivot line.
        angleTurret -= Mathf.Asin(_horizontalDeviation / radius) * Mathf.Rad2Deg;
        return angleTurret;
    }

    public float GetBarrelRotateAngle()
    {
        var localEulerAngles = _barrelTrans.localEulerAngles;
        Vector3 _delayAimingPointInBarrel = _barrelTrans.InverseTransformPoint(_delayAimingPoint);

        // Taking the absolute z mirrors points behind the barrel to the front, which keeps the
        // pitch between -90 and 90 degrees.
        _delayAimingPointInBarrel.z *= Mathf.Sign(_delayAimingPointInBarrel.z);

        float angleBarrel =
            Mathf.Atan2(_delayAimingPointInBarrel.y, _delayAimingPointInBarrel.z) * Mathf.Rad2Deg;

        float radius = Mathf.Sqrt(_delayAimingPointInBarrel.y * _delayAimingPointInBarrel.y +
                                  _delayAimingPointInBarrel.z * _delayAimingPointInBarrel.z);

        // The same offset correction as the turret, using the vertical offset in barrel space.
        angleBarrel -= Mathf.Asin(_verticalDeviation / radius) * Mathf.Rad2Deg;
        return angleBarrel;
    }

    public float GetVirtualTurretRotateAngle()
    {
        // The virtual pair aims at the current AimingPoint, not the delayed one.
        Vector3 _delayAimingPointInTurret = VirtualTurret.transform.InverseTransformPoint(AimingPoint);
        float angleTurret =
            Mathf.Atan2(_delayAimingPointInTurret.x, _delayAimingPointInTurret.z) * Mathf.Rad2Deg;

        float radius = Mathf.Sqrt(_delayAimingPointInTurret.x * _delayAimingPointInTurret.x +
                                  _delayAimingPointInTurret.z * _delayAimingPointInTurret.z);

        angleTurret -= Mathf.Asin(_horizontalDeviation / radius) * Mathf.Rad2Deg;
        return angleTurret;
    }

    public float GetVirtualBarrelRotateAngle()
    {
        var localEulerAngles = VirtualBarrel.transform.localEulerAngles;
        Vector3 _delayAimingPointInBarrel = VirtualBarrel.transform.InverseTransformPoint(AimingPoint);

        _delayAimingPointInBarrel.z *= Mathf.Sign(_delayAimingPointInBarrel.z);

        float angleBarrel =
            Mathf.Atan2(_delayAimingPointInBarrel.y, _delayAimingPointInBarrel.z) * Mathf.Rad2Deg;

        float radius = Mathf.Sqrt(_delayAimingPointInBarrel.y * _delayAimingPointInBarrel.y +
                                  _delayAimingPointInBarrel.z * _delayAimingPointInBarrel.z);

        angleBarrel -= Mathf.Asin(_verticalDeviation / radius) * Mathf.Rad2Deg;
        return angleBarrel;
    }

    private void RotateTurret(float deltaTime)
    {
        var localEulerAngles = _turretTrans.localEulerAngles;
        var localEulerAngles1 = VirtualTurret.transform.localEulerAngles;

        var angleTurret = GetTurretRotateAngle();
        var vangleTurret = GetVirtualTurretRotateAngle();

        var targetAngle = localEulerAngles.y + angleTurret;
        // The virtual turret takes the whole angle at once, limited only by the look range.
        localEulerAngles1.y += vangleTurret;

        // Per-frame step limit: 30 degrees per second at 0.02 s gives 0.6 degrees.
        var currentRotateSpeed = RealTurretRotateSpeed * deltaTime;

        // A remaining angle under one step snaps to the target and reports zero speed. Otherwise
        // the turret moves one step, and the reported speed becomes full only beyond two steps, so
        // 1.0 degree against a 0.6 step turns 0.6 and leaves the reported speed unchanged.
        if (Mathf.Abs(angleTurret) < currentRotateSpeed)
        {
            CurrentTurretRotateSpeed = 0;
            localEulerAngles.y = targetAngle;
        }
        else
        {
            if (Mathf.Abs(angleTurret) > currentRotateSpeed * 2)
            {
                CurrentTurretRotateSpeed = RealTurretRotateSpeed;
            }
            localEulerAngles.y += Math.Sign(angleTurret) * currentRotateSpeed;
        }

        // The angle is normalised and then clamped, so an angle at a limit equals the bound
        // exactly, which ReachLimit then detects.
        localEulerAngles.y = Mathfx.NormalizeAngleHalf(localEulerAngles.y);
        localEulerAngles.y = TurretLookThreshold.Clamp(localEulerAngles.y);
        _turretTrans.localEulerAngles = localEulerAngles;

        localEulerAngles1.y = Mathfx.NormalizeAngleHalf(localEulerAngles1.y);
        localEulerAngles1.y = TurretLookThreshold.Clamp(localEulerAngles1.y);
        VirtualTurret.transform.localEulerAngles = localEulerAngles1;

        // 小范围 边界穿甲转向平滑
        Console.ControlSystem.TargetSteerInput = 0;
        // When NoInput and IsVelocitySmall hold, the range totals under 360 degrees and the turret
        // sits at a limit with angle still left to turn, the hull is steered toward the target;
        // the default -180 to 180 totals 360 and never triggers this.
        if (Console.NoInput && Console.ControlSystem.IsVelocitySmall() && Mathf.Abs(TurretLookThreshold.Max) + Mathf.Abs(TurretLookThreshold.Min) < 360 && ReachLimit(localEulerAngles.y, TurretLookThreshold) && Mathf.Abs(angleTurret) > 0.001f)
        {
            Console.ControlSystem.TargetSteerInput = Math.Sign(angleTurret);
        }
    }

    private static bool ReachLimit(float angle, Threshold threshold)
    {
        return Mathf.Approximately(angle, threshold.Min) || Mathf.Approximately(angle, threshold.Max);
    }

    private void RotateBarrel(float deltaTime)
    {
        var localEulerAngles = _barrelTrans.localEulerAngles;
        var localEulerAngles1 = VirtualBarrel.transform.localEulerAngles;

        var angleBarrel = GetBarrelRotateAngle();
        var vangleBarrel = GetVirtualBarrelRotateAngle();

        // Subtracted because a positive atan2 means the target is above, while a positive Euler x
        // tilts the forward axis down.
        var targetAngle = localEulerAngles.x - angleBarrel;
        localEulerAngles1.x -= vangleBarrel;

        var currentRotateSpeed = BarrelRotateSpeed * deltaTime;

        if (Mathf.Abs(angleBarrel) < currentRotateSpeed)
        {
            CurrentBarrelRotateSpeed = 0;
            localEulerAngles.x = targetAngle;
        }
        else
        {
            // Unlike the turret, the barrel reports full speed on every frame it moves.
            CurrentBarrelRotateSpeed = BarrelRotateSpeed;
            localEulerAngles.x -= Math.Sign(angleBarrel) * currentRotateSpeed;
        }

        localEulerAngles.x = Mathfx.NormalizeAngleHalf(localEulerAngles.x);
        localEulerAngles1.x = Mathfx.NormalizeAngleHalf(localEulerAngles1.x);

        localEulerAngles1.x = BarrelTiltThreshold.Clamp(localEulerAngles1.x);
        VirtualBarrel.transform.localEulerAngles = localEulerAngles1;

        localEulerAngles.x = BarrelTiltThreshold.Clamp(localEulerAngles.x);
        _barrelTrans.localEulerAngles = localEulerAngles;
    }

    /// <summary>
    /// Draws the aim ray from its shifted origin, the line from TankBarrelInTrans, and a red sphere
    /// at the aim point.
    /// </summary>
    void OnDrawGizmos()
    {
        if (Console.TankCamera != null)
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawLine(_ray.origin, AimingPoint);
            Gizmos.DrawLine(Console.TankBarrelInTrans.position, AimingPoint);
            Gizmos.color = Color.cyan;

            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(AimingPoint, 0.1f);
        }
    }
}
