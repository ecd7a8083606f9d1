/*
 * Projects points onto ground surfaces with downward physics raycasts on given layers and checks
 * points against the navigation mesh.
 */
using XLua;
using UnityEngine;

public static class TerrainUtils
{
    private static int GetTerrainLayerMask()
    {
        return (int)LayerMgr.LayerMask_Terrain;
    }

    /// <summary>
    /// Casts from the fixed height y=100 down 500 units against the terrain layer, so only surfaces
    /// between y=100 and y=-400 are found. On a miss the input comes back unchanged, with its
    /// original y.
    /// </summary>
    public static Vector3 SearchTerrainSurface(Vector3 position)
    {
        RaycastHit hitInfo;
        Vector3 point = position;
        point.y = 100;
        Ray ray = new Ray(point, Vector3.down);
        int terrainMask = GetTerrainLayerMask();
        if (Physics.Raycast(ray, out hitInfo, 500, terrainMask))
        {
            position = hitInfo.point;
        }
        return position;
    }

    /// <summary>
    /// Starts 100 units above the input on the environment layer and lifts the hit 1.5 units. A
    /// miss returns the input.
    /// </summary>
    public static Vector3 FindTankBornPos(Vector3 position)
    {
        var ray = new Ray()
        {
            origin = position + Vector3.up * 100.0f,
            direction = Vector3.down
        };
        var hitInfo = default(RaycastHit);

        var mask = (int)LayerMgr.LayerMask_Environment;
        Vector3 newPos = position;
        if (Physics.Raycast(ray, out hitInfo, 99999.0f, mask))
        {
            newPos = hitInfo.point + Vector3.up * 1.5f;
        }

        return newPos;
    }

    /// <summary>
    /// 验证点是否在导航网格上
    /// </summary>
    public static bool IsInValidNavArea(Vector3 point)
    {
        var ret = false;
        var hit = new UnityEngine.AI.NavMeshHit();
        if (UnityEngine.AI.NavMesh.SamplePosition(point, out hit, 2.0f, UnityEngine.AI.NavMesh.AllAreas))
        {
            // Only horizontal distance counts: y is copied from the query, so a mesh point 1.9
            // units below passes if it lies within 0.1 units sideways.
            var p0 = hit.position;
            p0.y = point.y;
            var offset = p0 - point;
            // 误差小于0.1m
            if (offset.sqrMagnitude < 0.01f)
            {
                ret = true;
            }
        }
        return ret;
    }
}
