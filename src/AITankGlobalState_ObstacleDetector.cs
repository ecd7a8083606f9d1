/*
 * Global AI tank state that turns the tank's collisions into avoidance and targeting decisions.
 * Enter subscribes to the entity's collision callbacks and Exit removes them, so the handlers run
 * only while this state is active. Repeated near-touching contact with a building or an invisible
 * wall pushes the major state machine into building avoidance. Contact with another tank may
 * retarget, freeze, side-step or idle the tank. Excute runs every tick to clear the short-lived
 * InCrowd flag and to forget building contacts older than two seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class AITankGlobalState_ObstacleDetector : IAITankState, IAIBasicState
{
    #region 接口实现
    private AITankStateMachine stateMachine;
    public AITankStateType StateType
    {
        get { return AITankStateType.ObstacleDetector; }
    }

    public int Substep { get; private set; }
    public void Enter(AITankEntity entity)
    {
        this.entity = entity;
        this.stateMachine = entity.MajorStateMachine;
        stateMachine.AIEntity.OnCollisionEnterAction += OnEventCollisionEnter;
        stateMachine.AIEntity.OnCollisionStayAction += OnEventCollisionStay;
        stateMachine.AIEntity.OnCollisionExitAction += OnEventCollisionExit;
        // Reset so that a stale release frame or old building counts from an earlier activation
        // cannot carry over.
        this.releaseInCrowdFrame = 0;
        this.buildingCollisionInfoList.Clear();
        // Cached once. Stiff tanks never set InCrowd, and they freeze when a non-AI enemy bumps
        // them.
        this.isStiffly = entity.TankEntity.Proxy.TankFeature == TankFeature.Stiffly;
    }

    private void RecordBuildingCollision(Collision collisionInfo)
    {
        GameObject otherObj = collisionInfo.gameObject;
        // Only solid buildings and invisible walls count. Destructible objects and curbstones are
        // skipped just below.
        if (otherObj.layer != LayerMgr.Layer_Building && otherObj.layer != LayerMgr.Layer_InvisibleWall)
        {
            return;
        }
        if (otherObj.CompareTag("CanBeDestroyed"))
        {
            return;
        }
        if (otherObj.CompareTag("Curbstone"))
        {
            return;
        }
        if(collisionInfo.contacts.Length < 1)
        {
            return;
        }
        // A first contact point more than 0.1 apart is not treated as a real touch.
        if(UnityEngine.Mathf.Abs(collisionInfo.contacts[0].separation) > 0.1f)
        {
            return;
        }

        // One entry per touched object. Each recorded event raises count and refreshes time, so
        // the entry survives while contact continues.
        AITankCollisionInfo stateInfo = null;
        for (int i = 0; i < buildingCollisionInfoList.Count; i++)
        {
            AITankCollisionInfo s = buildingCollisionInfoList[i];
            if (s.otherObj == otherObj)
            {
                stateInfo = s;
                break;
            }
        }
        if (stateInfo == null)
        {
            stateInfo = new AITankCollisionInfo();
            stateInfo.otherObj = otherObj;
            stateInfo.count = 1;
            stateInfo.time = Time.time;
            buildingCollisionInfoList.Add(stateInfo);
        }
        else
        {
            stateInfo.count++;
            stateInfo.time = Time.time;
        }

        // Three recorded events on the same object ask for building avoidance, for example an
        // enter event followed by two stay events. Each event must come within two seconds of the
        // last, because older entries are pruned. The count is not reset, so every later event
        // tries again.
        if(stateInfo.count >= 3)
        {
            bool canEnter = true;
            AITankStateType curState = stateMachine.CurrentStateType;
            if (curState == AITankStateType.AvoidBuildingObstacle)   //已经在   进入这个状态的路上了 则不再进入 
            {
                AITankState_AvoidBuildingObstacle sdbg = stateMachine.CurrentState as AITankState_AvoidBuildingObstacle;
                if (sdbg != null)
                {
                    // Avoidance already under way is not entered again while it is preparing or
                    // during its first second of moving. After that, fresh contact enters it
                    // again.
                    if (sdbg.SubState == AITankState_AvoidBuildingObstacle.AvoidBuildingObstacleSubState.Prepare)
                    {
                        canEnter = false;
                    }
                    else if (sdbg.SubState == AITankState_AvoidBuildingObstacle.AvoidBuildingObstacleSubState.Moving && sdbg.SubStateSustain < 1.0f)
                    {
                        canEnter = false;
                    }
                }
            }
            else if (curState == AITankStateType.BreakAway)   //已经在   进入这个状态的路上了 则不再进入 
            {
                canEnter = false;
            }
            if(canEnter)
                entity.MajorStateMachine.EnterState(entity.InstanceState<AITankState_AvoidBuildingObstacle>());
        }
    }
    private void PruneBuildingCollision()
    {
        int i = 0;
        // Removes entries in place. The index only advances when the current entry is kept, so the
        // entry that shifts into slot i is checked next.
        while (i < buildingCollisionInfoList.Count)
        {
            if (Time.time - buildingCollisionInfoList[i].time > 2.0f)
            {
                buildingCollisionInfoList.RemoveAt(i);
            }
            else{
                i++;
            }
        }
    }

    public bool Excute()
    {

        // InCrowd stays true until two frames after the last tank contact. A stay at frame 100
        // sets the release frame to 102, and the flag clears at the first Excute on frame 103.
        if (Time.frameCount > releaseInCrowdFrame)
        {
            entity.InCrowd = false;
        }
        PruneBuildingCollision();
        return true;
    }

    public void Exit()
    {
        stateMachine.AIEntity.OnCollisionEnterAction -= OnEventCollisionEnter;
        stateMachine.AIEntity.OnCollisionStayAction -= OnEventCollisionStay;
        stateMachine.AIEntity.OnCollisionExitAction -= OnEventCollisionExit;
    }
    #endregion

    #region 私有

    private int releaseInCrowdFrame;
    private AITankEntity entity;
    private bool isStiffly;
    private List<AITankCollisionInfo> buildingCollisionInfoList = new List<AITankCollisionInfo>();
    /// <summary>
    /// Last handled time for each other tank's ActorNr, so each tank is handled at most once every
    /// 0.05 seconds. Entries are overwritten, not removed.
    /// </summary>
    private Dictionary<int, float> ignoreDic = new Dictionary<int, float>();

    /// <summary>
    /// Fires every physics step while touching. It counts building contact and, for tanks,
    /// refreshes InCrowd and cancels push motion.
    /// </summary>
    void OnEventCollisionStay(Collision collisionInfo)
    {
        RecordBuildingCollision(collisionInfo);
        if (AIUtils.IsTankObj(collisionInfo.gameObject))
        {
            if (!isStiffly)
            {
                releaseInCrowdFrame = Time.frameCount + 2;
                entity.InCrowd = true;
            }
            DonotMoveByPush();
        }
    }

    void OnEventCollisionEnter(Collision collisionInfo)
    {
        // Tank collision decisions run only on first contact, not while the contact lasts.
        if (AIUtils.IsTankObj(collisionInfo.gameObject))
        {
            CheckTankCollision(collisionInfo);
            DonotMoveByPush();
        }
        RecordBuildingCollision(collisionInfo);  
    }

    /// <summary>
    /// In Idle or AvoidObstaclePending the tank should stand still, so velocity gained from being
    /// pushed is cancelled.
    /// </summary>
    void DonotMoveByPush()
    {
        AITankStateType curStateType = stateMachine.CurrentStateType;
        if (curStateType == AITankStateType.Idle || curStateType == AITankStateType.AvoidObstaclePending)
        {
            entity.TankControl.Rigid.velocity = Vector3.zero;
        }
    }

    void OnEventCollisionExit(Collision collisionInfo)
    {

    }

    void CheckTankCollision(Collision info)
    {
        // The other tank is found through the EntityBooter on its root. Colliders without one are
        // ignored.
        EntityBooter otherEntityBooter = info.transform.root.GetComponent<EntityBooter>();
        if (otherEntityBooter == null)
        {
            return;
        }
        AITankStateType curState = stateMachine.CurrentStateType;
        AITankEntity self = stateMachine.AIEntity;
#region 控制发生碰撞频次在每个对象每0.05秒只处理一次
        float lastIgnoreTime = 0;
        int otherId = otherEntityBooter.Entity.Proxy.ActorNr;
        int selfId = self.TankEntity.Proxy.ActorNr;
        if (ignoreDic.TryGetValue(otherId, out lastIgnoreTime) && Time.time - lastIgnoreTime < 0.05f)
        {
            return;
        }

        ignoreDic[otherId] = Time.time;

#endregion
        HandleTargetOnTankCollision(self, otherEntityBooter.Entity);

        bool isAI = otherEntityBooter.Entity.Proxy.IsAI; 
        // A stiff tank bumped by a non-AI enemy switches to StifflyByTankCollision and goes no
        // further.
        if (isStiffly && !isAI)
        {
            if (self.IsEnemy(otherEntityBooter.Entity))
            {
                if (curState != AITankStateType.StifflyByTankCollision)
                {
                    AITankState_StifflyByTankCollision to = self.InstanceState<AITankState_StifflyByTankCollision>();
                    self.MajorStateMachine.EnterState(to);
                }
                return;
            }
        }

        // Between two AI tanks, only the one with the higher ActorNr runs the shared pair
        // handling.
        if (isAI && otherId < selfId)
        {
            AITankEntity otherAITankEntity = MonoSingleton<AIMgr>.Inst.GetAITankEntity(otherEntityBooter.Entity);
            if (otherAITankEntity != null)
            {
                MonoSingleton<AIMgr>.Inst.PostProcessingAICollisionAI(self, otherAITankEntity);
            }
        }
        if (curState == AITankStateType.AvoidObstaclePending) //防止两辆坦克同时进入pending导致永久等待
        {
            return;
        }

        // A tank that hits another tank while already side-stepping drops to pending instead of
        // choosing a new side-step.
        if (curState == AITankStateType.AvoidObstacle)
        {
            AITankState_AvoidObstaclePending pending3 = self.InstanceState<AITankState_AvoidObstaclePending>();
            self.MajorStateMachine.EnterState(pending3);
            return;
        }
              
        bool avoidTank = false;
        if (isAI)
        {
            // Between AI tanks, the yielding side alternates every five seconds. At Time.time 7.3,
            // 7/5 = 1 is odd, so the lower ActorNr avoids. At 12.0, 12/5 = 2 is even, so the
            // higher ActorNr avoids. Against a non-AI tank it is a coin toss.
            if (((int)Time.time / 5) % 2 == 0)
            {
                avoidTank = otherId < selfId;
            }
            else
            {
                avoidTank = otherId > selfId;
            }
        }
        else
        {
            avoidTank = Random.Range(0, 100) < 50 ? true : false;
        }

        // The tank that does not avoid waits in Idle.
        if (!avoidTank)
        {
            AITankState_Idle pending2 = self.InstanceState<AITankState_Idle>();
            self.MajorStateMachine.EnterState(pending2);
            return;
        }

        bool findRight = true;
        Vector3 contactPoint = info.contacts[0].point;
        Vector3 selfPos = self.AITrans.position;
        // True when the contact lies in front of the tank. The side-step then goes backwards
        // (rotated 180 degrees), otherwise forwards, and the flag is passed to AvoidObstacle.Init.
        bool orientRight = Vector3.Dot(self.AITrans.forward, contactPoint - selfPos) > 0 ? true : false;

        float oriention = orientRight ? 180 : 0;
        bool dir = orientRight ? true : false;

        float length = self.TankApproximatelySize.z;
        // The step distance is random between half and one and a half tank lengths, for example 3
        // to 9 for a length of 6.
        float pandingLen = Random.Range(length * 0.5f, length * 1.5f);

        Vector3 checkDir = self.AITrans.forward;
        int layerMask = (int)LayerMgr.LayerMask_Tank | (int)LayerMgr.LayerMask_Building | (int)LayerMgr.LayerMask_InvisibleWall;

        Vector3 moveDir = MathUtil.RotateVector3(checkDir, self.AITrans.up, oriention);

        float xLength = self.TankApproximatelySize.x;
        RaycastHit hit;
        // Rays start from the centre and from both side edges, half the width out, along the move
        // direction. Any tank, building or invisible wall within the step length rules the step
        // out.
        Vector3[] rayPosList =  new Vector3[]
        {
            selfPos,
            selfPos + self.AITrans.right * xLength * 0.5f,
            selfPos + self.AITrans.right * -xLength * 0.5f
        };

        for (int i = 0; i < rayPosList.Length; i++)
        {
            Ray ray = new Ray(rayPosList[i], moveDir);
            if (Physics.Raycast(ray, out hit, pandingLen, layerMask))
            {
                findRight = false;
                break;
            }
        }

        Vector3 desPos = selfPos;

        NavMeshHit hitInfo = default(NavMeshHit);

        if(findRight)
        {
            desPos = selfPos + moveDir.normalized * pandingLen;
            // The destination is snapped to the terrain surface and must also be reachable in a
            // straight line on the NavMesh.
            desPos = TerrainUtils.SearchTerrainSurface(desPos);
            bool hited = NavMesh.Raycast(selfPos, desPos, out hitInfo, NavMesh.AllAreas);
            if (hited)
            {
                findRight = false;
            }
        }

        // A clear step enters AvoidObstacle toward it. Otherwise the tank waits in
        // AvoidObstaclePending.
        if (findRight)
        {
            AITankState_AvoidObstacle to = self.InstanceState<AITankState_AvoidObstacle>();
            to.Init(desPos, dir);
            self.MajorStateMachine.EnterState(to);
        }
        else
        {
            AITankState_AvoidObstaclePending pending = self.InstanceState<AITankState_AvoidObstaclePending>();
            self.MajorStateMachine.EnterState(pending);
        }
    }
    private void HandleTargetOnTankCollision(AITankEntity aiEntity, ObjectEntity otherObject)
    {
        if (otherObject== null || aiEntity == null)
        {
            return;
        }

        if(!aiEntity.IsEnemy(otherObject))
        {
            return;
        }

        // Only enemies matter here. With a different current target, the tank switches with chance
        // other/current − 1: scores of 0.9 and 0.6 give 0.5, and a hit tank scoring no higher
        // never wins. A current score of about 0 always switches, and with no target the hit tank
        // is taken.
        if (aiEntity.HasTarget)
        {
            if (otherObject != aiEntity.AttackTargetEntity)
            {
                float otherProb = AITankEntity.CalcTargetWeight(aiEntity, otherObject);
                float currentProb = AITankEntity.CalcTargetWeight(aiEntity, aiEntity.AttackTargetEntity);
                bool switchTarget = false;
                if (Mathf.Approximately(currentProb, 0))
                {
                    switchTarget = true;
                }
                else
                {
                    float probToSwitch = (otherProb / currentProb - 1);
                    float randomProb = UnityEngine.Random.Range(0.0f, 1.0f);
                    if (randomProb < probToSwitch)
                    {
                        switchTarget = true;
                    }
                }
                if (switchTarget)
                {
                    aiEntity.SetAttackTarget(otherObject);
                }
            }

        }
        else
        {
            aiEntity.SetAttackTarget(otherObject);
        }
    }
    #endregion
}
