/*
 * Turret state machine that keeps the turret aiming through a reused AimPos state. The aim comes
 * either from a periodic target search or from a given position.
 */
using UnityEngine;

public class AITankTurretStateMachine : AITankSimpleStateMachine
{
    /// <summary>
    /// Each instance takes the next counter value as its phase, so searches by different tanks fall
    /// on different frames. With phase 2 and an interval of 6, searches run at frames 2, 8 and 14.
    /// </summary>
    private static int BalancingFrameIdx = 0;
    private int mBalancingFrameIdx;
    public AITankTurretStateMachine(AITankEntity entity)
        :base(entity)
    {
        ++BalancingFrameIdx;
        mBalancingFrameIdx = BalancingFrameIdx;
    }

    public override void ClearAllState()
    {
        base.ClearAllState();
        // Drops the followed transform so it is no longer aimed at after the states are cleared.
        lastAimTrans = null;
    }

    /// <summary>
    /// 自动瞄准一个目标 这里每隔一定时间会自动瞄准一个目标
    /// </summary>
    public void UpdateAimTarget()
    {
        if ((Time.frameCount - mBalancingFrameIdx) % FindIntervalFrame == 0)
        {
            lastAimPos = Entity.FindAimTargetPos(out lastAimTrans);
        }
        // Between searches, a found transform is followed live. Otherwise the last searched
        // position is reused.
        UpdateToAimSpecifyPosState(lastAimTrans == null ? lastAimPos : lastAimTrans.position);
    }
    /// <summary>
    /// 炮塔瞄准一个指定位置
    /// </summary>
    /// <param name="targetPosition"></param>
    public void UpdateToAimSpecifyPosState(Vector3 targetPosition)
    {
        if (CurrentState is AITankTurretState_AimPos)
        {
            AITankTurretState_AimPos s = (AITankTurretState_AimPos)CurrentState;
            s.UpdateTarget(targetPosition);
        }
        else
        {
            AITankTurretState_AimPos to = Entity.InstanceState<AITankTurretState_AimPos>();
            to.UpdateTarget(targetPosition);
            EnterState(to);
        }
    }

    private Vector3 lastAimPos;
    private Transform lastAimTrans;
    private static int FindIntervalFrame = 6;
}
