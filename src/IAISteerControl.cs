/*
 * Steering contract: StartSteer begins toward a position, UpdateTargetPosition changes it,
 * StopSteer ends it, Angle2Target gives the angle.
 */
using UnityEngine;

/// <summary>
/// AI坦克车身转向控制
/// </summary>
public interface IAISteerControl
{
    bool IsSteering { get; }

    void Init(AITankControl aiTankControl);

    void Shutdown();

    void StartSteer(Vector3 targetPosition);

    void UpdateTargetPosition(Vector3 targetPosition);

    void StopSteer();

    float Angle2Target();
}
