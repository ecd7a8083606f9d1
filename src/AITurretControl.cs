/*
 * Rotates a tank turret toward an aim point at a fixed speed. A hidden sibling object,
 * "simulateturret", placed at the turret's local pose, snaps at once to look at the target, and
 * its local yaw is the goal angle. Each Update, TurretUpdate moves the real turret's local yaw
 * toward that goal, around the full circle when the view area is 360 degrees and otherwise inside
 * a limited arc. RecoverTurret sets the simulated turret to identity so the turret returns to its
 * rest yaw. In some states RotateTankBodyIfNeed asks the steer control to turn the body toward the
 * aim point while the tank is not moving.
 */
using UnityEngine;

public class AITurretControl : MonoBehaviour, IAITurretControl
{
    public bool IsAiming
    {
        get { return isAiming; }
    }

    Transform simulateTurret;
    Transform turret;
    AITankControl aiTankControl;

    bool isAiming = false;

    Vector3 aimTargetPosition = Vector3.zero;

    float targetTurretLocalAngleY;

    float viewArea = 360f;
    bool isInited;

    void Update()
    {
        if (aiTankControl == null || aiTankControl.IsMirrorAI)
        {
            return;
        }

        if (isInited)
        {
            TurretUpdate();
        }
    }

    public void Init(AITankControl aiTankControl)
    {
        this.aiTankControl = aiTankControl;
        turret = aiTankControl.Turret;
        CreateSimulateObjs();
        int tankId = aiTankControl.TankEntity.TankId;
        turretRotateSpeed = aiTankControl.TankEntity.TurretRoateSpeed;
        useBodyAimFac = aiTankControl.AiEntity.UseBodyAimFac;
        TankPhysicalParam phpara = CfgDataCollection.GetTankPhysicalParamCfgData(true).GetTankPhysicalParam(tankId);
        // The arc width comes from the configured look limits, e.g. -60 and 60 give 120.
        viewArea = Mathf.Abs(phpara.TurretLookMin - phpara.TurretLookMax);
        isAiming = false;
        isInited = true;

        this.enabled = true;
    }

    public void Shutdown()
    {
        StopAim();
        this.enabled = false;
    }

    bool isRecovering = false;

    public void AimAt(Vector3 position)
    {
        aimTargetPosition = position;
        isAiming = true;
        isRecovering = false;

        // Resetting the frame stamp makes the next call update the simulated turret even if it
        // already ran this frame.
        lastModifySimulateTurretFrameCnt = 0;
        SimulateTurretLookAtTarget();
    }

    public void StopAim()
    {
        isAiming = false;
    }

    public void RecoverTurret()
    {
        isRecovering = true;
        isAiming = true;

        lastModifySimulateTurretFrameCnt = 0;
        SimulateTurretLookAtTarget();
    }

    void CreateSimulateObjs()
    {
        simulateTurret = new GameObject("simulateturret").transform;
        simulateTurret.parent = turret.parent;
        simulateTurret.localPosition = turret.localPosition;
        simulateTurret.localRotation = turret.localRotation;
    }

    int lastModifySimulateTurretFrameCnt = 0;

    void SimulateTurretLookAtTarget()
    {
        // The simulated turret is updated at most once per frame.
        if (Time.frameCount != lastModifySimulateTurretFrameCnt)
        {
            lastModifySimulateTurretFrameCnt = Time.frameCount;

            if (isRecovering)
            {
                simulateTurret.localRotation = Quaternion.identity;
            }
            else
            {
                simulateTurret.LookAt(aimTargetPosition);
            }
        }
    }

    float turretRotateSpeed;
    float useBodyAimFac;

    bool arriveViewLimit;

