/*
 * Inherits all of SupportTeammate_1's behaviour and only reports SupportTeammate_3 as its state
 * type.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

public class AITankState_SupportTeammate_3 : AITankState_SupportTeammate_1
{
    /// <summary>
    /// 状态类型
    /// </summary>
    public override AITankStateType StateType
    {
        get
        {
            return AITankStateType.SupportTeammate_3;
        }
    }
}
