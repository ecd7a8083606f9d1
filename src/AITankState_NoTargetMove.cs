/*
 * Keeps a tank that has no target wandering. On entry it picks a point 50 to 100 units away,
 * biased toward the world origin when the tank is far from it, then starts moving there, idles the
 * turret and sets a 16 to 24 second limit. Excute hands control back to the state machine as soon
 * as a target appears, the move stops, or the limit passes.
 */
using UnityEngine;

public class AITankState_NoTargetMove : IAITankState, IAIBasicState
{
    private AITankEntity entity;

    private float enterStateTime;
    private float sustain;
    private float exitTime;

    public AITankState_NoTargetMove()
    {

    }

    public AITankStateType StateType
    {
        get { return AITankStateType.NoTargetMove; }
    }

    public int Substep { get; private set; }

    public void Enter(AITankEntity entity)
    {
        AITankStateMachine stateMachine = entity.MajorStateMachine;
        this.entity = entity;

        FindGoodPointAndMoveTo();


        stateMachine.TurretStateMachine.EnterState(entity.InstanceState<AITankTurretState_Idle>());
        enterStateTime = UnityEngine.Time.time;
        sustain = UnityEngine.Random.Range(16f, 24f);
        exitTime = enterStateTime + sustain;

        //防止Enter中直接退出时会忘记处理的问题。在Enter中尝试退出时，都需要清理此字段
        entity.IgnoreStateList.Clear();
    }

    public bool Excute()
    {
        if(entity.HasTarget)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        if (!entity.MoveControl.IsMoving)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }

        //倘若还处于一般性状态超过时间  退出一般性状态
        if (UnityEngine.Time.time > exitTime)
        {
            entity.MajorStateMachine.ReselectState();
            return false;
        }
        return true;
    }

    public void Exit()
    {

    }

    private void FindGoodPointAndMoveTo()
    {


        //现在放弃了这种有目标状态的在多数情况也找目标的传统，预设战斗场景里没有什么便于找到目标的地点，与其浪费那么大量性能不如做一个低算力规则。
        //比如永远朝着中央地点行进。本状态中不管有没有目标，都认为没有。会用寻找点靠近中央（0，0）点的模式以形成“寻找目标”。
        //固定概率的本状态都会寻找点向靠近（0，0）点的方向走。距离越远概率加成越大。目前策略是0-75m概率为0，75m-175m概率线性增至100%。

        Vector3 curPos = entity.AITrans.position;//坦克本身的位置
        Vector3 centPos = Vector3.zero;//中心位置以零点衡量

        Vector3 forward = entity.AITrans.forward;//该坦克对象本身朝向

        // Copying the tank's height onto the centre keeps the distance and the direction
        // horizontal.
        centPos.y = curPos.y;

        Vector3 curToCentDir = centPos - curPos;//当前坦克指向中央圆点的直线方向
        float curToCentDis = curToCentDir.magnitude;//当前中心点离当前位置的距离

        // For example, at 125 units from the origin the rate is (125 - 75) / 100 = 0.5, so about
        // half of entries head for the origin. At 200 units the raw value of 1.25 is clamped to 1.
        float rateOfForward = (curToCentDis - 75) / 100f;//离中央点越远 该比值越高 越可能逼迫他朝向原点

        rateOfForward = Mathf.Clamp01(rateOfForward);

        float randomRate = UnityEngine.Random.Range(0f, 1f);
        bool isRateWin = randomRate < rateOfForward;


        //判断是否获得了想要朝着以原点为终点的
        if (isRateWin)
        {
            forward = curToCentDir.normalized;
        }

        //候选出可行潜在终点
        Vector3 candidateMovePoint = Vector3.zero;
        bool ifFoundCandidateMovePoint = false;
        // Up to five tries, each with a random distance and a heading within 45 degrees either
        // side of the chosen forward. The loop stops at the first terrain-snapped point that lies
        // in a valid navigation area.
        for (int i = 0; i < 5; i++)
        {
            float detectDis = UnityEngine.Random.Range(50f, 100f);
            Vector3 candidateForward = MathUtil.RotateVector3(forward, entity.AITrans.up, UnityEngine.Random.Range(-45f, 45f));

            candidateMovePoint = curPos + candidateForward.normalized * detectDis;
            candidateMovePoint = TerrainUtils.SearchTerrainSurface(candidateMovePoint);

            bool isValidDest = TerrainUtils.IsInValidNavArea(candidateMovePoint);
            if (isValidDest)
            {
                ifFoundCandidateMovePoint = true;
                break;
            }
        }


        //倘若产生候选落点的过程成功 则走
        if (ifFoundCandidateMovePoint)
        {
            entity.MoveControl.StartMove(candidateMovePoint, false);
        }
        else//倘若失败，是因为随机不足则重新随机进行
        {
            // The fallback offsets x by 30 to 49 units and z by -50 to 49. The int overload of
            // Random.Range excludes its upper bound, so the x sign is positive only for draws of
            // 51 to 99.
            for (int i = 0; i < 5; i++)
            {
                candidateMovePoint = curPos;

                candidateMovePoint.x += UnityEngine.Random.Range(30, 50) * (UnityEngine.Random.Range(0, 100) > 50 ? 1 : -1);
                candidateMovePoint.z += UnityEngine.Random.Range(-50, 50);

                candidateMovePoint = TerrainUtils.SearchTerrainSurface(candidateMovePoint);

                bool isValidDest = TerrainUtils.IsInValidNavArea(candidateMovePoint);
                if (isValidDest)
                {
                    break;
                }
            }


            // This runs even if none of the five fallback points was valid; in that case the last
            // point tried is used.
            entity.MoveControl.StartMove(candidateMovePoint, false);
        }
    }
}
