/*
 * Declares collision force lookup by terrain, tank type and a collider.
 */
using UnityEngine;

public interface ITankCollisionCfgData:ICfgData
{
    /// <summary>
    /// 坦克碰撞力度
    /// </summary>
    float GetTankCollisionForce(TerrainName terrainName, TankType tankType, Collider collider);
}
