/*
 * Carries out an escape move chosen by another state. Init stores the destination and direction,
 * Enter starts a forward or reverse move there and switches the turret state machine to idle, and
 * Excute reselects once movement stops. Enter applies the same stuck counter as the other avoid
 * states, switching to break-away once entries within 1 unit of the recorded spot reach 3.
 */
using UnityEngine;

/// <summary>
/// 避障状态
/// </summary>
public class AITankState_AvoidObstacle : IAITankState
{
    private AITankEntity entity;

    /// <summary>
    /// 有障碍物的位置
    /// </summary>
    private Vector3 target;

    /// <summary>
    /// 是否倒着走
    /// </summary>
    private bool moveReverse;

    /// <summary>
    /// 发生卡死的位置
    /// </summary>
    private Vector3 occurPos;

    /// <summary>
    /// 卡死次数
    /// </summary>
    private int occurCntAtSamePos;

    /// <summary>
    /// 状态类型
    /// </summary>
    public AITankStateType StateType
    {
        get { return AITankStateType.AvoidObstacle; }
    }

    /// <summary>
    /// 子状态类型
    /// </summary>
    public int Substep
    {
        get;
        private set;
    }

    /// <summary>
    /// Call before Enter; the fields stay on the instance, so without a new Init, Enter would drive
    /// to the previous target.
    /// </summary>
    public void Init(Vector3 target, bool moveReverse)
    {
        this.target = target;
        this.moveReverse = moveReverse;
    }

    /// <summary>
    /// 进入状态
    /// </summary>
    public void Enter(AITankEntity entity)
    {
        this.entity = entity;

        AITankStateMachine stateMachine = entity.MajorStateMachine;

        Vector3 curPos = entity.AITrans.position;
        // Within 1 unit of the recorded spot counts as the same place; three such repeats divert
        // to break-away before any move starts.
        if ((curPos - occurPos).sqrMagnitude < 1.0f)
        {
            occurCntAtSamePos += 1;
        }
        else
        {
            occurPos = curPos;
            occurCntAtSamePos = 0;
        }

        if (occurCntAtSamePos >= 3)
        {
            var breakAwayState = entity.InstanceState<AITankState_BreakAway>();
            entity.MajorStateMachine.EnterState(breakAwayState);
            return;
        }

        // Reverse moves use StartMoveReverse; forward moves use StartMove with true as its second
        // argument.
        if (moveReverse)
        {
            entity.MoveControl.StartMoveReverse(target);
        }
        else
        {
            entity.MoveControl.StartMove(target, true);
        }

        stateMachine.TurretStateMachine.EnterState(entity.InstanceState<AITankTurretState_Idle>());
    }

    /// <summary>
    /// 执行状态
    /// </summary>
    public bool Excute()
    {
        // While the tank is stopped, each Excute resets the navigator after a reverse move and
        // asks for a reselect, always returning true.
        if (!entity.MoveControl.IsMoving)
        {
            if (moveReverse)
            {
                entity.MoveControl.ResetNavigator();
            }
            entity.MajorStateMachine.ReselectState();
        }

        return true;
    }

    /// <summary>
    /// 退出状态
    /// </summary>
    public void Exit()
    {
        entity.BlockLastPoint(3.0f);
    }
}
