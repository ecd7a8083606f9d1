/*
 * Runs a cover-and-peek attack on the tank's target, using a shield point and an attack point
 * supplied by the tactic area manager. The first Excute after Enter requests that pair, blocks the
 * attack point's area and starts the move to cover. Excute then advances a step counter: 1 moves
 * to cover; 2 waits in cover until fire cooldown ends or 10 seconds pass; 3 drives to the attack
 * point until a shot or 15 seconds; 4 orders the drive back; 5 waits for that move to end. Once a
 * second it checks that the cover or the attack line still holds, and reselects if not. The whole
 * state lasts 20 to 40 seconds.
 */
using UnityEngine;
using System;
using Debug=UnityEngine.Debug;

public class AITankState_Tactic : IAITankState, IAIBasicState
{
    private AITankEntity entity;

    private float sustain;
    private float enterStateTime;

    private int step;

    private float waitFireTime;
    private float enterStepTime;

    private Vector3 shieldPoint;
    private Vector3 attackPoint;

    private Vector3 shieldPointSurf;
    private Vector3 attackPointSurf;

    /// <summary>
    /// A single output object that TryFindTacticData fills on every entry.
    /// </summary>
    private AIFindTacticDataDetail findAreaDetail = new AIFindTacticDataDetail();

    float lastVerifyTime;

    public bool isDebug;

    private bool isFirstExcuteAfterEnter;

    public AITankState_Tactic()
    {
    }

    public AITankStateType StateType
    {
        get { return AITankStateType.Tactic; }
    }

    public int Substep { get { return step; } }

    public void Enter(AITankEntity entity)
    {
        AITankStateMachine stateMachine = entity.MajorStateMachine;
        this.entity = entity;
        enterStateTime = UnityEngine.Time.time;
        sustain = UnityEngine.Random.Range(20f, 40f);

        step = 0;
        lastVerifyTime = UnityEngine.Time.time;

        isFirstExcuteAfterEnter = true;
    }

    /// <summary>
    /// Also stamps the step start time, which the 10 and 15 second step timeouts measure from.
    /// </summary>
    private void EnterStep(int value)
    {
        step = value;
        enterStepTime = UnityEngine.Time.time;
    }

    private void FirstExcuteAfterEnter()
    {
        AITankStateMachine stateMachine = entity.MajorStateMachine;
        if (!MonoSingleton<AITacticAreaMgr>.Exist())
        {
            entity.MajorStateMachine.ReselectState();
            return;
        }


        if (!entity.HasTarget)
        {
            entity.MajorStateMachine.ReselectState();
            return;
        }


        // The target's and the tank's positions are passed in, and the result lands in
        // findAreaDetail.
        MonoSingleton<AITacticAreaMgr>.Inst.TryFindTacticData(entity, entity.AttackTarget.position, entity.AITrans.position, findAreaDetail);

        if (findAreaDetail.findSuccess)
        {
            attackPoint = findAreaDetail.attackPoint;
            shieldPoint = findAreaDetail.shieldPoint;
            MonoSingleton<AITacticAreaMgr>.Inst.BlockTacticArea(findAreaDetail.attackPointId, 5f);

            EnterStep(1);

            shieldPointSurf = TerrainUtils.SearchTerrainSurface(shieldPoint);

            // For example, a shield point 15 units away gives 225, which is under 400, so the
            // close-range path-following drive is used.
            float shiledPoint2Distance = (shieldPoint - entity.AITrans.position).sqrMagnitude;

            //倘若距离掩体位置比较小 则使用寻路辅助功能 否则 直接递交地点
            if (shiledPoint2Distance > 20 * 20)
            {
                entity.MoveControl.StartMove(shieldPointSurf, false);
            }
            else
            {
                entity.MoveControl.ResetNavigator();
                entity.MoveControl.StartMoveDriveDirectionDependOnPath(shieldPointSurf);
            }
            

            // A successful start clears the ignore list; a failed one adds this state to it and
            // reselects.
            stateMachine.AIEntity.IgnoreStateList.Clear();
        }
        else
        {
            stateMachine.AIEntity.IgnoreStateList.Add(StateType);
            entity.MajorStateMachine.ReselectState();
        }
    }

