/*
 * Barrel contract: Init binds an AITankControl, AimAt takes a target position, Shutdown ends it.
 */
using UnityEngine;

/// <summary>
/// AI坦克炮管俯仰控制
/// </summary>
public interface IAIBarrelControl
{
    void Init(AITankControl aiTankControl);

    void Shutdown();

    void AimAt(Vector3 position);
}
