/*
 * Describes attack-and-cover zones. The editor component reports its own position as the attack
 * point, plus the positions of its non-null shield transforms; AITacticArea holds the same pair as
 * serializable data.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI攻防战术区域编辑器
/// </summary>
public class AITacticAreaEditor : MonoBehaviour
{
    public Transform[] shields;

    public Vector3 AttackPoint
    {
        get
        {
            return transform.position;
        }
    }

    public List<Vector3> ShieldPoints
    {
        get
        {
            // Each read builds a new list.
            List<Vector3> list = new List<Vector3>();
            for (int i = 0; i < shields.Length; i++)
            {
                if (shields[i] != null)
                {
                    list.Add(shields[i].position);
                }
            }
            return list;
        }
    }
}
[System.Serializable]
public class AITacticArea {
    public Vector3 AttackPoint;
    public List<Vector3> ShieldPoints;
}