    public bool Excute()
    {
        if (isFirstExcuteAfterEnter)
        {
            isFirstExcuteAfterEnter = false;
            FirstExcuteAfterEnter();
            return false;
        }

        if (UnityEngine.Time.time - enterStateTime > sustain)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        if (!entity.HasTarget)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        entity.MajorStateMachine.TurretStateMachine.UpdateAimTarget();


        //战术内容的自检
        if (UnityEngine.Time.time - lastVerifyTime > 1)
        {
            lastVerifyTime = UnityEngine.Time.time;

            int layerMask = (int)LayerMgr.LayerMask_Environment;

            if (step == 1 || step == 4)//检测掩体是否可用
            {

                // In steps 1 and 4 the shield point fails in two cases: another tank is within 5
                // units of it, or the line from the target to it has no environment hit or hits
                // only an object tagged CanBeDestroyed.
                bool isValid = true;

                bool hasTargetTank = BattlefieldUnitsMgr.Exist() ? BattlefieldUnitsMgr.Inst.IsAnybodyNearPosition(shieldPoint,5f, entity.TankEntity) : false;
                if(hasTargetTank)
                {
                    isValid = false;
                }

                if(isValid)
                {
                    Vector3 dest_c = entity.AttackTarget.position;
                    Vector3 c_self = shieldPoint - dest_c;
                    float c_self_dis = c_self.magnitude;

                    RaycastHit hitInfo;
                    bool isOutSide=false;
                    if (Physics.Raycast(dest_c, c_self, out hitInfo, c_self_dis, layerMask))
                    {
                        if(!hitInfo.transform.gameObject.CompareTag("CanBeDestroyed"))
                        {
                            isOutSide=true;
                        }
                    }

                    if(!isOutSide)
                    {
                        isValid = false;
                    }
                }


                if(!isValid)
                {
                    entity.MajorStateMachine.ReselectState();
                    return false;
                }
            }
            else if(step == 2 || step == 3)
            {
                Vector3 a_c = entity.AttackTarget.position - attackPoint;
                if (Physics.Raycast(attackPoint, a_c, a_c.magnitude, layerMask))
                {
                    entity.MajorStateMachine.ReselectState();
                    return false;
                }
            }
        }


        //自动战术的经过
        //掩体移动
        if (step == 1)
        {
            //倘若在掩体位置 就看看有没有发现
            Vector3 cur = entity.AITrans.position;
            // Matching heights makes the arrival test horizontal; a squared distance under 1 means
            // within 1 unit.
            cur.y = shieldPoint.y;

            //距离
            bool isApproximatelySamePoint = (cur - shieldPoint).sqrMagnitude < 1;
            if (isApproximatelySamePoint)
            {
                // If CheckIfTargetCanSeeMe returns true on arrival, the state ends before step 2.
                if (CheckIfTargetCanSeeMe())
                {
                    entity.MajorStateMachine.ReselectState();
                    return false;
                }

                //倘若已经到达掩体 进入下一步
                EnterStep(2);
            }
        }
        //掩体准备攻击
        else if (step == 2)//根据是否发射出了炮弹
        {
            //至少需要： 炮台对准了 同时开火风控在，倘若时间超过预估的最大踟蹰时间
            bool isBreakWait = false;

            // Step 2 ends when IsFireCoolingFinished is true or after 10 seconds in this step.
            bool isFired = entity.IsFireCoolingFinished();
            if (isFired)
            {
                isBreakWait = true;
            }
            else if (UnityEngine.Time.time - enterStepTime > 10)
            {
                isBreakWait = true;
            }


            if (isBreakWait)
            {
                EnterStep(3);

                attackPointSurf = TerrainUtils.SearchTerrainSurface(attackPoint);


                // Step 3 resets the navigator, drives toward the terrain-snapped attack point, and
                // subscribes OnAIFire, which Exit removes.
                entity.MoveControl.ResetNavigator();
                entity.MoveControl.StartMoveDriveDirectionDependOnPath(attackPointSurf);

                entity.OnFireEvent += OnAIFire;
            }
        }
        //攻击掩体移动
        else if (step == 3)
        {
            //因为在攻击的时候很多时候炮弹比较大，很多时候检测开火了依然是允许射击的、所以会直接取消射击。
            //那样容易变回第2环节，所以强制绑定逻辑

            if (UnityEngine.Time.time - enterStepTime > 15)//超时
            {
                EnterStep(4);
            }
        }
        //非掩体准备攻击
        else if (step == 4)
        {
            // Step 4 issues the drive back to the shield point once and goes straight to step 5.
            entity.MoveControl.ResetNavigator();
            entity.MoveControl.StartMoveDriveDirectionDependOnPath(shieldPointSurf);

            EnterStep(5);
        }
        //非掩体下警戒
        else if (step == 5)
        {
            // Step 5 reselects once the move ends, though Excute still returns true on that tick.
            if(!entity.MoveControl.IsMoving)
            {
                entity.MajorStateMachine.ReselectState();
            }
        }

        return true;
    }

    /// <summary>
    /// Returns true when any aim part of the tank has no environment collider on its line from the
    /// target; the tank's own transform is used when there is no AimArea. Returns false when there
    /// is no target.
    /// </summary>
    private bool CheckIfTargetCanSeeMe()
    {
        //倘若没有目标 目标密端化
        if (!entity.HasTarget)
        {
            return false;
        }


        bool isCovered = false;

        //站在掩体上看目标 看看是不是特别近就可以解决了
        AimArea aimArea = entity.TankEntity.AimArea;
        Transform[] tankPartList = aimArea != null ? aimArea.AimTarget : new Transform[1] { entity.AITrans };


        Vector3 targetPos = entity.AttackTarget.position;
        int layerMask = (int)LayerMgr.LayerMask_Environment;
        int carLayerMask = (int)LayerMgr.LayerMask_Tank;



        for (int i = 0; i < tankPartList.Length; i++)
        {
            Vector3 partPos = tankPartList[i].position;
            Vector3 dir = partPos - targetPos;
            float distance = (partPos - targetPos).magnitude;
            if (!Physics.Raycast(targetPos, dir, distance, layerMask))
            {
                isCovered = true;
                break;
            }
        }

        return isCovered;
    }

    public void Exit()
    {
        entity.OnFireEvent -= OnAIFire;


        // In debug mode, DebugEnterThisState is scheduled through InvokeDelayRealTime with 0.5. It
        // re-enters this state only if another state is current by then.
        if (isDebug)
        {
            MonoSingletonAC<PelraRix.Invoker>.Inst.InvokeDelayRealTime(DebugEnterThisState, 0.5f, 0);
        }

    }

    /// <summary>
    /// Only step 3 advances on a shot; shots in other steps are ignored.
    /// </summary>
    public void OnAIFire()
    {
        if (step == 3)
        {
            EnterStep(4);
        }
    }

    void DebugEnterThisState()
    {
        //自动检查
        if (entity.MajorStateMachine.CurrentStateType != AITankStateType.Tactic)
        {
            entity.MajorStateMachine.EnterState(entity.InstanceState<AITankState_Tactic>());
        }
    }
}
