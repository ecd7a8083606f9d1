/*
 * Moves an AI tank body after Init binds an AITankControl: forward, reverse or path-chosen moves
 * to a target, an optional immediate stop, and state flags with LastVelocity.
 */
using UnityEngine;

/// <summary>
/// AI坦克车身移动控制
/// </summary>
public interface IAIMoveControl
{
    bool IsMoving { get; }

    bool IsReversing { get; }

    Vector3 LastVelocity { get; }

    void Init(AITankControl aiTankControl);

    void Shutdown();

    void StartMove(Vector3 targetPosition, bool lookTargetImmediately = false);

    void StartMoveReverse(Vector3 targetPosition);

    void StartMoveDriveDirectionDependOnPath(Vector3 targetPosition);

    void ResetNavigator();

    void StopMove(bool immediately = false);
}
