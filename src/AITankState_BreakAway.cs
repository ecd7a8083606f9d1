/*
 * Frees a stuck tank by driving its wheel colliders directly instead of through navigation. Enter
 * stops movement and steering, hooks OnFixedUpdate and starts at step 1, where the hull is twisted
 * with torque while CheckMoveDir casts rays every half second. Once a clear direction is found,
 * step 2 drives straight forward or backward until the tank is three body lengths from where it
 * entered, and step 3 asks the state machine to reselect. Excute chooses the step and
 * OnFixedUpdate applies forces for it, so both depend on the shared step and moveDir fields. Exit
 * unhooks the physics callback and restores braking.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

public class AITankState_BreakAway : IAITankState, IAIBasicState
{

    // 状态实例
    private AITankEntity entity;

    // 履带式单位刚体
    private Rigidbody rigid;

    // 履带式单位控制器
    private AITankControl aiTankControl;

    /// <summary>
    /// Maximum time in this state; Enter sets it to 8 seconds, after which Excute forces step 3.
    /// </summary>
    private float sustain;
    private float enterTime;

    // 进入该状态时的单位位置
    private Vector3 enterPos;
    // 进入该状态时的朝向
    private Vector3 enterDir;

    // 状态分步,0-未进入,1-自由转向,2-直线行进
    private int step;

    // 最近一次检查的时间戳
    private float lastCheckTime;

    // 方向类型
    private int moveDir = 0;

    // 脱离距离
    private float breakAwayDis = 20.0f;

    // 转向方向
    private int steerDir = 1;
    // 最近一次的转向是否成功
    private bool lastBreakAwaySuccess = true;
    // 上一次的转向方向
    private int lastBreakAwaySteerDir = 1;

    /// <summary>
    /// 状态类型
    /// </summary>
    public AITankStateType StateType
    {
        get
        {
            return AITankStateType.BreakAway;
        }
    }

    /// <summary>
    /// 子状态步骤
    /// </summary>
    public int Substep
    {
        get
        {
            return step;
        }
    }

    #region 状态函数

    public void Enter(AITankEntity entity)
    {
        this.entity = entity;

        AITankStateMachine stateMachine = entity.MajorStateMachine;

        entity.MoveControl.StopMove(true);
        entity.MoveControl.ResetNavigator();
        entity.SteerControl.StopSteer();

        aiTankControl = entity.TankControl;
        rigid = aiTankControl.Rigid;

        entity.OnFixedUpdate += OnFixedUpdate;

        sustain = 8.0f;
        enterTime = Time.time;
        enterPos = entity.AITrans.position;
        enterDir = entity.AITrans.forward;

        step = 1;
        // A zero timestamp lets the first direction check run on the first Excute, as long as game
        // time is already past 0.5 seconds.
        lastCheckTime = 0.0f;
        moveDir = 0;

        // The required escape distance is three times the tank's length along z; for a length of 6
        // that is 18, compared in step 2 as a squared distance of 324.
        breakAwayDis = entity.TankApproximatelySize.z * 3.0f;

        // 如果转弯也脱不了困,转向会进行换向
        if (!lastBreakAwaySuccess)
        {
            // These fields survive between Enter calls on this object, so a failed previous
            // attempt flips the turning direction from 1 to -1 or back.
            lastBreakAwaySteerDir *= -1;
        }
        steerDir = lastBreakAwaySteerDir;
        // Failure is assumed until Excute reaches step 2 or Exit sees the heading changed by more
        // than 2 degrees.
        lastBreakAwaySuccess = false;
        // Fixed braking is released so the wheel torques set in OnFixedUpdate can move the tank;
        // Exit turns it back on.
        entity.SetFixedBraking(false);
    }

    public bool Excute()
    {
        // 在脱困过程中,继续跟踪目标,但不射击
        if (entity.HasTarget)
        {
            entity.MajorStateMachine.TurretStateMachine.UpdateAimTarget();
        }
        // 超过一定时间,该就近行动后状态就结束
        if (Time.time - enterTime > sustain)
        {
            // The timeout overrides whatever step is current, so step 3 runs in this same call.
            step = 3;
        }
        if (step == 1)
        {
            // 转向直到可以朝向一个方向移动
            if (Time.time - lastCheckTime > 0.5f)
            {
                int it = CheckMoveDir();
                if (it != 0)
                {
                    // A non-zero result (1 forward, -1 backward) switches OnFixedUpdate from
                    // turning in place to straight driving.
                    step = 2;
                    moveDir = it;
                }
                // The timestamp is updated whether or not a direction was found, giving a retry
                // every 0.5 seconds while turning.
                lastCheckTime = Time.time;
            }
        }
        else if (step == 2)
        {
            // 直线行进直到脱离危险区域
            Vector3 nowPos = entity.AITrans.position;
            float sqrMagnitude2 = (nowPos - enterPos).sqrMagnitude;
            if (sqrMagnitude2 > breakAwayDis * breakAwayDis)
            {
                step = 3;
            }
            // Reaching step 2 counts as a successful escape, so the next Enter keeps the same
            // steering direction.
            lastBreakAwaySuccess = true;
        }
        else if (step == 3)
        {
            // Called on every Excute while in step 3 until the state machine switches away; Excute
            // itself returns true in every case.
            entity.MajorStateMachine.ReselectState();
        }

        return true;
    }

    public void Exit()
    {
        step = 0;
        moveDir = 0;

        Vector3 nowDir = entity.AITrans.forward;
        // A hull turned more than 2 degrees from its entry heading counts as a success even if
        // step 2 was never reached.
        if (Vector3.Angle(nowDir, enterDir) > 2.0f)
        {
            lastBreakAwaySuccess = true;
        }

        entity.MoveControl.ResetNavigator();

        // Unhooking stops this state from writing wheel torques after it has been left.
        entity.OnFixedUpdate -= OnFixedUpdate;
        entity.BlockLastPoint(3.0f);
        entity.SetFixedBraking(true);
    }

    #endregion 状态函数

    /// <summary>
    /// 物理计算
    /// </summary>
    private void OnFixedUpdate()
    {
        if (step == 1)
        {
			// 横向移动
			rigid.AddRelativeTorque(Vector3.up * 5.0f * steerDir, ForceMode.Acceleration);
			// Every wheel on both sides gets its brake released and the same small motor torque
			// whose sign follows steerDir, alongside the yaw torque added above.
			for (int i = 0; i < aiTankControl.WheelColliders_L.Length; ++i)
			{
				WheelCollider wc_L = aiTankControl.WheelColliders_L[i];
				wc_L.brakeTorque = 0.0F;
				wc_L.motorTorque = 5 * steerDir;
			}

			for (int i = 0; i < aiTankControl.WheelColliders_R.Length; ++i)
			{
				WheelCollider wc_R = aiTankControl.WheelColliders_R[i];
				wc_R.brakeTorque = 0.0F;
				wc_R.motorTorque = 5 * steerDir;
			}
        }
        else if (step == 2)
        {
            // 如果是静止的先横向移动让它动起来
            if (rigid.velocity.sqrMagnitude < 0.01f)
            {
                // A nearly still body (speed below 0.1, squared 0.01) gets the same yaw nudge as
                // step 1 to break it loose.
                rigid.AddRelativeTorque(Vector3.up * 5.0f * steerDir, ForceMode.Acceleration);
            }

			// Equal torque of 50 on both sides drives straight; moveDir 1 goes forward and -1
			// backward.
			for (int i = 0; i < aiTankControl.WheelColliders_L.Length; ++i)
			{
				WheelCollider wc_L = aiTankControl.WheelColliders_L[i];
				wc_L.brakeTorque = 0.0F;
				wc_L.motorTorque = 50 * moveDir;
			}

			for (int i = 0; i < aiTankControl.WheelColliders_R.Length; ++i)
			{
				WheelCollider wc_R = aiTankControl.WheelColliders_R[i];
				wc_R.brakeTorque = 0.0F;
				wc_R.motorTorque = 50 * moveDir;
			}
        }
    }

    /// <summary>
    /// 检查脱困时需要进行的移动方向（前进/后退）
    /// </summary>
    /// <returns>1-前进,-1后退,0朝任意一方向都有碰撞无法进行</returns>
    private int CheckMoveDir()
    {
        // Stays 0 when both directions are blocked, which keeps Excute in step 1.
        int ret = 0;

        // 几个方向的偏转量，首先尝试朝正面
        int[] moveDirs = { 1, -1 };
        // Index i pairs each angle with moveDirs[i]: 0 degrees means forward (1) and 180 degrees
        // means backward (-1).
        float[] angles = { 0.0f, 180.0f };
        Vector3 TankBodyPosition = entity.AITrans.position;

        Vector3 forward = entity.AITrans.forward;
        // Rays reach one body length along z.
        float distance = entity.TankApproximatelySize.z;

        // Only tanks, buildings and invisible walls count as obstacles.
        int layerMask = (int)LayerMgr.LayerMask_Tank | (int)LayerMgr.LayerMask_Building | (int)LayerMgr.LayerMask_InvisibleWall;

        // Rays start from the centre and from points half the body width to the right and left, so
        // the whole width of the hull is checked.
        Vector3[] checkPos = new Vector3[3] { TankBodyPosition, TankBodyPosition + entity.AITrans.right * entity.TankApproximatelySize.x * 0.5f, TankBodyPosition + entity.AITrans.right * -entity.TankApproximatelySize.x * 0.5f };
        RaycastHit hit;
        for (int i = 0; i < angles.Length; ++i)
        {
            bool canMove = true;
            float angle = angles[i];
            Vector3 dir = MathUtil.RotateVector3(forward, entity.AITrans.up, angle);

            Ray ray_0;
            for (int j = 0; j < checkPos.Length; j++)
            {
                ray_0 = new Ray(checkPos[j], dir);
                // 两个方向中有一个没有碰撞即可
                if (Physics.Raycast(ray_0, out hit, distance, layerMask))
                {
                    // A hit from any of the three rays blocks this direction and the next angle is
                    // tried.
                    canMove = false;
                    break;
                }
            }

            if (canMove)
            { 
                ret = moveDirs[i];
                break;
            }
        }
        return ret;
    }
}
