/*
 * Mirror of SlideLeft that reports SlideRight and turns the direction by +90 degrees instead of
 * -90.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

public class AITankState_SlideRight : AITankState_SlideLeft
{
    protected override AITankStateType GetStateType()
    {
        return AITankStateType.SlideRight;
    }

    // 状态偏转角度,右转为正
    protected override float GetVerticalVectorAngle()
    {
        return 90.0f;
    }

}
