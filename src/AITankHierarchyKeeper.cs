/*
 * Holds AI-only tank references, the center of mass and the wheel colliders of each side,
 * alongside those inherited from TankHierarchyKeeper.
 */
using UnityEngine;

/// <summary>
/// AI坦克的层级引用：除可驾驶坦克的引用外，还有质心和左右负重轮碰撞体
/// </summary>
[DisallowMultipleComponent]
public class AITankHierarchyKeeper : TankHierarchyKeeper
{
    public Transform COM;
    public WheelCollider[] WheelCollidersL;
    public WheelCollider[] WheelCollidersR;
}
