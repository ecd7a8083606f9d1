/*
 * Target-search state that does nothing: Enter and Exit are empty, Excute always returns true, and
 * the current target is left unchanged.
 */
using UnityEngine;

public class AITankSearchTarget_Idle : IAITankState, IAIBasicState
{
    #region 接口实现
    public AITankStateType StateType
    {
        get { return AITankStateType.SearchTarget_Idle; }
    }

    public int Substep { get; private set; }
    public void Enter(AITankEntity entity)
    {

    }

    public bool Excute()
    {
       
        return true;
    }

    public void Exit()
    {

    }
    #endregion
}
