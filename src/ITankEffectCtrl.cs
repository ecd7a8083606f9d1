using UnityEngine;

/// <summary>
/// Wheel methods take one WheelSide per call, so left and right tracks update separately.
/// </summary>
public interface ITankEffectCtrl
{
    /// <summary>
    /// 更新尾气特效
    /// </summary>
    /// <param name="engineRunning">坦克引擎是否开启</param>
    /// <param name="gasInput">Y轴输入</param>
    /// <param name="speed">坦克速度</param>
    void UpdateExhaust(bool engineRunning, float gasInput, float speed);

    /// <summary>
    /// 更新履带卷轮动画
    /// </summary>
    /// <param name="wheelSide">左右车轮卡轴方向</param>
    /// <param name="wheelMoveDelta">车轮每帧滚动量</param>
    void UpdateTrackRoll(WheelSide wheelSide, float wheelMoveDelta);

    /// <summary>
    /// 履带移动产生粒子的速率
    /// </summary>
    /// <param name="wheelSide"></param>
    /// <param name="wheelMoveDelta"></param>
    /// <param name="tankMoveVelocity"></param>
    void UpdateTackParticle(WheelSide wheelSide, float wheelMoveDelta, float tankMoveVelocity);

    /// <summary>
    /// 受击坦克震荡的效果
    /// </summary>
    void ShockEffectByHit();

    /// <summary>
    /// 产生尘土特效
    /// </summary>
    void MakFireDustEffect();

    /// <summary>
    /// Hides the effects when isHide is true; StopEffect is a separate member.
    /// </summary>
    void Hide(bool isHide);

    /// <summary>
    /// 停止所有特效
    /// </summary>
    void StopEffect();
}
