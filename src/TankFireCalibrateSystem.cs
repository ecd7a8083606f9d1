/*
 * Keeps a per-metre spread value, CurrentTPM. Moving, turning or swinging the turret raises it at
 * once, holding still lets it shrink exponentially, and a shot can raise it. Boot seeds it from
 * InitTPM. OnUpdate then runs each frame, and UpdateTPMAfterFire runs after a shot. Both write
 * CurrentTPM and clear InTaregting, so a shot ends any running shrink and the next settle starts a
 * new decay from the raised value.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 射击校准系统。坦克射击时，计算坦克射击的散布角度，并影响瞄准范围。
/// </summary>
public sealed class TankFireCalibrateSystem : TankSystem
{
    #region 误差角及参数
    /// <summary>
    /// 最小射弹误差。
    /// </summary>
    [Header("最小每米误差")]
    public float MinTPM = 0.005f;
    /// <summary>
    /// 最大射弹误差。
    /// </summary>
    [Header("最大每米误差")]
    public float MaxTPM = 0.028f;
    /// <summary>
    /// 初始每米误差
    /// </summary>
    [Header("初始每米误差")]
    public float InitTPM = 0.008f;
    /// <summary>
    /// 当前射击误差。
    /// </summary>
    [Header("当前每米误差")]
    [InspectorReadOnly]
    public float CurrentTPM = 0.01f;
    /// <summary>
    /// 瞄准(缩圈)耗时
    /// </summary>
    [Header("瞄准(缩圈)耗时")]
    public float TargetingDuration = 1f;
    /// <summary>
    /// Time and spread captured when a shrink starts; the decay is always measured from this pair,
    /// not from the previous frame.
    /// </summary>
    private float _beginTargetingTime;
    private float _beginTargetingTpm;
    [InspectorReadOnly]
    public bool InTaregting;

    public AnimationCurve ExpCurve = AnimationCurve.Linear(0, 0, 1, 1);

    /// <summary>
    /// 基础每米误差，该误差由坦克类型决定。
    /// </summary>
    [Header("基础每米误差")]
    public float BaseTPM = 0.005f;
    /// <summary>
    /// 转向误差参数。
    /// </summary>
    [Header("坦克旋转误差参数")]
    public float RotateModulus = 0.2f;
    /// <summary>
    /// 转向误差参数最大值。
    /// </summary>
    [Header("坦克旋转误差最大值")]
    public float MaxTPMAfterRotate = 0.028f;
    /// <summary>
    /// 坦克速度误差参数。
    /// </summary>
    [Header("坦克速度误差参数")]
    public float MoveModulus = 0.5f;
    /// <summary>
    /// 坦克速度误差参数最大值。
    /// </summary>
    [Header("坦克移动误差最大值")]
    public float MaxTPMAfterMove = 0.014f;
    /// <summary>
    /// 炮塔转动误差参数。
    /// </summary>
    [Header("炮塔旋转误差参数")]
    public float TurretRotateModulus = 0.2f;
    /// <summary>
    /// 炮塔转动误差参数最大值
    /// </summary>
    [Header("炮塔旋转误差最大值")]
    public float MaxTPMAfterTurretRotate = 0.007f;
    /// <summary>
    /// 开火误差参数常量。
    /// </summary>
    [Header("开火后影响误差最大值")]
    public float MaxTPMAfterFire = 0.01f;
    /// <summary>
    /// 狙击模式下开火误差参数系数。
    /// </summary>
    [Header("狙击模式下开火误差参数")]
    public float FireModulusInSniperMode = 3.5f;
    [Header("火炮精度距离参数1")]
    public float FirePrecisionP1 = 0.6f;
    [Header("火炮精度距离参数2")]
    public float FirePrecisionP2 = 0.15f;
    #endregion

    public override void Boot()
    {
        // Starts from InitTPM, not from the inspector value of CurrentTPM.
        CurrentTPM = InitTPM;
        Booted = true;
    }

    /// <summary>
    /// 逻辑更新函数。
    /// </summary>
    public void OnUpdate()
    {
        if (TimeEx.IsPaused) return;

        var moveSpeed = Mathf.Abs(Console.Velocity);
        // Body turn rate is converted from radians to degrees before scaling; the turret rate is
        // used as supplied.
        var rotateSpeed = Mathf.Abs(Console.AngleVelocity * Mathf.Rad2Deg);
        var trunSpeed = Mathf.Abs(Console.TurretAngleVelocity);
        var currentTPM = GetTPM(moveSpeed, rotateSpeed, trunSpeed);
        // Differences of 0.001 or less count as settled and end any shrink, so tiny speed jitter
        // does not bump the spread.
        if (Mathf.Abs(currentTPM - CurrentTPM) > 0.001f)
        {
            // A higher target replaces the spread at once and cancels any shrink, so motion widens
            // the circle without delay.
            if (currentTPM > CurrentTPM)
            {
                CurrentTPM = currentTPM;
                InTaregting = false;
            }
            else
            {
                // Start time and value are captured only on the first shrinking frame, so later
                // frames keep decaying from the same origin.
                if (!InTaregting)
                {
                    InTaregting = true;
                    _beginTargetingTime = Time.time;
                    _beginTargetingTpm = CurrentTPM;
                }

                if (CurrentTPM > MinTPM)
                {
                    // Decays as start / e^(elapsed / TargetingDuration): from 0.02 with a 1 s
                    // duration it is about 0.0074 after 1 s. It stops once within 0.001 of the
                    // target, which ends the shrink, or at MinTPM.
                    CurrentTPM = _beginTargetingTpm /
                                 Mathf.Exp((Time.time - _beginTargetingTime) / TargetingDuration);
                }
            }
        }
        else
        {
            InTaregting = false;
        }
        // Every path ends inside [MinTPM, MaxTPM], including a jump to a target above MaxTPM.
        CurrentTPM = Mathf.Clamp(CurrentTPM, MinTPM, MaxTPM);
    }

    private float GetTPM(float moveSpeed, float rotateSpeed, float turretRotateSpeed)
    {
        // Each term is BaseTPM × speed × modulus, capped by its own maximum, and only the largest
        // counts: at speed 10 the move term is 0.025, capped to 0.014.
        var moveTpm = Mathf.Min(BaseTPM * moveSpeed * MoveModulus, MaxTPMAfterMove);
        var rotateTpm = Mathf.Min(BaseTPM * rotateSpeed * RotateModulus, MaxTPMAfterRotate);
        var turretRotateTpm = Mathf.Min(BaseTPM * turretRotateSpeed * TurretRotateModulus, MaxTPMAfterTurretRotate);
        return Mathf.Max(Mathf.Max(moveTpm, rotateTpm), turretRotateTpm);
    }

    /// <summary>
    /// 射击后更新瞄准误差。
    /// </summary>
    /// <param name="distance"></param>
    /// <param name="InSniperMode"></param>
    public void UpdateTPMAfterFire(float distance, bool InSniperMode)
    {
        // A spread already at or above MaxTPMAfterFire is left unchanged and its shrink is not
        // interrupted.
        if (CurrentTPM < MaxTPMAfterFire)
        {
            if (InSniperMode)
            {
                CurrentTPM = CurrentTPM * FireModulusInSniperMode;
            }
            else
            {
                // Factor 0.6 × ln(distance) − 0.15, clamped to [1, FireModulusInSniperMode]: about
                // 2.61 at 100 m. At 5 m, and at 0 m where ln is −∞, it becomes 1.
                var modules = FirePrecisionP1 * Mathf.Log(distance) - FirePrecisionP2;
                modules = Mathf.Clamp(modules, 1f, FireModulusInSniperMode);
                CurrentTPM = CurrentTPM * modules;
            }

            // E.g. 0.008 × 2.61 ≈ 0.021 is capped to 0.01; clearing InTaregting makes the next
            // settle start a fresh decay from here.
            CurrentTPM = Mathf.Min(CurrentTPM, MaxTPMAfterFire);
            InTaregting = false;
        }
    }
}
