/*
 * Sends an exposed tank to a tactic-area shield point that every relevant enemy's line of sight is
 * blocked from, for 20 to 40 seconds. The search runs on the first Excute after Enter. It runs
 * again from the once-a-second check when the tank is within 20 units of the point and the point
 * has lost its cover. Enemies come from CollectRelativeEnemy: in PK mode these are members for
 * which IsEnemyAttackMeInPeriod holds, and otherwise every member that is not a teammate. Substep
 * becomes 1 once a point is chosen and returns to 0 on Exit; a failed search adds this state to
 * the ignore list and reselects.
 */
using UnityEngine;
using System.Collections.Generic;

public class AITankState_SeekShelter : IAITankState, IAIBasicState
{
    private AITankEntity entity;
    private float sustain;
    private float enterStateTime;
    private Vector3 shieldPoint;
    /// <summary>
    /// Terrain-snapped copy of shieldPoint used as the move target; the cover checks use the raw
    /// point.
    /// </summary>
    private Vector3 shieldPointSurf;

    float lastVerifyTime;

    private bool isFirstExcuteAfterEnter;

    
    public AITankState_SeekShelter()
    {
    }

    public AITankStateType StateType
    {
        get { return AITankStateType.SeekShelter; }
    }

    public int Substep { get; private set; }

    public void Enter(AITankEntity entity)
    {
        AITankStateMachine stateMachine = entity.MajorStateMachine;
        this.entity = entity;
        enterStateTime = UnityEngine.Time.time;
        sustain = UnityEngine.Random.Range(20f, 40f);

        Substep = 0;
        lastVerifyTime = UnityEngine.Time.time;

        isFirstExcuteAfterEnter = true;
    }


    /// <summary>
    /// Gathers shield points that pass the distance and cover tests, shuffles them, then picks one
    /// by distance band. Returns whether a point was found. On success it starts the move and
    /// clears the ignore list; on failure it ignores this state and reselects.
    /// </summary>
    private bool TryFindShieldPoint()
    {
        List<AITacticArea> areaList =  MonoSingleton<AITacticAreaMgr>.Inst.AreaList;

        int layerMask = (int)LayerMgr.LayerMask_Environment;

        //找到所有敌方和备选列表，目的是寻找到避免被这些目标看到的点就是掩体点
        List<ObjectEntity> relativeEnemyList = CollectRelativeEnemy();

        //冗余点中可行的点列表
        List<Vector3> candidateList = new List<Vector3>();

        Vector3 curPos = entity.AITrans.position;

        //冗余点对象筛查 可行解的产生
        for (int i = 0; i < areaList.Count; i++)
        {
            List<Vector3> shieldPostList = areaList[i].ShieldPoints;

            for (int j = 0; j < shieldPostList.Count; j++)
            {
                Vector3 tmpCandidatePoint = shieldPostList[j];

                bool isTmpPointValid = true;

                //倘若离自己太远 则不考虑
                if ((tmpCandidatePoint - curPos).sqrMagnitude < 200 * 200)
                {
                    // With an empty enemy list this loop does not run, so every point within 200
                    // units is accepted.
                    for (int k = 0; k < relativeEnemyList.Count; k++)
                    {
                        ObjectEntity enemy = relativeEnemyList[k];

                        Vector3 enemyPos = enemy.EntityTrans.position;
                        Vector3 enemyToCandidateVector = tmpCandidatePoint - enemyPos;


                        // Any enemy more than 100 units from the point rejects it; for example, an
                        // enemy 110 units away gives 12100, which exceeds 10000.
                        if (enemyToCandidateVector.sqrMagnitude > 10000)
                        {
                            isTmpPointValid = false;
                            break;
                        }

                        //倘若攻击方向直线上没有视野遮挡则不考虑候选
                        float enemyToCandidateDistance = enemyToCandidateVector.magnitude;
                        // A point counts as cover only if an environment collider lies between
                        // this enemy and the point.
                        if (!Physics.Raycast(enemyPos, enemyToCandidateVector, enemyToCandidateDistance, layerMask))
                        {
                            isTmpPointValid = false;
                            break;
                        }
                    }
                }
                else
                {
                    isTmpPointValid = false;
                }



                if (isTmpPointValid)
                {
                    //有效点则加入有效池
                    candidateList.Add(tmpCandidatePoint);
                }
            }
        }



        //判断有效终点为空则直接不找了
        bool found = false;
        Vector3 chooseDest = Vector3.zero;

        if (candidateList.Count > 0)
        {
            //最后寻找最优：从有效解中寻找“最近”的解：编码是，随机现有的可行解，把第0位放到他上面：决定了每次调度可行列表都是随机的
            for (int i = 0; i < candidateList.Count; i++)
            {
                // Swapping each slot with a random one makes the choice inside each distance band
                // random.
                int others = Random.Range(0, candidateList.Count);//随机下一个交换位置
                Vector3 tmpPos = candidateList[i];
                candidateList[i] = candidateList[others];
                candidateList[others] = tmpPos;
            }

            // The shuffled list is scanned for a point under 100 units, then under 150, then under
            // 200, so a nearer band wins. Every candidate is already under 200, so the last band
            // always finds one.
            float[] lengthList = new float[] { 100f, 150f, 200f };
            for (int k = 0; k < lengthList.Length; k++)
            {
                for (int i = 0; i < candidateList.Count; i++)
                {
                    Vector3 tmpPos = candidateList[i];
                    bool isInDistance = (tmpPos - curPos).sqrMagnitude < lengthList[k] * lengthList[k];

                    if (isInDistance)
                    {
                        found = true;
                        chooseDest = tmpPos;
                        break;
                    }
                }

                if (found)
                {
                    break;
                }
            }
        }






        if (found)
        {
            //倘若范围内有可行点
            shieldPoint = chooseDest;
            shieldPointSurf = TerrainUtils.SearchTerrainSurface(shieldPoint);

            //进入寻找掩体阶段的准备
            entity.MoveControl.StartMove(shieldPointSurf, false);
            // Substep 1 marks that a shelter is being approached.
            EnterStep(1);

            entity.IgnoreStateList.Clear();
        }
        else
        {
            //找不到不干了就
            entity.MajorStateMachine.AIEntity.IgnoreStateList.Add(StateType);
            entity.MajorStateMachine.ReselectState();
        }

        return found;
    }


