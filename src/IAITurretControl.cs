/*
 * Turret contract: Init, then AimAt or StopAim, with IsAiming as state; Shutdown ends it.
 */
using UnityEngine;

/// <summary>
/// AI坦克炮塔控制
/// </summary>
public interface IAITurretControl
{
    bool IsAiming { get; }

    void Init(AITankControl aiTankControl);

    void Shutdown();

    void AimAt(Vector3 position);

    void StopAim();
}
