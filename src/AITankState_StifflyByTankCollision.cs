/*
 * Holds a tank that has collided with another for at most 12 seconds. Enter stops movement and
 * steering and subscribes three collision callbacks that keep touchAnything up to date. Excute
 * stops any steering while in contact, otherwise aims the turret, and uses DelayExit to cut the
 * remaining time when the target is lost or changes. Exit removes the same callbacks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

public class AITankState_StifflyByTankCollision : IAITankState, IAIBasicState
{

    // 状态实例
    private AITankEntity entity;

    // 进入状态的时间
    private float enterStateTime;

    // 持续时长
    private float sustain;

    // 退出时间
    private float exitTime;

    // 最近一次碰撞是否发生
    private bool touchAnything;

    // 最近的攻击目标
    private ObjectEntity lastTarget;

    /// <summary>
    /// 状态类型
    /// </summary>
    public AITankStateType StateType
    {
        get
        {
            return AITankStateType.StifflyByTankCollision;
        }
    }
    /// <summary>
    /// 子状态步骤
    /// </summary>
    public int Substep { get; private set; }

    #region 状态函数

    public void Enter(AITankEntity entity)
    {
        this.entity = entity;

        // 主状态机
        AITankStateMachine state = entity.MajorStateMachine;

        entity.MoveControl.StopMove();
        entity.SteerControl.StopSteer();

        enterStateTime = Time.time;
        sustain = 12.0f;
        exitTime = enterStateTime + sustain;

        state.AIEntity.IgnoreStateList.Clear();

        // These subscriptions are undone in Exit; without that the handlers would keep running on
        // this object after the state is left.
        entity.OnCollisionEnterAction += OnEventCollisionEnter;
        entity.OnCollisionStayAction += OnEventCollisionStay;
        entity.OnCollisionExitAction += OnEventCollisionExit;
        // Starts false; the first Enter or Stay collision callback sets it.
        this.touchAnything = false;

        // 记录最近的攻击目标
        lastTarget = entity.AttackTargetEntity;
    }

    public bool Excute()
    {
        if (!entity.HasTarget)
        {
            // 目标一但丢失则快速离开
            DelayExit(2.0f); 
        }
        else
        {
            // 如果目标变更则强制快速离开
            if (lastTarget != entity.AttackTargetEntity)
            {
                // A changed target shortens the stay to at most one second and is recorded, so the
                // cut happens once per change.
                DelayExit(1.0f);
                lastTarget = entity.AttackTargetEntity;
            }

            // 碰到东西就停止移动转向
            if (touchAnything)
            {
                if (entity.SteerControl.IsSteering)
                {
                    entity.SteerControl.StopSteer();
                }
            }
            else
            {
                entity.MajorStateMachine.TurretStateMachine.UpdateAimTarget();
            }
        }

        if (Time.time > exitTime)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        // Excute returns false whether or not the time is up.
        return false;
    }

    private void DelayExit(float delay)
    {
        // Only ever brings exitTime closer: with 10 seconds left, DelayExit(2) leaves 2; with 1
        // second left it changes nothing.
        if (exitTime > Time.time + delay)
        {
            exitTime = Time.time + delay;
        }
    }

    public void Exit()
    {
        entity.OnCollisionEnterAction -= OnEventCollisionEnter;
        entity.OnCollisionStayAction -= OnEventCollisionStay;
        entity.OnCollisionExitAction -= OnEventCollisionExit;

        lastTarget = null;
    }

    #endregion 状态函数


    #region 碰撞回调逻辑

    private void OnEventCollisionEnter(Collision collisionInfo)
    {
        touchAnything = true;
    }

    private void OnEventCollisionStay(Collision collisionInfo)
    {
        touchAnything = true;
    }

    private void OnEventCollisionExit(Collision collisionInfo)
    {
        // Any exit event clears the flag; a Stay callback from another contact sets it again.
        touchAnything = false;
    }

    #endregion 碰撞回调逻辑

}
