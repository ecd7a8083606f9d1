/*
 * Drops each object in Grasses onto the terrain below it, then nudges it sideways and gives it a
 * random heading.
 */
using System.Collections.Generic;
using UnityEngine;

public class GrassGroup : MonoBehaviour
{
	public GameObject Prefab;
	[Header ("单边草的数量")]
	public int Num = 3;
	[Header ("草皮宽度")]
	public float Lenght = 4;

	public List<GameObject> Grasses = new List<GameObject> ();

	public void Planting()
	{
		foreach (var obj in Grasses)
		{
			var pos = obj.transform.position;

			RaycastHit hit;
			// Casting from 100 units above over a 500-unit ray finds terrain up to 400 units
			// below; on a miss, the object keeps its height.
			if (Physics.Raycast (pos + Vector3.up * 100, Vector3.down, out hit, 500, (int)LayerMgr.LayerMask_Terrain))
			{
				pos = hit.point;
			}

			Vector2 jitter = Random.insideUnitCircle * 0.2f;
			obj.transform.position = pos + new Vector3 (jitter.x, 0, jitter.y);
			obj.transform.localEulerAngles = new Vector3(0,Random.value * 360, 0);

		}
	}
}
