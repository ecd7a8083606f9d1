/*
 * Reports which face of this object's BoxCollider lies toward a point. It casts a ray up to 5
 * units from the object's position toward the point on layer mask 1, converts the hit to local
 * space, and measures how close the hit is to each face. The z faces count only within 10% of the
 * box depth, while x and then y replace the choice whenever they are closer. No hit returns
 * Unknown.
 */
using UnityEngine;

public class LiteSideCalc : MonoBehaviour {
	public Transform target;
	private BoxCollider mBox;
	public Vector3 size = Vector3.zero;
	private BoxCollider Box
	{
		get{
			if(mBox==null){
				mBox = GetComponent<BoxCollider>();
			}
			return mBox;
		}
	}

	public SideCalcType WhichSide(Vector3 point){
		SideCalcType side = SideCalcType.Unknown;
		Vector3 pos = this.transform.position;
		RaycastHit hit;
		if(Physics.Raycast(pos,-(pos-point),out hit,5,1)){
			Vector3 localTargetPoint = this.transform.InverseTransformPoint(hit.point);
			Vector3 offset = localTargetPoint - Box.center;
			Vector3 half_collider = Box.size * 0.5f;
			// Distance from the hit to the nearer z face, e.g. offset z 0.48 on a box 1 deep gives
			// 0.02, under the 0.1 tolerance.
			float off_value = Mathf.Abs(Mathf.Abs(offset.z) - half_collider.z);
			if(off_value<Box.size.z*0.1f){
				side = offset.z>0?SideCalcType.Front:SideCalcType.Back;
			}
			float x_off = Mathf.Abs(Mathf.Abs(offset.x) - half_collider.x);
			if(x_off<off_value){
				side = offset.x>0?SideCalcType.Right:SideCalcType.Left;
				off_value = x_off;
			}
			if(Mathf.Abs(Mathf.Abs(offset.y) - half_collider.y)<off_value){
				side = offset.y>0?SideCalcType.Up:SideCalcType.Down;
			}
		}
		return side;
	}
	/// <summary>
	/// Inspector context-menu test that logs the face toward the target.
	/// </summary>
	[ContextMenu("测试")]
	public void AAA(){
		SideCalcType side = WhichSide(target.position);
		Debug.LogError("side = "+side);
	}
}