    void TurretUpdate()
    {
        if (!isAiming)
            return;

        SimulateTurretLookAtTarget();

        float simulateTurretLocalEulerAngleY = simulateTurret.localEulerAngles.y;

        if (viewArea >= 360f)
        {
            targetTurretLocalAngleY = MathUtil.PruneAngleTo_0_360(simulateTurretLocalEulerAngleY);
            Vector3 eulerAngles = turret.localEulerAngles;
            eulerAngles.y = MathUtil.PruneAngleTo_0_360(eulerAngles.y);

            // Take the short way around: a target of 350 with the turret at 10 differs by 340, so
            // the turret side becomes 370 and the delta becomes -20.
            if (Mathf.Abs(targetTurretLocalAngleY - eulerAngles.y) > 180)
            {
                if (targetTurretLocalAngleY < eulerAngles.y)
                {
                    targetTurretLocalAngleY += 360;
                }
                else
                {
                    eulerAngles.y += 360;
                }
            }

            float delta = targetTurretLocalAngleY - eulerAngles.y;
            float absDelta = Mathf.Abs(delta);
            float turretSpeed = turretRotateSpeed;
            // Step size is speed times frame time, capped at the remaining angle, e.g. 90 deg/s *
            // 0.02 s = 1.8 degrees.
            float angleDoTurretWillTurn = Time.deltaTime * turretSpeed;
            angleDoTurretWillTurn = Mathf.Clamp(angleDoTurretWillTurn, 0, absDelta);

            angleDoTurretWillTurn *= delta > 0 ? 1 : -1;

            // Turning about its own up axis at its own position changes only the yaw, keeping the
            // turret in place.
            turret.transform.RotateAround(turret.transform.position, turret.transform.up, angleDoTurretWillTurn);

            // Aiming finishes once the remaining angle and this frame's turn are both below 0.01
            // degrees.
            if (Mathf.Abs(angleDoTurretWillTurn) < 0.01f && Mathf.Abs(absDelta) < 0.01f)
            {
                isAiming = false;
            }

            arriveViewLimit = false;
            RotateTankBodyIfNeed(absDelta);
        }
        else
        {
            // The arc is centered on 0: a view area of 120 gives bounds 300 and 60, and both are
            // passed to MathUtil.ClampAngle for the goal.
            float fromY = 360f - viewArea * 0.5f;
            float toY = viewArea * 0.5f;
            targetTurretLocalAngleY = MathUtil.ClampAngle(simulateTurretLocalEulerAngleY, fromY, toY);
            Vector3 eulerAngles = turret.localEulerAngles;
            eulerAngles.y = MathUtil.PruneAngleTo_0_360(eulerAngles.y);

            // Unwraps across 0 so both angles lie on one line: turret 20 with goal 330 makes the
            // turret 380 (delta -50), and turret 330 with goal 20 makes the goal 380 (delta 50).
            if (eulerAngles.y < 180 && targetTurretLocalAngleY > 180)
            {
                eulerAngles.y += 360;
            }
            else if (targetTurretLocalAngleY < 180 && eulerAngles.y > 180)
            {
                targetTurretLocalAngleY += 360;
            }

            float delta = targetTurretLocalAngleY - eulerAngles.y;
            float absDelta = Mathf.Abs(delta);
            float turretSpeed = turretRotateSpeed;
            float angleDoTurretWillTurn = Time.deltaTime * turretSpeed;

            if (delta > 0)
            {
                eulerAngles.y += angleDoTurretWillTurn;
                if (eulerAngles.y >= targetTurretLocalAngleY)
                {
                    eulerAngles.y = targetTurretLocalAngleY;
                }
            }
            else if (delta < 0)
            {
                eulerAngles.y -= angleDoTurretWillTurn;
                if (eulerAngles.y <= targetTurretLocalAngleY)
                {
                    eulerAngles.y = targetTurretLocalAngleY;
                }
            }

            // True whenever this frame's step lands on the clamped goal; the 360-degree branch
            // always sets it false.
            arriveViewLimit = Mathf.Approximately(eulerAngles.y, targetTurretLocalAngleY);

            turret.localRotation = Quaternion.Euler(eulerAngles);

            if (Mathf.Abs(angleDoTurretWillTurn) < 0.01f && Mathf.Abs(absDelta) < 0.01f)
            {
                isAiming = false;
            }
            RotateTankBodyIfNeed(absDelta);
        }
    }

    public float AngleToTarget
    {
        get
        {
            // During recovery this returns the raw local yaw (0 to 360), not a signed delta.
            if (isRecovering)
            {
                return turret.localEulerAngles.y;
            }
            else
            {
                // Mathf.DeltaAngle gives the signed shortest difference, from -180 to 180.
                return Mathf.DeltaAngle(turret.localEulerAngles.y, simulateTurret.localEulerAngles.y);
            }
        }
    }

    public float AngleBetweenSimulateTurret(Vector3 pos)
    {
        Vector3 simulateTurretPos = simulateTurret.position;
        Vector3 vectorTarget = pos - simulateTurretPos;
        float angle = Vector3.Angle(simulateTurret.forward, vectorTarget);
        return angle;
    }

    public float AngleBetweenTurret(Vector3 pos)
    {
        Vector3 turretPos = turret.position;
        Vector3 vectorTarget = pos - turretPos;
        float angle = Vector3.Angle(turret.forward, vectorTarget);
        return angle;
    }

    void RotateTankBodyIfNeed(float angleBetweenAbs)
    {
        if (aiTankControl == null)
        {
            return;
        }

        IAITankState curState = aiTankControl.AiEntity.MajorStateMachine.CurrentState;
        if (curState == null)
            return;

        // Body rotation is allowed only when standing still or stuck by tank collision, or, once
        // the turret sits at its goal, in the Tactic gun-motion step or in OverRangeTrace.
        bool stateHasMoneyPulled = false;
        if (curState.StateType == AITankStateType.StandingStill || curState.StateType == AITankStateType.StifflyByTankCollision)
        {
            stateHasMoneyPulled = true;
        }
        else
        {
            if (arriveViewLimit)
            {
                if (curState.StateType == AITankStateType.Tactic && curState.Substep == (int)AITankStateType_Tactic.ENUM_STEP.GunMotion)
                {
                    stateHasMoneyPulled = true; // 有开炮动作时旋转持枪坦克会让车身原地转圈很难看，攻击时锁定车身
                }
                else if (curState.StateType == AITankStateType.OverRangeTrace)
                {
                    stateHasMoneyPulled = true; // 由于超出攻击距离的状态挂靠在Tactive的Trace的子阶段，
                }           // 与Tactive的Trace（AITankStateType_Tactic.ENUM_STEP.Trace + 1）阶段对应，两个状态只能其中之一
            }
        }

        if (!stateHasMoneyPulled)
            return;

        bool shouldRotateTankBody = false;
        if (isAiming && arriveViewLimit)
        {
            shouldRotateTankBody = true;
        }
        // Also turn the body when the turret is too slow for the gap, e.g. a gap of 60 times a
        // factor of 2 is 120, which exceeds a speed of 90.
        if (!shouldRotateTankBody && turretRotateSpeed < angleBetweenAbs * useBodyAimFac)
        {
            shouldRotateTankBody = true;
        }

        if (shouldRotateTankBody)
        {
            IAIMoveControl moveControl = aiTankControl.MoveControl;
            // The body is never turned while the move control is moving. An active turn only gets
            // its target updated, so its ramped speed is kept.
            if (!moveControl.IsMoving)
            {
                IAISteerControl steerControl = aiTankControl.SteerControl;
                if (steerControl.IsSteering)
                {
                    steerControl.UpdateTargetPosition(aimTargetPosition);
                }
                else
                {
                    steerControl.StartSteer(aimTargetPosition);
                }
            }
        }
    }
}
