/*
 * Turns a tank body toward a target point on the horizontal plane by rotating its rigidbody a
 * bounded angle on each physics step. StartSteer or UpdateTargetPosition sets the target.
 * FixedUpdate then runs Steering, which ramps a signed rotation speed toward the maximum in the
 * needed direction, at 40 deg/s² or at 120 deg/s² when braking against the current spin. Each step
 * is clamped so it never passes the target, and steering ends when the target's side flips between
 * steps. For one second after the entity's LastInCrowdTime the maximum speed falls to a tenth.
 */
using UnityEngine;

public class AISteerControl : MonoBehaviour, IAISteerControl
{
    public float steerTorque = 5f;

    Transform myTrans;
    Rigidbody rigid;

    Vector3 steerTargetPosition = Vector3.zero;

    bool isSteering = false;
    public bool IsSteering
    {
        get { return isSteering; }
    }

    float currentRotateSpeed = 0;
    public float CurrentRotateSpeed
    {
        get { return currentRotateSpeed; }
    }

    float lastSteerInput = 0;

    AITankControl aiTankControl;

    private float BrakeRotateSpeedAcc = 120f;
    private float RotateSpeedAcc = 40f;

    /// <summary>
    /// With a configured rotate speed of 60, a tank that was in a crowd less than 1 s ago turns at
    /// most 6 deg/s.
    /// </summary>
    float maxRotateSpeed
    {
        get
        {
            if (aiTankControl != null && aiTankControl.AiEntity != null && Time.time - aiTankControl.AiEntity.LastInCrowdTime < 1f)
            {
                return cfgMaxRotateSpeed * GentleRotateSpeedScale;
            }

            return cfgMaxRotateSpeed;
        }
    }

    static float GentleRotateSpeedScale = 0.1f;

    bool isInited;

    public void Init(AITankControl aiTankControl)
    {
        this.aiTankControl = aiTankControl;
        rigid = aiTankControl.Rigid;
        InitData();

        isInited = true;

        this.enabled = true;
    }

    public void Shutdown()
    {
        StopSteer();
        this.enabled = false;
    }

    void Awake()
    {
        myTrans = transform;
    }

    void FixedUpdate()
    {
        if (aiTankControl == null || aiTankControl.StopRunning)
        {
            return;
        }

        if (isInited)
        {
            Steering();
        }
    }

    public void StartSteer(Vector3 targetPosition)
    {
        bool stillTheTarget = false;
        // The same target within about 0.32 units (squared distance under 0.1) while already
        // steering is ignored, so callers can repeat it every frame without resetting
        // lastSteerInput.
        if (isSteering && Vector3.SqrMagnitude(targetPosition - steerTargetPosition) < 0.1f)
        {
            stillTheTarget = true;
        }

        if (!stillTheTarget)
        {
            lastSteerInput = 0f;
            steerTargetPosition = targetPosition;
            isSteering = true;
        }
    }

    public void UpdateTargetPosition(Vector3 targetPosition)
    {
        steerTargetPosition = targetPosition;
    }

    public void StopSteer()
    {
        isSteering = false;
    }

    float cfgMaxRotateSpeed;

    Vector3 lastEulerAngle = Vector3.zero;

    void InitData()
    {
        cfgMaxRotateSpeed = aiTankControl.TankEntity.RotateSpeed;
        lastEulerAngle = myTrans.eulerAngles;
    }    

