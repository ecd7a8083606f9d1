/*
 * Two tutorial AI tank states run by the tank's state machine. Enter stores the entity, Excute
 * runs every tick and always returns true, and Exit undoes whatever Enter set up. TutorialNpc1
 * only keeps its turret aimed while a target exists, and it fires when Fire2Player is called.
 * TutorialNpc2 patrols a looping list of waypoints that StartMoveLoop supplies. It pauses two
 * seconds at each arrival and keeps waiting while the player stays close. When it bumps into
 * another tank while moving, it stops dead, waits three seconds and then heads for the following
 * waypoint.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AITankState_TutorialNpc1 : IAITankState
{
    /// <summary>
    /// Assigned only in Enter, and Excute and Fire2Player both dereference it, so Enter must run
    /// before either.
    /// </summary>
    private AITankEntity entity;

    #region >>> IAITankState

    public AITankStateType StateType
    {
        get { return AITankStateType.TutorialNpc1; }
    }

    public int Substep { get; private set; }

    public void Enter(AITankEntity entity)
    {
        this.entity = entity;
    }

    /// <summary>
    /// Asks the turret state machine to re-aim only while the entity has a target.
    /// </summary>
    public bool Excute()
    {
        if (entity.HasTarget)
        {
            entity.MajorStateMachine.TurretStateMachine.UpdateAimTarget();
        }

        return true;
    }

    public void Exit()
    {
    }

    #endregion

    /// <summary>
    /// CanCastTarget decides whether a shot is possible and outputs the aim distance that
    /// Fire2Target then uses; if the check fails, nothing happens.
    /// </summary>
    public void Fire2Player()
    {
        float aimDistance = 0.0f;
        if (entity.CanCastTarget(out aimDistance))
        {
            entity.Fire2Target(aimDistance);
        }
    }
}


public class AITankState_TutorialNpc2 : IAITankState
{
    private AITankEntity entity;
    private AITankStateMachine stateMachine;

    /// <summary>
    /// Incremented before each move and wrapped by the list count. With three points the first move
    /// after StartMoveLoop goes to points[1], then points[2], then points[0].
    /// </summary>
    private int nextPointIdx;

    private List<Vector3> points;
    private Vector3 moveTargetPos;

    private bool moveLoop;

    /// <summary>
    /// Seconds left in the current pause; a value above 0 means the tank is waiting. It is set to 2
    /// after an arrival or while the player is near, and to 3 after a tank collision.
    /// </summary>
    private float doBreakTime;

    #region >>> IAITankState

    public AITankStateType StateType
    {
        get { return AITankStateType.TutorialNpc2; }
    }

    public int Substep { get; private set; }

    /// <summary>
    /// Subscribes to collision events on the AI entity; Exit removes the same handlers, so each
    /// Enter needs a matching Exit.
    /// </summary>
    public void Enter(AITankEntity entity)
    {
        this.entity = entity;
        stateMachine = entity.MajorStateMachine;
        stateMachine.AIEntity.OnCollisionEnterAction += OnEventCollisionEnter;
        stateMachine.AIEntity.OnCollisionStayAction += OnEventCollisionStay;
    }

    public bool Excute()
    {
        // Nothing happens until StartMoveLoop has set moveLoop and points.
        if (moveLoop)
        {
            if (doBreakTime > 0)
            {
                doBreakTime -= Time.deltaTime;
                if (doBreakTime < 0)
                {
                    ObjectEntity playerObj = BattlefieldUnitsMgr.Inst.PlayerObjectEntity;
                    //如果玩家靠近，则继续停
                    if (playerObj != null)
                    {
                        float distSqr = (playerObj.EntityTrans.position - entity.AITrans.position).sqrMagnitude;

                        // A squared distance under 50 means the player is within about 7.07 units,
                        // which restarts a two-second wait instead of moving on.
                        if (distSqr < 50)
                        {
                            doBreakTime = 2;
                        }
                    }
                    // Still negative only if the player check did not refill the wait, so the tank
                    // advances to the next waypoint.
                    if (doBreakTime < 0)
                    {
                        nextPointIdx++;
                        nextPointIdx = nextPointIdx % points.Count;
                        MoveToNextPoint();
                    }
                }
            }
            else
            {
                // Arrival is detected as not moving while not paused. This branch also starts the
                // first two-second pause right after StartMoveLoop.
                if (!entity.MoveControl.IsMoving)
                {
                    doBreakTime = 2;
                }
            }
        }
        return true;
    }

    public void Exit()
    {
        stateMachine.AIEntity.OnCollisionEnterAction -= OnEventCollisionEnter;
        stateMachine.AIEntity.OnCollisionStayAction -= OnEventCollisionStay;
    }

    #endregion

    /// <summary>
    /// Rejects a null or empty list. It keeps a reference to the caller's list and does not start
    /// moving itself; the first move comes from Excute.
    /// </summary>
    public void StartMoveLoop(List<Vector3> points)
    {
        if (points == null || points.Count < 1)
        {
            Debugger.LogError("参数不合适!");
            return;
        }
        moveLoop = true;
        this.points = points;
        nextPointIdx = 0;
    }

    void MoveToNextPoint()
    {
        moveTargetPos = points[nextPointIdx];
        // The waypoint is passed through TerrainUtils.SearchTerrainSurface before being handed to
        // StartMove.
        moveTargetPos = TerrainUtils.SearchTerrainSurface(moveTargetPos);
        entity.MoveControl.StartMove(moveTargetPos, true);
    }

    /// <summary>
    /// Only tank contacts during movement or steering count. After the three-second wait, Excute
    /// advances the index, so the interrupted waypoint is skipped.
    /// </summary>
    void OnEventCollisionEnter(Collision collisionInfo)
    {
        if (AIUtils.IsTankObj(collisionInfo.gameObject))
        {
            if (entity.MoveControl.IsMoving || entity.SteerControl.IsSteering)
            {
                entity.SteerControl.StopSteer();
                entity.MoveControl.StopMove(false);
                doBreakTime = 3;

                DonotMoveByPush();
            }
        }
    }

    /// <summary>
    /// Repeats the enter handling so a lasting contact keeps the tank stopped and keeps resetting
    /// the wait to 3.
    /// </summary>
    void OnEventCollisionStay(Collision collisionInfo)
    {
        if (AIUtils.IsTankObj(collisionInfo.gameObject))
        {
            if (entity.MoveControl.IsMoving || entity.SteerControl.IsSteering)
            {
                entity.SteerControl.StopSteer();
                entity.MoveControl.StopMove(false);
                doBreakTime = 3;
                DonotMoveByPush();
            }
        }
    }

    void DonotMoveByPush()
    {
        // Clears the rigidbody velocity so the impact does not keep pushing the stopped tank.
        entity.TankControl.Rigid.velocity = Vector3.zero;
    }
}
