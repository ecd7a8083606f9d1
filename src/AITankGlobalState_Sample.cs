/*
 * Placeholder tank state: it reports the Sample type, does nothing on Enter or Exit, and Excute
 * always returns true.
 */
using UnityEngine;
using UnityEngine.AI;

public class AITankGlobalState_Sample : IAITankState, IAIBasicState
{
#region 接口实现
    public AITankStateType StateType
    {
        get { return AITankStateType.Sample; }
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