    void Steering()
    {
        if (!isSteering)
            return;
        float angle2Target = 0f;
        float steerDir = CalcSteerDir(out angle2Target);
        if (lastSteerInput * steerDir < 0)
        { //上一帧的方向和当前计算出来的方向相反，则停止steering（此时可能已经越过目标位置）
            isSteering = false;
            currentRotateSpeed = 0;
            return;
        }
        lastSteerInput = steerDir;
        // While physics still spins the body (squared angular velocity above 0.1), this step adds
        // no rotation; lastSteerInput has already been updated.
        if (rigid.angularVelocity.sqrMagnitude > 0.1f)
        {
            return;
        }

        float targetRotateSpeed = maxRotateSpeed * steerDir;
        // The maximum can drop by ten times when crowding begins, so a speed above it is cut down
        // to it at once.
        if (Mathf.Abs(currentRotateSpeed) > maxRotateSpeed)
        {
            currentRotateSpeed = currentRotateSpeed > 0 ? maxRotateSpeed : -maxRotateSpeed;
        }

        float rotateSpeedAcc = 0f;
        // The higher braking rate applies when the body is spinning and the target speed points
        // the other way or is zero.
        if (!Mathf.Approximately(currentRotateSpeed, 0f) && targetRotateSpeed * currentRotateSpeed <= 0)
        {
            rotateSpeedAcc = BrakeRotateSpeedAcc;
        }
        else
        {
            rotateSpeedAcc = RotateSpeedAcc;
        }

        float nextRotateSpeed = currentRotateSpeed;
        if (targetRotateSpeed > currentRotateSpeed)
        {
            // Example: current 0, target 60, rate 40 and step 0.02 s give 0.8 deg/s, which is
            // capped at the target.
            nextRotateSpeed += rotateSpeedAcc * Time.fixedDeltaTime;
            if (nextRotateSpeed > targetRotateSpeed)
            {
                nextRotateSpeed = targetRotateSpeed;
            }
        }
        else
        {
            nextRotateSpeed -= rotateSpeedAcc * Time.fixedDeltaTime;
            if (nextRotateSpeed < targetRotateSpeed)
            {
                nextRotateSpeed = targetRotateSpeed;
            }
        }

        // Degrees to turn this step; within 0.05 degrees of the target the body is not rotated,
        // but the speed is still stored.
        float steeringAngle = nextRotateSpeed * Time.fixedDeltaTime;
        if (angle2Target > 0.05f) // stop when close to target
        {
            // also without exceeding target
            if (Mathf.Abs(steeringAngle) > angle2Target)
            {
                steeringAngle = steeringAngle > 0 ? angle2Target : -angle2Target;
            }

            // The yaw about the tank's own up axis is applied through MoveRotation, so the
            // rigidbody rotates under physics control.
            Quaternion toRotation = Quaternion.AngleAxis(steeringAngle, myTrans.up) * myTrans.rotation;
            rigid.MoveRotation(toRotation);
        }
        currentRotateSpeed = nextRotateSpeed;
    }
    float CalcSteerDir(out float angle2Target)
    {
        Vector3 steerPosOld = myTrans.position;// 转向点位置
        Vector3 targetVectorOld = steerTargetPosition - steerPosOld;
        Vector3 localDir = myTrans.forward;//不要用deltaMat的forward会有偏差
        localDir.y = targetVectorOld.y = 0f;//保证在X,Z平面进行计算
        angle2Target = Vector3.Angle(localDir, targetVectorOld);  // 与target的夹角
        Vector3 refrightdirection = Vector3.Cross(localDir, targetVectorOld);//得到偏移的左右
        // In Unity's left-handed axes, forward (0,0,1) crossed with right (1,0,0) gives +y, so a
        // positive y means the target is to the right and a positive angle turns right. A target
        // dead ahead or behind gives zero and counts as left.
        float steerDir = refrightdirection.y > 0 ? 1 : -1;
        return steerDir;
    }

    /// <summary>
    /// Returns the same flat-plane angle as CalcSteerDir, without a sign, or 0 when not steering.
    /// </summary>
    public float Angle2Target()
    {
        if (!isSteering)
            return 0f;
        float angle2Target = 0f;
        Vector3 steerPosOld = myTrans.position;// 转向点位置
        Vector3 targetVectorOld = steerTargetPosition - steerPosOld;
        Vector3 localDir = myTrans.forward;//不要用deltaMat的forward会有偏差
        localDir.y = targetVectorOld.y = 0f;//保证在X,Z平面进行计算
        angle2Target = Vector3.Angle(localDir, targetVectorOld);  // 与target的夹角
        return angle2Target;
    }
}
