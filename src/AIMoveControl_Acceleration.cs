/*
 * Drives an AI tank along a NavMesh path with a simulated engine. Each Update picks the next path
 * corner, gives a steer point to IAISteerControl, grows or decays a signed scalar speed from
 * torque and gas curves, and stores a velocity. FixedUpdate then applies that velocity through
 * Rigidbody.MovePosition. Init must run first to supply the rigidbody, curves and steer control; a
 * StartMove variant then builds the path and sets isMoving, and reaching the last corner or
 * calling StopMove clears it. LateUpdate records each frame's real displacement as LastVelocity.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class AIMoveControl_Acceleration : MonoBehaviour, IAIMoveControl
{
    public bool IsReversing { get; private set; }

    private Rigidbody rigid;
    private Transform myTrans;

    bool isInited = false;
    bool isMoving = false;
    IAISteerControl steerControl;
    List<WheelCollider> allWheelColliders;
    AITankControl aiTankControl;

    float cfgMaxSpeed;
    float cfgReverseSpeed;
    float cfgMaxRotateSpeed;
    /// <summary>
    /// Signed speed along the hull. It goes negative while reversing, because acceleration is
    /// subtracted in that case and forward times a negative speed points backward.
    /// </summary>
    float curSpeed = 0;

    /// <summary>
    /// Stays false until at least one wheel is grounded. Until then the airborne timeout is 5 s and
    /// movement logic keeps running; afterwards the timeout is 2 s and movement is skipped while
    /// airborne.
    /// </summary>
    bool touchedGround = false; // 是否被识别过接触地面
    float brakeTorque = 20000;
    Vector3 lastPosition = Vector3.zero;
    /// <summary>
    /// Starts at -3, so the first rescue before any ground contact waits 8 s of airborne updates;
    /// after a rescue the timer restarts from 0.
    /// </summary>
    float hangInTheAirSustain = -3;
    Vector3 curVelocity = Vector3.zero;
    AnimationCurve engineTorqueCurve;   // 正向引擎扭矩曲线
    AnimationCurve reverseEngineTorqueCurve;// 倒车引擎扭矩曲线
    AnimationCurve gasInputCurve;       // 输入值与时间血管
    float engineTorque;
    /// <summary>
    /// Created once in Awake and reused by every SetDestination call.
    /// </summary>
    NavMeshPath path;
    Vector3[] pathPoints;
    int nextPointIdx;
    /// <summary>
    /// Direction from the tank to the next corner, taken when that corner becomes the target. A
    /// negative dot product with the current offset means the tank has passed the corner.
    /// </summary>
    Vector3 initDir2Next = Vector3.zero;                    // 最初始时前往下一个点的方向

    /// <summary>
    /// Angle in degrees, compared with Angle2Target, under which the tank counts as facing its
    /// target.
    /// </summary>
    static float FaceTargetAngleThreshold = 2f;// 朝向前且接近目标的角度阈值，可忽略此阈值

    /// <summary>
    /// 设置速度，只能通过此方法改变速度，为了方便以时间改变速度（比如惯性）
    /// </summary>
    /// <param name="velocity"></param>
    void SetVelocity(Vector3 velocity)
    {
        // curVelocity is produced in Update and consumed in FixedUpdate.
        curVelocity = velocity;
    }

    void Awake()
    {
        if (path == null)
        {
            path = new NavMeshPath();
        }

        myTrans = transform;
    }

    void Start()
    {
        lastPosition = transform.position;
        touchedGround = false;
    }

    void OnDisable()
    {
        touchedGround = false;
    }

    void FixedUpdate()
    {
        if (!isInited) return;

        // Runs every physics step whenever AiEntity.FixedBraking is set, whether or not the tank
        // is moving.
        Braking();

        // 移动
        if (isMoving && curVelocity.sqrMagnitude > 0.01f)
        {
            // 0.01 squared is 0.1 units per second; below that the rigidbody is not pushed at all.
            rigid.MovePosition(myTrans.position + curVelocity * Time.fixedDeltaTime);
        }
    }

    void Update()
    {
        if (aiTankControl == null || aiTankControl.StopRunning)
            return;
        if (!isInited) return;

        // 修正吸地问题
        var groundNum = aiTankControl.GetGroundedWheelNum();
        if (touchedGround)
        {
            // Once the tank has been grounded, every airborne frame returns early, so curVelocity
            // keeps its last value. After more than 2 s in the air, the tank is handed to
            // TrySetToValidPos.
            if (groundNum <= 0)
            {
                hangInTheAirSustain += Time.deltaTime;
                if (hangInTheAirSustain > 2f)
                {
                    hangInTheAirSustain = 0;
                    aiTankControl.TankEntity.TrySetToValidPos();
                }
                return;
            }
            else
            {
                hangInTheAirSustain = 0f;
            }
        }
        else
        {
            if (groundNum > 0)
            {
                touchedGround = true;
            }
            else
            {
                hangInTheAirSustain += Time.deltaTime;
                if (hangInTheAirSustain > 5f)
                {
                    aiTankControl.TankEntity.TrySetToValidPos();
                    hangInTheAirSustain = 0;
                    return;
                }
            }
        }

        if (isMoving)
        {
            bool isInFace = false;
            // Running past the last corner takes the else branch, which stops the tank.
            if (nextPointIdx < pathPoints.Length)
            {
                var cur = myTrans.position;
                var target = pathPoints[nextPointIdx];
                Vector3 pos = target;
                if (IsReversing)
                {
                    // When reversing, the steer point is the target mirrored through the tank so
                    // the rear turns toward the target. Example: tank at (0,0,0) and target at
                    // (0,0,10) give a steer point of (0,0,-10).
                    pos = cur + (cur - target);
                }
                else
                {
                    pos = target;
                }

                steerControl.StartSteer(pos);
                var angle2Target = steerControl.Angle2Target();
                float absSpeed = Mathf.Abs(curSpeed);
                // Braking length grows with speed. At speed 10, slowDis is 0.7, and the
                // final-corner braking starts within 0.7 × 10 = 7 units.
                float slowDis = absSpeed / 20 + 0.2f;
                Vector3 offsetVector = target - myTrans.position; // 使得车辆和路径贴合的偏移量
                float distance = offsetVector.magnitude;

                float inFaceSustainDis = 0;
                if (nextPointIdx >= pathPoints.Length - 1
                    && distance <= slowDis * absSpeed)
                {
                    float beforeSpeed = curSpeed;
                    // Speed decays by curSpeed/slowDis per second. If a step would flip its sign,
                    // it snaps to zero instead.
                    curSpeed -= curSpeed / slowDis * Time.deltaTime;
                    if (beforeSpeed * curSpeed < 0)// 防止开始反方向增加速度，直接归零
                    {
                        curSpeed = 0;
                    }
                }
                else
                {
                    // 加速度
                    float acceleration = 0;
                    var engTorCurve = IsReversing ? reverseEngineTorqueCurve : engineTorqueCurve;
                    float expectMaxSpeed = IsReversing ? cfgReverseSpeed : cfgMaxSpeed;
                    // Distance needed to turn toward the corner: rotation time, at 87% of the
                    // rotate speed, times 23% of top speed, doubled. Example: angle 30, rotate
                    // speed 30 and top speed 10 give 30/26.1 × 0.23 × 10 × 2 ≈ 5.3 units.
                    inFaceSustainDis = angle2Target / (0.87f * cfgMaxRotateSpeed) * 0.23f * expectMaxSpeed * 2;
                    // 刹车系数
                    float gasInput = 1;
                    // Far from the corner but misaligned by more than 2 degrees, the gas input
                    // drops to 0.12 before it goes through the gas curve.
                    if (distance > inFaceSustainDis && angle2Target > 2)
                    {
                        gasInput = 0.12f;
                    }
                    if (distance >= inFaceSustainDis)
                    {
                        isInFace = true;
                    }
                    // Near an intermediate corner (not the first two or the last, within 5 units),
                    // the tank also counts as in-face so it keeps driving through the turn.
                    if (!isInFace && distance < 5 && nextPointIdx > 1 && nextPointIdx < pathPoints.Length - 1)
                    {
                        isInFace = true;
                    }

                    // 速度降低系数
                    float speedDecreaseScale = 1f;
                    // True when climbing: the nose points up while driving forward, or down while
                    // reversing. The scale is 1 - sqrt(slope in radians). A 10 degree slope gives
                    // 1 - sqrt(0.1745) ≈ 0.58, and the scale reaches 0 at 1 radian (about 57
                    // degrees).
                    if ((myTrans.forward.y > 0 ? true : false) == !IsReversing)
                    {
                        Vector3 flatForward = myTrans.forward;
                        flatForward.y = 0f;
                        float slopAngle = Vector3.Angle(myTrans.forward, flatForward);
                        speedDecreaseScale = 1 - Mathf.Sqrt(slopAngle * Mathf.Deg2Rad);
                    }
                    // 处于斜坡时，最大速度有一定程度的降低
                    float maxSpeed = expectMaxSpeed * speedDecreaseScale;
                    // While turning toward a corner that is still far, the speed cap drops to 23%.
                    if (isInFace && angle2Target >= FaceTargetAngleThreshold)
                    {
                        maxSpeed = maxSpeed * 0.23f;
                    }
                    // 加速度计算
                    var gasInputMark = gasInputCurve.Evaluate(gasInput);        // 加速度与前进力的比值
                    var enginePower = gasInputMark * engineTorque / 2660.5f * speedDecreaseScale;  // 前进力
                    // The torque curve is read at the fraction of the cap already reached, and the
                    // result is scaled by the frame time so speed grows per second.
                    acceleration = enginePower * engTorCurve.Evaluate(absSpeed / maxSpeed) * Time.deltaTime;
                    curSpeed += IsReversing ? -acceleration : acceleration;

                    // Above the cap, speed bleeds off with the same decay used for final braking
                    // instead of being clamped.
                    if (Mathf.Abs(curSpeed) > maxSpeed)
                    {
                        curSpeed -= curSpeed / slowDis * Time.deltaTime;
                    }
                }

                float dot = Vector3.Dot(initDir2Next, offsetVector);
                Vector3 flatOffset = offsetVector;
                flatOffset.y = 0;
                float toNextPointDis = 1;
                // The tank advances to the next corner when it is within 1 unit horizontally
                // (squared distance under 1) or has passed the corner along its original approach
                // direction.
                if (flatOffset.sqrMagnitude < toNextPointDis || dot < 0)
                {
                    nextPointIdx++;
                    if (nextPointIdx < pathPoints.Length)
                    {
                        var nextPoint = pathPoints[nextPointIdx];
                        // The new approach direction is measured from where the tank is now, not
                        // from the previous corner.
                        initDir2Next = nextPoint - cur;
                    }

                }
                else
                {
                    bool isNeedTurnToFace = true;
                    if (!IsReversing && isNeedTurnToFace)
                    {
                        // Driving forward, a ray along the hull toward tanks, buildings or
                        // invisible walls makes the tank turn in place before it advances. The ray
                        // reaches about the distance covered while turning, at 1.2 instead of 2
                        // times.
                        int mask = (int)LayerMgr.LayerMask_Tank | (int)LayerMgr.LayerMask_Building | (int)LayerMgr.LayerMask_InvisibleWall;
                        float checkDis = angle2Target / (0.87f * cfgMaxRotateSpeed) * 0.23f * cfgMaxSpeed * 1.2f;
                        if (Physics.Raycast(myTrans.position, myTrans.forward, checkDis, mask))
                        {
                            isNeedTurnToFace = false;
                        }
                    }

                    // Already facing within 2 degrees, the tank always drives; otherwise it drives
                    // only if no obstacle was hit and it is in-face.
                    if (angle2Target < FaceTargetAngleThreshold)
                    {
                        isNeedTurnToFace = true;
                    }
                    else if (isNeedTurnToFace)
                    {
                        isNeedTurnToFace = isInFace;
                    }

                    if (isNeedTurnToFace) // 在前方一定角度内才能前进
                    {
                        Vector3 targetVelocity = myTrans.forward;
                        // With fewer than 3 grounded wheels a downward component is added and the
                        // result normalized. A flat forward (0,0,1) becomes about (0,-0.71,0.71),
                        // pressing the tank down at about 71% horizontal speed.
                        if (groundNum < 3)
                        {
                            targetVelocity += Vector3.down;
                            targetVelocity.Normalize();
                        }
                        SetVelocity(targetVelocity * curSpeed);
                    }
                    else // 旋转到合适角度
                    {
                        // While turning in place, the rigidbody's real speed decays like the
                        // braking above and is kept along the hull. curSpeed resets so
                        // acceleration restarts after the turn.
                        float curMarginalVelocity = rigid.velocity.magnitude;
                        float fixSlowDis = curMarginalVelocity / 20 + 0.2f;
                        curMarginalVelocity = curMarginalVelocity - curMarginalVelocity / fixSlowDis * Time.deltaTime;
                        if (curMarginalVelocity < 0)
                        {
                            curMarginalVelocity = 0;
                        }
                        Vector3 targetVelocity = IsReversing ? -myTrans.forward : myTrans.forward;
                        if (groundNum < 3)
                        {
                            targetVelocity += Vector3.down;
                            targetVelocity.Normalize();
                        }

                        SetVelocity(targetVelocity * curMarginalVelocity);
                        curSpeed = 0;
                    }
                }
            }
            else
            {
                SetVelocity(Vector3.zero);
                curSpeed = 0;
                isMoving = false;
            }
        }
        else
        {
            // Zeroing the velocity here stops FixedUpdate from moving the tank once isMoving is
            // false.
            curVelocity = Vector3.zero;
        }
    }

    /// <summary>
    /// 更新最后时间速度
    /// </summary>
    void LateUpdate()
    {
        Vector3 curPos = transform.position;
        if (isInited)
        {
            Vector3 deltaPos = curPos - lastPosition;
            // Measured from real displacement, so it also reflects pushes, falls and teleports,
            // not only the commanded velocity.
            LastVelocity = deltaPos / Time.deltaTime;
        }
        else
        {
            LastVelocity = Vector3.zero;
        }
        lastPosition = curPos;
    }

    void OnDestroy()
    {
    }

    void OnCollisionEnter(Collision col)
    {
        // Hitting another tank stops both the stored velocity and the speed at once. Other objects
        // only matter when this tank's proxy is not a mirror.
        if (AIUtils.IsTankObj(col.gameObject))
        {
            SetVelocity(Vector3.zero);
            curSpeed = 0;
        }
        else if (aiTankControl != null && aiTankControl.AiEntity.TankEntity.Proxy.IsMirror == false)
        {
            DecreaseSpeedByBrokenObj(col.gameObject);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (aiTankControl != null && aiTankControl.AiEntity.TankEntity.Proxy.IsMirror == false)
        {
            DecreaseSpeedByBrokenObj(col.gameObject);
        }
    }

    void DecreaseSpeedByBrokenObj(GameObject obj)
    {
        // Bullets and terrain are ignored. An object counts as breakable when its name starts with
        // a configured entry for the current terrain, which defaults to GK when no GameRoomMgr
        // exists.
        if (!obj.CompareTag("Bullet") && obj.layer != LayerMgr.Layer_Terrain)
        {
            var objName = obj.name;
            TerrainName curTerrainName = MonoSingleton<GameRoomMgr>.Exist() ? MonoSingleton<GameRoomMgr>.Inst.TerrainName : TerrainName.GK;
            var breakObjArr = CfgDataCollection.GetBattlefiledEtcCfgData(true).GetAllObjBrokenEffectItem(curTerrainName);
            for (int i = 0; i < breakObjArr.Count; ++i)
            {
                var item = breakObjArr[i];
                if (objName.StartsWith(item.objName, System.StringComparison.Ordinal))
                {
                    // Only curSpeed is zeroed; the stored velocity stays until the next Update
                    // recomputes it.
                    curSpeed = 0;
                    break;
                }
            }
        }
    }

    #region IAIMoveControl
    /// <summary>
    /// Must run before any StartMove call or Update: it supplies the rigidbody, the speed limits,
    /// the torque and gas curves, the steer control and the wheel list, then enables the component.
    /// </summary>
    public void Init(AITankControl aiTankControl)
    {
        this.aiTankControl = aiTankControl;
        rigid = aiTankControl.Rigid;
        myTrans = transform;
        var aiTankEntity = aiTankControl.TankEntity;

        // 坦克速度数据
        cfgMaxSpeed = aiTankEntity.MaxSpeed;
        cfgReverseSpeed = aiTankEntity.MaxReverseSpeed;
        cfgMaxRotateSpeed = aiTankEntity.RotateSpeed;

        engineTorqueCurve = CfgDataCollection.GetTankPhysicalParamCfgData(true).GetTankPhysicalParam(aiTankControl.TankEntity.TankId).EngineTorqueCurve;
        reverseEngineTorqueCurve = CfgDataCollection.GetTankPhysicalParamCfgData(true).GetTankPhysicalParam(aiTankControl.TankEntity.TankId).ReverseEngineTorqueCurve;
        gasInputCurve = MonoSingleton<TankConsole>.Inst.ControlSystem.GasInputCurve;
        engineTorque = aiTankControl.TankEntity.EngineTorque;

        steerControl = aiTankControl.SteerControl;
        isInited = true;
        isMoving = false;
        IsReversing = false;
        allWheelColliders = aiTankControl.AllWheelColliders;

        this.enabled = true;
    }

    public void Shutdown()
    {
        StopMove(true);
        this.enabled = false;
    }

    /// <summary>
    /// 设置目标点
    /// </summary>
    /// <param name="targetPosition"></param>
    /// <param name="judgeDriveDirection">是否需要判断驱动方向</param>
    void SetDestination(Vector3 targetPosition, bool judgeDriveDirection)
    {
        Vector3 myPos = myTrans.position;
        // 创建路径
        var calRet = NavMesh.CalculatePath(myPos, targetPosition, NavMesh.AllAreas, path);

        NavMeshHit tempHit;
        if (calRet == false)
        {
            // If no path exists, the target is moved to the nearest NavMesh point within 20 units
            // and the path is tried again. If that also fails, a straight two-point path from the
            // tank to the target is used.
            if (NavMesh.SamplePosition(targetPosition, out tempHit, 20f, NavMesh.AllAreas))
            {
                targetPosition = tempHit.position;
                calRet = NavMesh.CalculatePath(myPos, targetPosition, NavMesh.AllAreas, path);
            }

            if (calRet == true)
            {
                pathPoints = path.corners;
            }
            else
            {
                pathPoints = new Vector3[] { myPos, targetPosition };
            }
        }
        else
        {
            pathPoints = path.corners;
        }


        nextPointIdx = 0;
        if (pathPoints.Length > 0)
        {
            // A first corner within 1 unit of the tank is treated as already reached and skipped.
            if ((myPos - pathPoints[0]).sqrMagnitude < 1.0f)
            {
                nextPointIdx = 1;
            }
        }

        // 修改驱动方向
        if (judgeDriveDirection)
        {
            if (nextPointIdx < pathPoints.Length)
            {
                var target = pathPoints[nextPointIdx];
                Vector3 cur = myTrans.position;
                Vector3 curForward = myTrans.forward;
                Vector3 dir = target - cur;
                // Forward drive is chosen when the next corner lies in front of the hull, and
                // reverse otherwise; an empty path falls back to forward.
                if (Vector3.Dot(curForward, dir) > 0) // 木朝向目标方向
                {
                    SetDriveDirection(false);
                }
                else
                {
                    SetDriveDirection(true);
                }
            }
            else
            {
                SetDriveDirection(false);
            }
        }

        // 记录初始前往第一个目标的方向
        if (nextPointIdx < pathPoints.Length)
        {
            // Seeds the pass-detection direction for the first target corner.
            var targetPos = pathPoints[nextPointIdx];
            initDir2Next = targetPos - myTrans.position;
        }
    }

    /// <summary>
    /// 前进到目标位置
    /// </summary>
    /// <param name="lookTargetImmediately">是否直接转向目的方向</param>
    public void StartMove(Vector3 targetPosition, bool lookTargetImmediately = false)
    {
        SetDestination(targetPosition, false);

        isMoving = true;
        // Drive direction is forced after SetDestination, because SetDestination was called
        // without direction judging.
        SetDriveDirection(false);
    }

    /// <summary>
    /// 倒退到目标位置
    /// </summary>
    /// <param name="targetPosition"></param>
    public void StartMoveReverse(Vector3 targetPosition)
    {
        SetDestination(targetPosition, false);

        isMoving = true;
        SetDriveDirection(true);
    }

    /// <summary>
    /// 向目的位置移动，驱动方向取决于当前朝向和路径第一个位置方向的夹角
    /// </summary>
    /// <param name="targetPosition"></param>
    public void StartMoveDriveDirectionDependOnPath(Vector3 targetPosition)
    {
        SetDestination(targetPosition, true);

        isMoving = true;
    }

    public void SetDriveDirection(bool isReversing)
    {
        IsReversing = isReversing;
    }

    public void ResetNavigator()
    {
    }

    /// <summary>
    /// 停止移动
    /// </summary>
    /// <param name="immediately">是否立即停止，如果不立即停止，将根据与地板的摩擦力缓慢停止</param>
    public void StopMove(bool immediately = false)
    {
        // A non-immediate stop only clears isMoving. The next Update zeroes the velocity, but
        // curSpeed is kept, so a later move starts from it.
        isMoving = false;
        if (immediately)
        {
            curSpeed = 0;
            SetVelocity(Vector3.zero);
            rigid.angularVelocity = Vector3.zero;
            rigid.velocity = Vector3.zero;
        }
    }

    public bool IsMoving
    {
        get { return isMoving; }
    }

    /// <summary>
    /// 最后一次的速度
    /// </summary>
    public Vector3 LastVelocity { get; private set; }

    #endregion

    /// <summary>
    /// 刹车系统
    /// </summary>
    void Braking()
    {
        // Braking torque is applied to every wheel at 20000 each physics step while FixedBraking
        // is set.
        if (aiTankControl.AiEntity.FixedBraking)
        {
            for (int i = 0; i < allWheelColliders.Count; ++i)
            {
                var wc = allWheelColliders[i];
                ApplyBrakeTorque(wc, brakeTorque);
            }
        }
    }

    void ApplyBrakeTorque(WheelCollider wc, float brake)
    {
        wc.brakeTorque = brake;
    }

    /// <summary>
    /// Calls are removed at compile time unless LOG_MOVE_INFO is defined.
    /// </summary>
    [System.Diagnostics.Conditional("LOG_MOVE_INFO")]
    static void Log(string msg)
    {
        Debug.Log(" ######  " + Time.time + "  msg =" + msg);
    }
}