    private void EnterStep(int value)
    {
        Substep = value;
    }

    /// <summary>
    /// Without a tactic area manager the state reselects without searching.
    /// </summary>
    private void FirstExcuteAfterEnter()
    {
        if (!MonoSingleton<AITacticAreaMgr>.Exist())
        {
            entity.MajorStateMachine.ReselectState();
            return;
        }

        TryFindShieldPoint();
    }



    public bool Excute()
    {
        if (isFirstExcuteAfterEnter)
        {
            isFirstExcuteAfterEnter = false;
            FirstExcuteAfterEnter();
            return false;
        }

        if (UnityEngine.Time.time - enterStateTime > sustain)//自然衰减
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        if (entity.HasTarget)
        {
            entity.MajorStateMachine.TurretStateMachine.UpdateAimTarget();
        }

        if (!entity.TankEntity.IsExposed)//倘若条件非满足 退出重新选择
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }



        if (UnityEngine.Time.time - lastVerifyTime > 1)
        {
            lastVerifyTime = UnityEngine.Time.time;
            CheckIfShieldPointValid();
        }





        return true;
    }


    /// <summary>
    /// Runs the same enemy cover test as the search, casting from the point toward each enemy, but
    /// only when the tank is within 20 units of the current point. A failed test starts a new
    /// search, which may reselect the state.
    /// </summary>
    private void CheckIfShieldPointValid()
    {
        int layerMask = (int)LayerMgr.LayerMask_Environment;

        Vector3 curPos = entity.AITrans.position;


        // 20 units is 400 when squared; for example, at 25 units (625) the method returns without
        // checking.
        if((curPos-shieldPoint).sqrMagnitude>20*20)
        {
            return;
        }



        //找到所有敌方和备选列表，目的是寻找到避免被这些目标看到的点就是掩体点
        List<ObjectEntity> relativeEnemyList = CollectRelativeEnemy();



        //找出的点是否仍有效
        bool isValid = true;


        for (int k = 0; k < relativeEnemyList.Count; k++)
        {
            ObjectEntity enemy = relativeEnemyList[k];

            Vector3 enemyPos = enemy.EntityTrans.position;
            Vector3 candidateToEnemyVector = enemyPos - shieldPoint;


            if (candidateToEnemyVector.sqrMagnitude > 10000)
            {
                isValid = false;
                break;
            }

            //倘若攻击方向直线上没有视野遮挡则不考虑候选
            float candidateToEnemyDistance = candidateToEnemyVector.magnitude;
            if (!Physics.Raycast(shieldPoint, candidateToEnemyVector, candidateToEnemyDistance, layerMask))
            {
                isValid = false;
                break;
            }
        }


        if (!isValid)
        {
            TryFindShieldPoint();
        }

    }

    /// <summary>
    /// Builds a new list on every call from all alive members, leaving out this tank.
    /// </summary>
    private List<ObjectEntity> CollectRelativeEnemy()
    {
        Camp tankCap = entity.TankEntity.Proxy.Camp;

        List<ObjectEntity> allMemberList = BattlefieldUnitsMgr.Inst.AllAliveMembers;

        List<ObjectEntity> enemyList = new List<ObjectEntity>();
        for (int i = 0; i < allMemberList.Count; i++)
        {
            ObjectEntity member = allMemberList[i];

            //遍历的对象必须不是自己
            if (member == entity.TankEntity)
            {
                continue;
            }


            //遍历的对象必须和自己是敌对关系
            if (MonoSingleton<GameRoomMgr>.Exist() && (byte)MonoSingleton<GameRoomMgr>.Inst.GameMode == (byte)ENUM_GameMode.PK)
            {
                if(entity.IsEnemyAttackMeInPeriod(member.Proxy.ActorNr))
                {
                    enemyList.Add(member);
                }
            }
            else if (!GameRoomMgr.IsTeammate(tankCap, member.Proxy.Camp))
            {
                enemyList.Add(member);
            }
        }

        return enemyList;
    }








    public void Exit()
    {
        // Resets Substep so the next entry starts from step 0.
        EnterStep(0);
    }
}
