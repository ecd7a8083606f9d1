/*
 * Marks a cover region as a polygon on the XZ plane plus a set of cover spots, each with a point
 * to look at. Awake flattens the edited vertex and spot transforms into arrays once, so later
 * moves of those transforms have no effect. AreaFlag is the GameObject's name at that time.
 */
using UnityEngine;

public class AISenseArea : MonoBehaviour
{
    public string AreaFlag { get; private set; }

    public Transform[] editor_polygonVertexArr;     // 多边形顶点编辑属性

    public Transform[] editor_fixedPosArr;          // 多边形里的掩体位编辑属性

    Vector2[] polygon;                              // 多边形顶点

    Vector2[] fixedPos;                             // 掩体位掩体位置

    Vector3[] lookPos;                              // 掩体位需要看的位置

	void Awake () 
    {
        AreaFlag = gameObject.name;
        InitData();
	}

    void InitData()
    {
        polygon = new Vector2[editor_polygonVertexArr.Length];
        for (int i = 0; i < editor_polygonVertexArr.Length; ++i)
        {
            var pos = editor_polygonVertexArr[i].position;
            // Height is dropped, so containment tests run in XZ only.
            polygon[i] = new Vector2(pos.x, pos.z);
        }

        fixedPos = new Vector2[editor_fixedPosArr.Length];
        lookPos = new Vector3[editor_fixedPosArr.Length];
        for (int i = 0; i < editor_fixedPosArr.Length; ++i)
        {
            var ed = editor_fixedPosArr[i];
            var pos = ed.position;
            fixedPos[i] = new Vector2(pos.x, pos.z);
            // Turns each spot's facing into a point 1000 units ahead for the AI to look at.
            lookPos[i] = ed.position + ed.forward * 1000;
        }
    }

    /// <summary>
    /// 判断坐标点是否在范围内
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    public bool IsPositionInArea(Vector3 position)
    {
        Vector2 worldPoint = new Vector2(position.x, position.z);
        return MathUtil.IsPointInPolygon(worldPoint, polygon);
    }

    /// <summary>
    /// 找到最近的掩护点，并给出应该看的方向
    /// </summary>
    /// <param name="position"></param>
    /// <param name="lookPosition"></param>
    /// <returns></returns>
    public Vector3 GetNearestFixedPos(Vector3 position, out Vector3 lookPosition)
    {
        int idx = 0;
        float sqrMinDis = float.MaxValue;
        Vector2 pos = new Vector2(position.x, position.z);
        // Ties keep the earlier spot. With no spots, idx stays 0 and fixedPos[0] throws.
        for (int i = 0; i < fixedPos.Length; ++i)
        {
            var curSqrDis = Vector2.SqrMagnitude(fixedPos[i] - pos);
            if (curSqrDis < sqrMinDis)
            {
                sqrMinDis = curSqrDis;
                idx = i;
            }
        }

        pos = fixedPos[idx];
        // pos.y holds the world Z here. The query's own height is the starting Y for the terrain
        // surface search.
        Vector3 pos2 = new Vector3(pos.x, position.y, pos.y);
        lookPosition = lookPos[idx];
        return TerrainUtils.SearchTerrainSurface(pos2);
    }
}
