/*
 * Turns touch swipes into yaw and pitch for a tank camera rig, and handles follow, auto-aim,
 * sniper zoom and obstacle avoidance. Each late update follows the target transform, eases tilt
 * back after a release, may steer toward an auto-aim target, and applies _lookAngle and _tiltAngle
 * in HandleRotate. ProtectCamera then pulls the camera in front of obstacles and smooths the field
 * of view. FingerMove and HandleInput, AutoAiming and TiltReturn all write those two shared
 * angles. Boot must run first, because it finds the camera, camera parent and pivot that the other
 * methods read.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PelraRix;

public sealed class TankViewSystem : TankSystem
{
    /// <summary>
    /// Set by Outline when the nearest relevant centre-ray hit is another tank; HandleInput then
    /// switches to the outline turn speeds.
    /// </summary>
    [InspectorReadOnly] public bool IsOutlineTank;
    /// <summary>
    /// Root object currently highlighted; each hit's root is compared with it, so OutlineObj is
    /// broadcast only when the highlight changes, and with null and white when it is cleared.
    /// </summary>
    private GameObject _outlineObj;
    /// <summary>
    /// Used instead of TurnSpeed outside sniper mode while a tank is outlined (default 50 against
    /// 185), so swipes slow down over targets.
    /// </summary>
    [Header("描边滑动速度")]
    public float TurnSpeedWhenOutline = 50;
    /// <summary>
    /// Outline only works on frames whose frameCount is a multiple of this; zero makes the integer
    /// modulo throw.
    /// </summary>
    [FormerlySerializedAs("UpdateFrameInterval")]
    public int OutlineUpdateInterval = 3;
    /// <summary>
    /// Holds up to 30 hits; RaycastNonAlloc drops any beyond that.
    /// </summary>
    private readonly RaycastHit[] _outlineHitResults = new RaycastHit[30];

    [Header("自动跟随速度")]
    public float AutoAimingSpeed = 60;
    [Header("自动跟随吸附距离")]
    public float AutoAimingSnapDistance = 100;
    [Header("自动跟随开关")]
    public bool IsAutoAiming = true;

    /// <summary>
    /// Aim point stored in the target's local space, so it moves with the target; Snap resets it to
    /// the target's origin.
    /// </summary>
    private Vector3 _followPosInLocal;
    private TargetTank _autoAimingTarget;
    /// <summary>
    /// Cleared whenever AutoAimingTarget changes to a different tank.
    /// </summary>
    [InspectorReadOnly]
    public bool AutoAimingSnaped;
    /// <summary>
    /// True on frames when AutoAiming steered the camera; TiltReturn stays idle while it is set.
    /// </summary>
    private bool _inAutoAiming;
    private const int InvalidFingerIdx = -999999;// 也可以是负数
    private const float MaxRayDistance = 700f;
    /// <summary>
    /// Same modulo gating as OutlineUpdateInterval, applied to SearchTarget.
    /// </summary>
    public int SearchUpdateInterval = 3;
    /// <summary>
    /// Only three sphere-cast hits are kept for ProtectCamera.
    /// </summary>
    private readonly RaycastHit[] _hits = new RaycastHit[3];

    #region 接口 自动描边
    private void Outline()
    {
        // With an interval of 3, frames 3, 6, 9 do the work, and the other frames keep the
        // previous IsOutlineTank and highlight.
        if (Time.frameCount % OutlineUpdateInterval != 0)
        {
            return; //减少摄影机Raycast的频率
        }

        bool needOutline = false;
        // The raycast is skipped unless some other live, visible member exists; otherwise control
        // falls through to clearing the highlight.
        foreach (var member in MonoSingleton<BattlefieldUnitsMgr>.Inst.AllAliveMembers)
        {
            if (member == null)
                continue;

            if (!member.Proxy.IsMyself && member.Proxy.IsAlive && member.TargetTank.IsVisible)
            {
                needOutline = true;
                break;
            }
        }

        if (needOutline)
        {
            var ray = Cam.ViewportPointToRay(_centerOfViewPoint);
            var hitCount = Physics.RaycastNonAlloc(ray, _outlineHitResults, MaxRayDistance, LayerMgr.LayerMask_CheckOtherTankVisible);
            if (hitCount > 0)
            {
                // Only the filled entries are copied, so stale hits from earlier frames are not
                // sorted or examined.
                var validResult = new RaycastHit[hitCount];

                // 处理命中结果
                for (int i = 0; i < validResult.Length; i++)
                {
                    validResult[i] = _outlineHitResults[i];
                }

                // render 里面的是根据z轴距离排序的，但是设计大佬们希望能根据距离排序
                // 参考：Vector3.Distance
                Sort.QuikSort(validResult, Comparison);
                // The first tank-body or outline hit decides the highlight. A destroyable prop
                // whose name starts with an ignore prefix is passed over, and any other hit stops
                // the scan and clears the highlight.
                foreach (var hitInfo in validResult)
                {
                    if (hitInfo.collider.gameObject.layer == LayerMgr.Layer_OtherTankBody || hitInfo.collider.gameObject.layer == LayerMgr.Layer_Outline)
                    {
                        // The same root as last time keeps IsOutlineTank true without another
                        // broadcast; the EntityBooter lookup and broadcast happen only on a
                        // change.
                        if(_outlineObj != hitInfo.transform.root.gameObject)
                        {
                            var entityBooter = hitInfo.transform.root.gameObject.GetComponent<EntityBooter>();
                            // A tank-layer root without an EntityBooter clears any highlight and
                            // ends this update.
                            if (entityBooter == null)
                            {
                                IsOutlineTank = false;
                                if (_outlineObj != null)
                                {
                                    _outlineObj = null;
                                    Messenger<GameObject, Color>.Broadcast("OutlineObj", _outlineObj, Color.white);
                                }
                                return;
                            }

                            _outlineObj = hitInfo.transform.root.gameObject;
                            var outlineColor = Color.green;
                            // Teammates get green and every other camp gets red.
                            if (!GameRoomMgr.IsPlayerTeamate(entityBooter.Entity.Proxy.Camp))
                            {
                                outlineColor = Color.red;
                            }
                            Messenger<GameObject, Color>.Broadcast("OutlineObj", _outlineObj, outlineColor);
                        }
                        IsOutlineTank = true;
                        return;
                    }
                    else
                    {
                        // Only props tagged CanBeDestroyed or CanBeDown can be skipped by prefix;
                        // any other hit, or a tagged prop without a match, blocks the view.
                        if (hitInfo.collider.CompareTag("CanBeDestroyed") || hitInfo.collider.CompareTag("CanBeDown"))
                        {
                            bool isNeeedIgnored = false;
                            var name = hitInfo.transform.name;
                            foreach (var ignoreStr in _outlineneedIgnoreItems)
                            {
                                if (name.StartsWith(ignoreStr))
                                {
                                    isNeeedIgnored = true;
                                    break;
                                }
                            }

                            if (isNeeedIgnored)
                            {
                                continue;
                            }
                        }
                        break;
                    }
                }

            }
        }

        // Reached when no enemy is visible, nothing was hit, or a blocker came before any tank.
        if (_outlineObj != null)
        {
            _outlineObj = null;
            Messenger<GameObject, Color>.Broadcast("OutlineObj", _outlineObj, Color.white);
        }

        IsOutlineTank = false;
    }

    /// <summary>
    /// Returns true when left is farther; for example distances 12 and 5 give true.
    /// </summary>
    public static bool Comparison(RaycastHit left, RaycastHit right)
    {
        return (left.distance > right.distance);
    }

    public TargetTank AutoAimingTarget
    {
        get { return _autoAimingTarget; }
        // Assigning the same tank keeps the snap state, while a new tank or null restarts it
        // unsnapped.
        set
        {
            if (value != _autoAimingTarget)
            {
                AutoAimingSnaped = false;
            }
            _autoAimingTarget = value;
        }
    }

    private Vector3 AutoAimingFollowPos
    {
        // Converts the stored local aim point to world space each frame, or gives zero when there
        // is no target.
        get
        {
            return AutoAimingTarget != null ? AutoAimingTarget.transform.TransformPoint(_followPosInLocal) : Vector3.zero;
        }
    }
    private void AutoAiming()
    {
        // Steering happens only while the player is not dragging, because CameraMoving stays true
        // from the first real swipe until FingerUp.
        if (IsAutoAiming && AutoAimingTarget != null && !CameraMoving)
        {
            var worldPos = AutoAimingFollowPos;
            // Both angles move at most AutoAimingSpeed times deltaTime per frame; for example 60
            // at 1/60 s gives 1 degree.
            SetLookAngle(worldPos, AutoAimingSpeed, Time.deltaTime);
            SetTiltAngle(worldPos, AutoAimingSpeed, Time.deltaTime);
            _inAutoAiming = true;
        }
        else
        {
            _inAutoAiming = false;
        }
    }
    private void Snap()
    {
        _followPosInLocal = Vector3.zero;
        AutoAimingSnaped = true;
    }

    /// <summary>
    /// Turns the yaw toward a world point, allowing for the pivot being offset sideways from the
    /// base by _pivot.localPosition.x.
    /// </summary>
    private void SetLookAngle(Vector3 position, float speed, float deltaTime)
    {
        // The pivot's own local yaw, as given by Mathfx.NormalizeAngleHalf, enters the triangle
        // below.
        var baseTargetY = Mathfx.NormalizeAngleHalf(_pivot.localEulerAngles.y);

        var targetLocalPos = BaseTrans.InverseTransformPoint(position);
        // Bearing of the point in base space: 0 straight ahead, positive to the right; x = 10 and
        // z = 10 gives 45.
        float angleBetweenPointAndForward = Mathf.Atan2(targetLocalPos.x, targetLocalPos.z) * Mathf.Rad2Deg;

        float angleOfPivotAndPointHorizontal = 90 + baseTargetY;
        float radOfPivotAndPointHorizontal = Mathf.Sin(angleOfPivotAndPointHorizontal * Mathf.Deg2Rad);
        float distanceOfTwoPoint = Mathf.Sqrt(targetLocalPos.x * targetLocalPos.x + targetLocalPos.z * targetLocalPos.z);

        // Law of sines in the base, pivot and point triangle: asin(sin(90 + yaw) times pivotX over
        // distance) is the angle at the base opposite the pivot offset.
        float angleOfPointAndPivotInCenter = Mathf.Asin(radOfPivotAndPointHorizontal * _pivot.localPosition.x / distanceOfTwoPoint) * Mathf.Rad2Deg;
        // The pivot angle is what remains of 180; its offset from 90 is taken off the bearing.
        // With pivotX 0 and yaw 0 this gives 0, 90 and 90, so the correction is 0.
        float anglePivot = 180 - angleOfPointAndPivotInCenter - angleOfPivotAndPointHorizontal;
        float diffAngle = 90 - anglePivot;
        angleBetweenPointAndForward -= diffAngle;

        // The bearing is relative to the current base rotation, so adding it to _lookAngle gives
        // the absolute destination.
        var destAngle = _lookAngle + angleBetweenPointAndForward;
        var speedInFrame = speed * deltaTime;
        // A remaining bearing smaller than one frame's step is closed at once, so the yaw does not
        // oscillate; larger bearings move by exactly one step toward the point.
        if (Mathf.Abs(angleBetweenPointAndForward) < speedInFrame)
        {
            _lookAngle = destAngle;
            return;
        }
        _lookAngle += Mathf.Sign(angleBetweenPointAndForward) * speedInFrame;
    }

    private void SetTiltAngle(Vector3 position, float speed, float deltaTime)
    {
        // Elevation of the point in pivot space from atan2(y, z); a point 1 up and 1 ahead gives
        // 45, and tilt drops by that because a positive pitch looks down.
        var targetLocalPosition = _pivot.InverseTransformPoint(position);
        float tiltDiff = Mathf.Atan2(targetLocalPosition.y, targetLocalPosition.z) * Mathf.Rad2Deg;
        float destAngle = _tiltAngle - tiltDiff;
        float speedInFrame = speed * deltaTime;

        if (Mathf.Abs(tiltDiff) < speedInFrame)
        {
            _tiltAngle = destAngle;
        }
        else
        {
            _tiltAngle -= Mathf.Sign(tiltDiff) * speedInFrame;
        }
        // Limits come from TitlMin and TitlMax, which change with sniper mode.
        _tiltAngle = Mathf.Clamp(_tiltAngle, TitlMin, TitlMax);
    }

    /// <summary>
    /// Requires an alive, exposed tank, then the screen-box test, plus line of sight when
    /// needVisible is set. Distance is the camera depth from IsTankInViewRange and stays 0 if the
    /// first checks fail.
    /// </summary>
    private bool IsMeetCondition(TargetTank tank, bool needVisible, out float distance)
    {
        distance = 0;

        if (!tank.IsAlive) return false;
        if (!tank.IsExposed) return false;

        //视觉检测
        if (needVisible)
        {
            if (IsTankVisible(_camTrans, tank) && IsTankInViewRange(tank, out distance))
            {
                return true;
            }
        }
        else
        {
            if (IsTankInViewRange(tank, out distance))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Keeps the nearest candidate: it accepts only a depth below minDistance, lowers minDistance,
    /// and stores where the centre ray meets that depth in the tank's local space. For example,
    /// with a limit of 80, a tank at 50 is taken and a later one at 60 is refused.
    /// </summary>
    private bool CanBeTarget(TargetTank tank, ref float minDistance, ref Vector3 followPostionInLocal)
    {
        if (IsMeetCondition(tank, true, out var tmpDistance) && tmpDistance < minDistance)
        {
            minDistance = tmpDistance;
            // The centre ray runs along the camera's forward axis, so GetPoint at the depth lands
            // on the tank's depth plane.
            var ray = Cam.ViewportPointToRay(_centerOfViewPoint);
            followPostionInLocal = tank.transform.InverseTransformPoint(ray.GetPoint(tmpDistance));
            return true;
        }
        return false;
    }
    private void SearchTarget()
    {
        if (Time.frameCount % SearchUpdateInterval != 0)
            return;

        if (IsAutoAiming)
        {
            var minDistance = float.MaxValue;
            //如果已经有目标了
            if (AutoAimingTarget != null)
            {
                //再次检测目标，如果满足条件，则跟随xyz更新，否则Null;
                if (IsMeetCondition(AutoAimingTarget, false, out minDistance))
                {
                    var ray = Cam.ViewportPointToRay(_centerOfViewPoint);
                    var worldTargetPos = ray.GetPoint(minDistance);

                    // While the player drags, the follow point is re-anchored to where the view
                    // now points, so auto-aim keeps that spot after release.
                    if (CameraMoving)
                    {
                        _followPosInLocal = AutoAimingTarget.transform.InverseTransformPoint(worldTargetPos);
                    }

                    // A target whose anchored point is still inside its bounds is kept; otherwise
                    // the loop looks for a nearer tank and skips the current one.
                    if (AutoAimingTarget.InBounds(worldTargetPos))
                        return;
                    // 如果没命中，则重新搜索
                    // 不 return
                }
                else
                {
                    AutoAimingTarget = null;
                }
            }


            // 搜寻目标
            foreach (var tank in LockTargets)
            {
                if (tank == null) continue;
                if (AutoAimingTarget == tank) continue;
                if (CanBeTarget(tank, ref minDistance, ref _followPosInLocal))
                {
                    AutoAimingTarget = tank;
                }
            }
        }
    }

    #endregion
    /// <summary>
    /// Holds the tracked touch's fingerId, or InvalidFingerIdx while no finger is tracked.
    /// </summary>
    private int _fingerId = InvalidFingerIdx;//用于识别同一根手指(非FingerId)
    [InspectorReadOnly] public float LerpScale = 0.1f;
    [Header("屏幕滑动平滑参数(稳定值)")]
    public float MaxLerpScale = 0.5f;  //屏幕运动的LerpScale插值参数
    /// <summary>
    /// HandleInput compares the squared, speed-scaled swipe against this; GetSuperSniperModeFOV
    /// sets it from UnlockThresholdCurve.
    /// </summary>
    private float _unlockThreshold = 1f;
    [Header("脱离超级狙击的滑动速度曲线")]
    public AnimationCurve UnlockThresholdCurve = AnimationCurve.Linear(0, 0, 1.0f, 1.0f);
    /// <summary>
    /// Cleared by FingerDown and set by FingerUp; it marks whether a drag is in progress.
    /// </summary>
    private bool _fingerUp = true;

    public void SetUnlockThresholdCurve(string json)
    {
        UnlockThresholdCurve = AnimationCurveUtility.FromJson(json);
    }

    public void OnUpdate()
    {
        InputTouch();
    }
    private void InputTouch()
    {
        var touchCount = Input.touchCount;
        // With no touches at all, any drag ends and the tracked finger is released.
        if (touchCount == 0)
        {
            FingerUp();
            return;
        }
        var touches = Input.touches;
        foreach (var touch in touches)
        {
            //检查新的手指，应用该手指（假设一个瞬间抬起一个新手指，在设备中未知）
            if (_fingerId == InvalidFingerIdx)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    //检查UI，排除掉UI对应的手指
                    if (EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                        continue;

                    var screenPosition = touch.position;
                    // 在其他手指已经在操作时，shit一般的逻辑，且order不能调整
                    if (MonoSingleton<ScreenHelper>.Inst.IsInJoystickRect(screenPosition))
                        return;

                    _fingerId = touch.fingerId;
                    FingerDown(screenPosition);
                }
            }
            else
            {
                //检查识别标记(已经开始应用该手指)
                if (touch.fingerId == _fingerId)
                {
                    //且正常移动
                    if (_fingerUp==false)
                    {
                        //处理手指移动后的TurnSpeedUpdate
                        if (touch.phase == TouchPhase.Moved ||  touch.phase == TouchPhase.Stationary)
                        {
                            FingerMove(touch.position);
                        }
                        //处理手指抬起（不写判定纯粹是因为容错率）
                        else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        {
                            FingerMove(touch.position);
                            FingerUp();
                        }
                    }
                    return;//app的节点
                }
            }
        }

    }
    /// <summary>
    /// Mouse version of InputTouch: the left button acts as one finger, with no finger id to track.
    /// </summary>
    private void MouseTouch()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (EventSystem.current.IsPointerOverGameObject())
                return;
            var screenPosition = (Vector2)Input.mousePosition;
            if (MonoSingleton<ScreenHelper>.Inst.IsInJoystickRect(screenPosition))
                return;
            FingerDown(screenPosition);
        }
        if (_fingerUp == false)
        {
            if (Input.GetMouseButton(0))
            {
                FingerMove(Input.mousePosition);
            }
            else
            {
                FingerMove(Input.mousePosition);
                FingerUp();
            }
        }
    }
    /// <summary>
    /// Stores the start point so the first move delta is measured from touch-down, and resets
    /// smoothing.
    /// </summary>
    private void FingerDown(Vector2 screenPosition)
    {
        _lastScreenPosition = screenPosition;
        _fingerUp = false;
        ResetLerpScale();
    }

    /// <summary>
    /// With LerpScale at 0, the Lerp in FingerMove leaves FinalInput unchanged, and it is zero
    /// after FingerUp, so turning waits until MoveDistance passes LerpScaleGrowDistance.
    /// </summary>
    public void ResetLerpScale() {
        LerpScale = 0;
        MoveDistance = 0;
    }

    private void FingerMove(Vector2 screenPosition)
    {
        var screenDelta = (screenPosition - _lastScreenPosition);
        _lastScreenPosition = screenPosition;
        if (LockY)
        {
            screenDelta.y = 0;
        }
        if (LockX)
        {
            screenDelta.x = 0;
        }
        // Pixels divided by DPI give inches; 32.6 px at 326 DPI is 0.1.
        var input = screenDelta / DPI;
        float tempMag = input.magnitude;
        // A move below StationaryThreshold zeroes FinalInput, so a resting finger stops the turn
        // at once.
        if (input.magnitude > StationaryThreshold)
        {
            MoveDistance += tempMag;
            if (MoveDistance > LerpScaleGrowDistance)
            {
                LerpScale = MaxLerpScale; //部分机型存在随机跳变：CM Edge US
            }
            // With a LerpScale of 0.5, FinalInput moves halfway toward each new delta.
            FinalInput = Vector2.Lerp(FinalInput, input, LerpScale);
        }
        else
        {
            FinalInput = Vector2.zero;
        }
        HandleInput(FinalInput);
    }

    private void HandleInput(Vector2 input)
    {
        // CameraMoving is only set here and only cleared in FingerUp, so it stays true for the
        // rest of the drag.
        if (!Mathf.Approximately(input.x, 0.0f) || !Mathf.Approximately(input.y, 0.0f))
        {
            if (FinalInput.magnitude > StationaryThreshold)
            {
                CameraMoving = true;
                if (InSniperMode)
                {
                    CameraMovingInSniperMode = true;
                }
            }
        }
        // 根据fov进行滑动幅度修正
        if (InSuperSniperMode)
        {
            _turnSpeedInSuperSniperMode = TurnSpeedInSuperSniperModeCurve.Evaluate(Cam.fieldOfView);
        }

        // 如果此时进入超级狙击的锁定目标，先解锁下来
        if (InSuperSniperMode)
        {
            // A hard enough swipe leaves super-sniper lock; for example a speed of 50 and input
            // (0.03, 0) give 2.25, which exceeds a threshold of 1.
            if (Vector2.Scale(input,
                new Vector2(_turnSpeedInSuperSniperMode, _turnSpeedInSuperSniperMode * AspectRatio)).sqrMagnitude > _unlockThreshold)
            {
                    InSuperSniperMode = false;
            }
        }
        // Sniper mode uses the super-sniper speed when locked or outlining and
        // TurnSpeedInSniperMode otherwise; normal mode uses TurnSpeedWhenOutline or TurnSpeed.
        // Vertical input is scaled by AspectRatio.
        var inputX = input.x *
            (InSniperMode ? (InSuperSniperMode || IsOutlineTank ? _turnSpeedInSuperSniperMode : TurnSpeedInSniperMode) : (IsOutlineTank ? TurnSpeedWhenOutline : TurnSpeed));
        var inputY = input.y * AspectRatio *
            (InSniperMode ? (InSuperSniperMode || IsOutlineTank ? _turnSpeedInSuperSniperMode : TurnSpeedInSniperMode) : (IsOutlineTank ? TurnSpeedWhenOutline : TurnSpeed));

        // Yaw steps larger than FastSwipAngle are multiplied; with 15 and 2, a 20 degree step
        // becomes 40, which then goes through AddLookAngleThreshold.Clamp.
        var beforeFastChangeAngle = Mathf.Abs(inputX) > FastSwipAngle
            ? inputX * FastSwipModulus
            : inputX;

        beforeFastChangeAngle = AddLookAngleThreshold.Clamp(beforeFastChangeAngle);

        _lookAngle += beforeFastChangeAngle;
        // Swiping up gives positive y, which lowers the tilt and raises the view.
        _tiltAngle -= inputY;
        _tiltAngle = Mathf.Clamp(_tiltAngle, TitlMin, TitlMax);
    }
    /// <summary>
    /// Only the first call of a drag ends it; _fingerId is cleared on every call.
    /// </summary>
    private void FingerUp()
    {
        if (_fingerUp == false)
        {
            CameraMoving = false;
            _fingerUp = true;
            _lastFingerUpTime = Time.time;
            FinalInput = Vector2.zero;//没有该注释则FingerUp时已经对应虚影静止不动

            //当前手指抬起时，判断是否应该进行吸附
            if (AutoAimingTarget != null
                && !AutoAimingSnaped
                && Vector3.Distance(AutoAimingTarget.Position, _camTrans.position) > AutoAimingSnapDistance)
            {
                Snap();
            }
        }
        _fingerId = InvalidFingerIdx;
    }
    /// <summary>
    /// Eases tilt back into the normal band after TiltReturnDelay seconds without a finger, outside
    /// sniper mode and while not auto-aiming. SwitchMode sets _lastFingerUpTime to MaxValue, so the
    /// return waits for the next release.
    /// </summary>
    private void TiltReturn()
    {
        if (InSniperMode == false
            && _fingerUp
            && Time.time - _lastFingerUpTime > TiltReturnDelay
            && !_inAutoAiming)
        {
            //实现近距离攻击，炮管无需抬起;远时候恢复正常
            if (Console.AimingDistance > MinAimingDistance)
            {
                TiltNormalMax = TiltNormal.Max;
            }


            // Both bounds share _currentVelocity for SmoothDamp.
            if (_tiltAngle > TiltNormalMax)
            {
                _tiltAngle = Mathf.SmoothDamp(_tiltAngle, TiltNormalMax, ref _currentVelocity, TiltReturnSmoothing);
            }
            if (_tiltAngle < TiltNormal.Min)
            {
                _tiltAngle = Mathf.SmoothDamp(_tiltAngle, TiltNormal.Min, ref _currentVelocity, TiltReturnSmoothing);
            }
        }
    }

    private void FollowTarget(float deltaTime)
    {
        if (_target == null)
            return;

        // FollowSpeed 9999 times about 0.016 s is far above 1, and Vector3.Lerp clamps t, so the
        // base lands on the target each frame.
        BaseTrans.position = Vector3.Lerp(BaseTrans.position, _target.position, deltaTime * FollowSpeed);
    }

    private void HandleRotate()
    {
        // The pivot gets pitch only and the base gets yaw only; each keeps its other existing
        // angle.
        _pivot.localRotation = Quaternion.Euler(_tiltAngle, _pivot.localEulerAngles.y, 0);
        BaseTrans.localRotation = Quaternion.Euler(BaseTrans.localEulerAngles.x, _lookAngle, 0);
    }

    /// <summary>
    /// Degrees turned per inch of swipe: one inch at 185 adds 185 degrees of yaw.
    /// </summary>
    [Header("滑动速度")]
    [Space(20)]
    public float TurnSpeed = 185;
    [Header("狙击模式滑动速度")]
    public float TurnSpeedInSniperMode = 80;
    /// <summary>
    /// Recomputed from the FOV curve in HandleInput while super sniper is active; 50 is only the
    /// starting value.
    /// </summary>
    private float _turnSpeedInSuperSniperMode = 50;
    [Header("超狙击模式基础滑动速度曲线")]
    public AnimationCurve TurnSpeedInSuperSniperModeCurve = AnimationCurve.Linear(0, 0, 1.0f, 1.0f);
    /// <summary>
    /// Normal pitch band that TiltReturn eases back to; TitlMin and TitlMax widen it by
    /// TiltLimitOffset.
    /// </summary>
    [Header("俯仰范围")]
    public Threshold TiltNormal = new Threshold {Max = 20, Min = -15};
    [Header("超级狙击俯仰范围")]
    public Threshold SniperModeTiltThreshold = new Threshold() {Max = 16.5f, Min = -26.5f};
    /// <summary>
    /// Inches of total movement before LerpScale jumps to MaxLerpScale.
    /// </summary>
    public float LerpScaleGrowDistance = 10;
    public Threshold AddLookAngleThreshold = new Threshold { Max = 180, Min = -180 };
    public float FastSwipAngle = 15;
    public float FastSwipModulus = 2;
    public float MinAimingDistance = 10;


    /// <summary>
    /// Sphere-cast hits closer than this to the cast origin are ignored.
    /// </summary>
    public float ProtectedMinDistance = 1;


    [Header("Pivot X初始角度")]
    public float PivotInitEulerX = 13;
    [Header("Pivot初始位置")]
    public Vector3 PivotInitPosition = new Vector3(0f, 2.807f, 0f);

    [Header("标识屏幕不动值")]
    public float StationaryThreshold = 0.01f;
    [Header("狙击模式FOV变化曲线")]
    public AnimationCurve SniperModeFOVCurve = AnimationCurve.Linear(0, 0, 1.0f, 1.0f);
    private readonly Vector2 _centerOfViewPoint = new Vector2(0.5f, 0.5f);
    /// <summary>
    /// Overwritten by each IsTankInViewRange call with the pixel size of the centre box for that
    /// depth.
    /// </summary>
    [InspectorReadOnly]
    public Vector2 AutoAimingScreenRange = new Vector2(0.1f, 0.1f);
    [Header("相机Z初始角度")]
    public float CameraInitZ = -28f;// -26 => -28用以 改变视角 
    /// <summary>
    /// Candidate tanks for auto-aim and super-sniper lock; null entries never qualify.
    /// </summary>
    public List<TargetTank> LockTargets = new List<TargetTank>();

    #region -  - Tilt - -
    /// <summary>
    /// With TiltNormal.Min at -15, an offset of 10 gives TitlMin -25.
    /// </summary>
    [Header("极限俯仰范围增加值")]
    public float TiltLimitOffset = 10; //框架允许比Norma更大的暴走范围
    [Header("手指抬起多久之后做弹回")]
    public float TiltReturnDelay = 1.0f;
    [Header("手指抬起俯仰回退插值时间")]
    public float TiltReturnSmoothing = 0.08f;
    /// <summary>
    /// Upper clamp for TiltNormalMax when OnLateUpdate raises it.
    /// </summary>
    public float TiltNormalMaxMax = 70;
    #endregion

    #region -  - Move - -
    /// <summary>
    /// Screen height over width, set in Boot; 1080 over 1920 gives 0.5625.
    /// </summary>
    public float AspectRatio;
    private bool _followPlayer;
    /// <summary>
    /// Name prefixes of props that Outline looks through, loaded in Boot for the current terrain.
    /// </summary>
    private List<string> _outlineneedIgnoreItems;

    #endregion

    #region -  - Property - -
    private float _currentVelocity;
    private float _fovVelocity;
    private float _lastFingerUpTime;
    private float _lastSuperSniperModeFOV;
    private Vector2 _lastScreenPosition;
    private float _lookAngle;
    private float _tiltAngle;
    /// <summary>
    /// Camera-parent pitch reached as the camera is pulled all the way in to the pivot.
    /// </summary>
    [HideInInspector]
    public float CameraProtectTilt;
    public LayerMask ClipLayer;
    public float ClosestDistance;
    [Header("FOV变大时间")]
    public float TweenFOVTime = 1.5f;
    /// <summary>
    /// Ease curve for the FOV tween when leaving sniper mode.
    /// </summary>
    public AnimationCurve AnimationCurve = new AnimationCurve();
    [Header("回退距离插值时间")]
    public float ReturnTime = 0.4f;
    [InspectorReadOnly]
    public Vector2 FinalInput;
    public float MoveDistance;
    [InspectorReadOnly]
    public Vector3 AimingPointLocalPositionInPivot;
    /// <summary>
    /// Kept between TiltNormal.Max and TiltNormalMaxMax; raised so a low aiming point stays in
    /// view.
    /// </summary>
    [InspectorReadOnly]
    public float TiltNormalMax;
    [InspectorReadOnly]
    public float AngleOfAimingPointInPivot;

    /// <summary>
    /// Set by CheckIsTargeted and read while InSuperSniperMode is true.
    /// </summary>
    [InspectorReadOnly]
    public TargetTank SuperSniperTarget;
    private float _tiltAngleBeforSniperMode;
    private float _cameraDisBeforSniperMode;
    [Header("向前距离时间")]
    public float ClipMoveTime = 0.1f;
    [Header("FOV变小插值时间")]
    public float FOVSmoothing = 0.5f;

    ///<summary>
    /// 正常模式下最小的Fov
    /// </summary>
    [Header("最小FOV")]
    public float MinFOV = 8f;

    [Header("相机碰撞球半径")]
    public float SphereCastRadius = 0.5f;

    /// <summary>
    /// 正常模式下最大的Fov
    /// </summary>
    [Header("正常FOV")]
    public float NormalFOV = 30;

    [Tag]
    public string DontClipTag = "Player";
    [Header("相机前移FOV")]
    public float ProtectFOV = 10;


    /// <summary>
    /// Replaced in Boot by Screen.dpi when the platform reports a positive value.
    /// </summary>
    public float DPI = 326;
    [HideInInspector]
    public float FollowSpeed = 9999f;

    [HideInInspector]
    public Transform BaseTrans;
    [HideInInspector]
    public Camera Cam;
    [InspectorReadOnly]
    public bool CameraMovingInSniperMode;
    [InspectorReadOnly]
    public bool CameraMoving;
    [InspectorReadOnly]
    public bool InSniperMode;
    [InspectorReadOnly]
    public bool InSuperSniperMode;
    private Transform _camParentTrans;
    private Transform _camTrans;
    private Transform _pivot;
    [Header("锁定X方向滑动")]
    public bool LockX;
    [Header("锁定Y方向滑动")]
    public bool LockY;
    private Ray _ray;
    private Transform _target;
    /// <summary>
    /// While the tween runs, ProtectCamera leaves the FOV alone so the two do not fight.
    /// </summary>
    private bool _tweeningFOV;
    private DG.Tweening.Tweener _tweener;
    private float _cameraMoveVelocity;// 有点重复的各种无聊变量

    /// <summary>
    /// True only with a target whose root is tagged Player and that is active in the hierarchy.
    /// </summary>
    public bool FollowPlayer
    {
        get
        {
            if (_target == null)
                return false;
            return _followPlayer && _target.gameObject.activeInHierarchy;
        }
    }
    /// <summary>
    /// The target root's tag becomes DontClipTag so the camera sphere cast ignores its rigidbodies,
    /// and both angles reset to the tank's yaw and the initial pitch.
    /// </summary>
    public void SetTarget(Transform target)
    {
        _target = target;
        DontClipTag = _target != null ? _target.root.tag : "Player";
        _followPlayer = (DontClipTag == "Player");

        _lookAngle = Console.TankTrans.eulerAngles.y;
        _tiltAngle = PivotInitEulerX;
    }
    #endregion
    /// <summary>
    /// Expects the hierarchy base (this object), then pivot, then camera parent, then camera;
    /// CameraInitZ -28 makes the full camera distance 28.
    /// </summary>
    public override void Boot()
    {
        AspectRatio = (float)Screen.height / Screen.width;
        SetTarget(Console.TankPivotTrans);
        BaseTrans = transform;
        // The base starts with no rotation, so its yaw comes only from _lookAngle in HandleRotate.
        BaseTrans.rotation = Quaternion.identity;//rotate to local identity

        Cam = GetComponentInChildren<Camera>();
        _camTrans = Cam.transform;
        _camTrans.localPosition = Vector3.zero;
        _camTrans.localRotation = Quaternion.identity;
        //相机父节点
        _camParentTrans = _camTrans.parent;
        //俯仰爸爸
        _pivot = _camParentTrans.parent;
        _pivot.localPosition = PivotInitPosition;
        _pivot.localEulerAngles = new Vector3(PivotInitEulerX, 0, 0);
        //相机爸爸
        _camParentTrans.localPosition = new Vector3(0, 0, CameraInitZ);
        _camParentTrans.localRotation = Quaternion.identity;

        Cam.fieldOfView = NormalFOV;
        _cameraOriginalDist = Mathf.Abs(CameraInitZ);
        _camerCurrentDist = _cameraOriginalDist;
        _lookAngle = Console.TankTrans.eulerAngles.y;
        _tiltAngle = PivotInitEulerX;

        // Screen.dpi is 0 when unknown, and then 326 stays.
        if (Screen.dpi > 0)
        {
            DPI = Screen.dpi;
        }

        var baseCfg = CfgDataCollection.GetBattlefiledEtcCfgData(true);
        _outlineneedIgnoreItems = baseCfg.GetOutlineIgnoreObjPrefix(MonoSingleton<GameRoomMgr>.Inst.TerrainName);

        Booted = true;
    }

    /// <summary>
    /// Order matters: follow, tilt return, auto-aim, rotate, then ProtectCamera casting from this
    /// frame's pivot, and finally target logic.
    /// </summary>
    public void OnLateUpdate(float deltaTime)
    {
        //简易方法：暴力修正
        AimingPointLocalPositionInPivot = _pivot.InverseTransformPoint(Console.FireControlSystem.AimingPoint);
        // An aiming point ahead, below and within 1 unit sideways raises the band; an angle of -30
        // with tilt 13 lifts TiltNormalMax to 43, then the clamp keeps it at or below 70.
        if (AimingPointLocalPositionInPivot.z > 0
            && AimingPointLocalPositionInPivot.y < 0
            && Mathf.Abs(AimingPointLocalPositionInPivot.x) < 1)
        {
            AngleOfAimingPointInPivot = Mathf.Atan2(AimingPointLocalPositionInPivot.y, AimingPointLocalPositionInPivot.z) * Mathf.Rad2Deg;
            if (Mathf.Abs(AngleOfAimingPointInPivot) + _tiltAngle > TiltNormalMax)
            {
                TiltNormalMax = Mathf.Abs(AngleOfAimingPointInPivot) + _tiltAngle;
            }
        }
        TiltNormalMax = Mathf.Clamp(TiltNormalMax, TiltNormal.Max, TiltNormalMaxMax);

        FollowTarget(deltaTime);

        TiltReturn();

        // 自动跟随
        if (FollowPlayer && Console.CanControlTank())
        {
            AutoAiming();
        }

        HandleRotate();
        ProtectCamera();

        if (FollowPlayer && Console.CanControlTank())
        {
            //超级狙击的解锁逻辑 1. 超级狙击锁定情况下跳出狙击模式，锁定退出 2.
            if ((InSniperMode && !InSuperSniperMode) || InSuperSniperMode && !SuperSniperTarget.IsVisible)
            {
                CheckIsTargeted(false);
            }

            Outline();

            SearchTarget();
        }
    }

    /// <summary>
    /// Needs a point in front of the camera and within half the range of the screen centre; on a
    /// 1920-wide screen a range of 200 accepts x from 860 to 1060.
    /// </summary>
    private static bool InScreenRange(Vector3 screenPoint, Vector2 screenRange)
    {
        if (screenPoint.z > 0)
        {
            return Mathf.Abs(screenPoint.x - Screen.width * 0.5f) < screenRange.x * 0.5f && Mathf.Abs(screenPoint.y - Screen.height * 0.5f) < screenRange.y * 0.5f;
        }
        return false;
    }

    // 屏幕坐标系 在屏幕范围内（常规）
    // 在屏幕平面投影范围内（实验）
    private bool  IsTankInViewRange(TargetTank tank,out float distance)
    {
        // The z of WorldToScreenPoint is depth along the camera's forward axis, negative behind
        // the camera.
        var screenPoint = Cam.WorldToScreenPoint(tank.Position);
        distance = screenPoint.z;

        //近平面下的屏幕坐标不满足条件
        if (distance < 0)
        {
            return false;
        }
        AutoAimingScreenRange = CalculateViewRange(distance);

        if (InScreenRange(screenPoint, AutoAimingScreenRange))
        {
            return true;
        }
        //如果坦克中心点不满足条件，则按照角进行检测
        foreach (var worldPoint in tank.CornersInWorld)
        {
            screenPoint = Cam.WorldToScreenPoint(worldPoint);
            if (InScreenRange(screenPoint, AutoAimingScreenRange))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The centre counts when the first hit on the visibility mask belongs to the tank's root; a
    /// corner counts when its linecast hits nothing or hits the tank.
    /// </summary>
    private bool IsTankVisible(Transform camTrans, TargetTank tank)
    {
        if (tank == null
            || !tank.IsVisible)
            return false;

        var visible = Physics.Linecast(camTrans.position, tank.Position, out var hitInfo, LayerMgr.LayerMask_CheckOtherTankVisible);
        if (visible && hitInfo.collider.transform.root == tank.transform) return true;// 如果这一帧刚好射不到中心坐标的那个点

        foreach (var worldPoint in tank.CornersInWorld)
        {
            visible = Physics.Linecast(camTrans.position, worldPoint, out hitInfo, LayerMgr.LayerMask_CheckOtherTankVisible);
            if (visible == false || hitInfo.collider.transform.root == tank.transform)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Takes the first tank in LockTargets order that is visible and in range, not the nearest;
    /// with none found, the lock is dropped only when canUnlock is true.
    /// </summary>
    private void CheckIsTargeted(bool canUnlock)
    {
        bool IsTargeted = false;
        foreach (var tank in LockTargets)
        {
            if(IsTankVisible(_camTrans, tank) && IsTankInViewRange(tank,out var distance))
            {
                SuperSniperTarget = tank;
                IsTargeted = true;
                break;
            }
        }

        if (IsTargeted)
        {
            InSuperSniperMode = true;
        }
        else if (canUnlock)
        {
            InSuperSniperMode = false;
        }
    }
    /// <summary>
    /// Places the pivot at the barrel entry point: the angle is turret rotation plus barrel offset,
    /// and x = sin times len, z = cos times len in turret space. An angle of 0 and len 2 give (0,
    /// y, 2).
    /// </summary>
    private Vector3 GetSniperPosition()
    {
        float a = Console.TargetingSystem.GetTurretRotateAngle();
        a += Console.TargetingSystem.BarrelInAngleInTurret;//后面这里要从炮管数据中 获取 绘制角度

        //3.坐标转换到炮塔局部坐标下，得到准确的局部坐标
        float rad = a * Mathf.Deg2Rad;
        float len = Console.TargetingSystem.BarrelInDistanceInTurret;
        float x = Mathf.Sin(rad) * len;
        float z = Mathf.Cos(rad) * len;
        return Console.TankTurrelTrans.TransformPoint(new Vector3(x, Console.TankBarrelInTrans.localPosition.y,z));
    }

    private float _cameraOriginalDist;
    private float _camerCurrentDist;

    #region 核心方法
    [InspectorButton]
    public void SwitchMode()
    {
        bool blockAudio = MonoSingletonAC<KVRepositoryLite>.Inst.IsActive("BlockSniperAudio");
        if (!blockAudio)
        {
            string clipName = InSniperMode ? "SniperModeOff" : "SniperModeOn";
            AudioHelper.PlayUIClip(clipName);
        }

        InSniperMode = !InSniperMode;
        if (_tweener != null)
        {
            _tweener.Kill();
        }
        if (InSniperMode)
        {
            // The lock check runs before the pivot moves, so it uses the normal view.
            CheckIsTargeted(true);

            _tiltAngleBeforSniperMode = _tiltAngle;
            //切换至狙击前先记录俯仰角度
            _cameraDisBeforSniperMode = _camParentTrans.localPosition.magnitude;

            _pivot.position = GetSniperPosition();
            _camParentTrans.localRotation = Quaternion.identity;

            // The pivot takes the barrel's direction, and its roll is zeroed.
            _pivot.rotation = Console.VirtualBarrel.rotation;
            var eulerZ = _pivot.localEulerAngles;
            eulerZ.z = 0;
            _pivot.localEulerAngles = eulerZ;


            // Converts pitch to a signed angle: 350 becomes -10 and 20 stays 20.
            var xRepeat = Mathf.Repeat(_pivot.localEulerAngles.x, 360);
            if (xRepeat > 180)
            {
                _tiltAngle = xRepeat - 360;
            }
            else
            {
                _tiltAngle = xRepeat;
            }
            // A distance of 0 puts the camera on the pivot, and ProtectCamera keeps it there in
            // sniper mode.
            _camerCurrentDist = 0;
            Cam.cullingMask = LayerMgr.LayerMask_SniperMode;
            CameraMovingInSniperMode = false;
        }
        else
        {
            _pivot.localPosition = PivotInitPosition;

            //切换回正常模式时俯仰角度切换之前的角度
            _tiltAngle = _tiltAngleBeforSniperMode;
            // After panning in sniper mode, tilt comes from aiming the pivot at AimingPointForView
            // rather than from the saved angle.
            if (CameraMovingInSniperMode)
            {
                _pivot.LookAt(Console.AimingPointForView);
                _tiltAngle = Mathfx.NormalizeAngleHalf(_pivot.localEulerAngles.x);
            }
            _pivot.localRotation = Quaternion.Euler(_tiltAngle, 0, 0);

            _camerCurrentDist = _cameraDisBeforSniperMode;
            Cam.cullingMask = LayerMgr.LayerMask_NormalMode;
            // The FOV tweens to GetTargetFOV over TweenFOVTime, and the callbacks clear
            // _tweeningFOV when it finishes or is killed.
            var targetFov = GetTargetFOV();

            _tweener = TweenSettingsExtensions.OnKill(TweenSettingsExtensions.OnComplete(TweenSettingsExtensions.OnStart(
                        TweenSettingsExtensions.SetEase(ShortcutExtensions.DOFieldOfView(Cam, targetFov, TweenFOVTime), AnimationCurve)
                , () => { _tweeningFOV = true; })
                , () => { _tweeningFOV = false; })
            , () => { _tweeningFOV = false; });
        }
        _lastFingerUpTime = float.MaxValue;

    }

    /// <summary>
    /// The curve for the current mode maps depth to a fraction of screen width; with 0.1 on 1920 by
    /// 1080 the box is 192 by 108.
    /// </summary>
    private Vector2 CalculateViewRange(float diastance)
    {
        if (diastance < 0)
        {
            return Vector2.zero;
        }
        var scope = Vector2.zero;
        var curve = InSniperMode ? (InSuperSniperMode ? SuperSniperViewRangeCurve : SniperViewRangeCurve) : NormalViewRangeCurve;
        scope.x = curve.Evaluate(diastance) * Screen.width;
        scope.y = scope.x * AspectRatio;
        return scope;
    }

    #endregion

    /// <summary>
    /// Casts a sphere backward from just in front of the pivot and uses the nearest hit beyond
    /// ProtectedMinDistance that is not a DontClipTag rigidbody.
    /// </summary>
    private void ProtectCamera()
    {
        if (InSniperMode == false)
        {
            //默认用最远距离
            var _cameraFinalDist = _cameraOriginalDist;

            // The origin moves forward by the radius and the length grows by it, so obstacles
            // right at the pivot are still found.
            _ray.origin = _pivot.position + _pivot.forward * SphereCastRadius;
            _ray.direction = -_pivot.forward;
            var hitCount = Physics.SphereCastNonAlloc(_ray, SphereCastRadius, _hits, _cameraOriginalDist + SphereCastRadius, ClipLayer);
            var shortestDistance = float.PositiveInfinity;
            for (var i = 0; i < hitCount && i < _hits.Length; i++)
            {
                if (_hits[i].distance < shortestDistance && _hits[i].distance > ProtectedMinDistance)
                {
                    if (_hits[i].collider.attachedRigidbody == null || !_hits[i].collider.attachedRigidbody.CompareTag(DontClipTag))
                    {
                        shortestDistance = _hits[i].distance;
                        // The hit's depth behind the pivot becomes the distance; a point 15 behind
                        // gives 15.
                        _cameraFinalDist = -_pivot.InverseTransformPoint(_hits[i].point).z;
                    }
                }

            }

            // The camera pulls in fast over ClipMoveTime and moves back out over ReturnTime only
            // while no swipe is active; both share _cameraMoveVelocity.
            if (_cameraFinalDist < _camerCurrentDist)
            {
                _camerCurrentDist = Mathf.SmoothDamp(_camerCurrentDist, _cameraFinalDist, ref _cameraMoveVelocity,
                    ClipMoveTime);
            }
            else if (FinalInput.magnitude < StationaryThreshold)
            {
                _camerCurrentDist = Mathf.SmoothDamp(_camerCurrentDist, _cameraFinalDist,
                    ref _cameraMoveVelocity, ReturnTime);
            }
            //距离钳制
            _camerCurrentDist = Mathf.Clamp(_camerCurrentDist, ClosestDistance, _cameraOriginalDist);
        }

        _camParentTrans.localPosition = -Vector3.forward * _camerCurrentDist;
        if (InSniperMode == false)
        {
            // Tilt grows as the camera closes in: full distance gives none, and half distance
            // gives half of CameraProtectTilt.
            _camParentTrans.localRotation = Quaternion.Slerp(Quaternion.identity, Quaternion.Euler(CameraProtectTilt, 0, 0), 1 - _camerCurrentDist / _cameraOriginalDist);
        }


        if (!_tweeningFOV)
        {
            var targetFov = GetTargetFOV();
            Cam.fieldOfView = Mathf.SmoothDamp(Cam.fieldOfView, targetFov, ref _fovVelocity, FOVSmoothing);
        }

    }

    /// <summary>
    /// Blends from NormalFOV at full distance to the protect value at the pivot; 30, 10 and half
    /// distance give 20. Sniper mode keeps the distance at 0, so it gets the protect value.
    /// </summary>
    private float GetTargetFOV()
    {
        var protectFovVal = InSniperMode && InSuperSniperMode ? GetSuperSniperModeFOV() : ProtectFOV;
        var targetFov = NormalFOV - (NormalFOV - protectFovVal) * (1 - _camerCurrentDist / _cameraOriginalDist);
        targetFov = Mathf.Clamp(targetFov, MinFOV, NormalFOV);
        return targetFov;
    }

    /// <summary>
    /// Refreshes the FOV and unlock threshold only while the target is visible and in range;
    /// otherwise it returns the last cached FOV.
    /// </summary>
    private float GetSuperSniperModeFOV()
    {
        var distance = 0f;
        if (SuperSniperTarget.IsVisible
            && IsTankInViewRange(SuperSniperTarget, out distance))
        {
            //判定目标的时候用碰撞区的z轴最小距离 这里取其中心点
            var worldPos=SuperSniperTarget.Position;
            if (_outlineObj != null)
            {
                worldPos = _outlineObj.transform.position;
            }

            // The straight-line distance to the highlighted object, or to the target, replaces the
            // depth before the curves are read.
            distance = Vector3.Distance(worldPos, _camTrans.position);

            _lastSuperSniperModeFOV = SniperModeFOVCurve.Evaluate(distance);

            _unlockThreshold = UnlockThresholdCurve.Evaluate(distance);
        }
        return _lastSuperSniperModeFOV;
    }

    [Header("普通模式跟随区域变化曲线(距离相关)")]
    public AnimationCurve NormalViewRangeCurve = AnimationCurve.Linear(0, 0, 1f, 1f);
    [Header("狙击模式跟随区域变化曲线(距离相关)")]
    public AnimationCurve SniperViewRangeCurve = AnimationCurve.Linear(0, 0, 1f, 1f);
    [Header("超级狙击模式跟随区域变化曲线(距离相关)")]
    public AnimationCurve SuperSniperViewRangeCurve = AnimationCurve.Linear(0, 0, 1f, 1f);
    /// <summary>
    /// In sniper mode, SniperModeTiltThreshold.Max plus the target's absolute pitch; in normal
    /// mode, TiltNormalMax plus TiltLimitOffset, for example 20 plus 10 gives 30.
    /// </summary>
    [ShowInInspector]
    private float TitlMax => InSniperMode
        ? SniperModeTiltThreshold.Max + Mathf.Abs(Mathfx.NormalizeAngleHalf(_target.localEulerAngles.x))
        : TiltNormalMax + TiltLimitOffset;

    /// <summary>
    /// In sniper mode, SniperModeTiltThreshold.Min (-26.5 by default); in normal mode,
    /// TiltNormal.Min less TiltLimitOffset.
    /// </summary>
    [ShowInInspector]
    private float TitlMin => InSniperMode
        ? SniperModeTiltThreshold.Min
        : TiltNormal.Min - TiltLimitOffset;

}
