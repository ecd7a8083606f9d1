/*
 * Stateless geometry helpers for Unity vectors: perpendiculars, signed angles, 2D and axis-angle
 * rotation, angle wrapping and clamping, a log-normal density, point-in-polygon tests, and finding
 * which BoxCollider face a ray from its centre crosses. ClampAngle wraps every angle with
 * PruneAngleTo_0_360 before calling IsAngleBetween, which assumes its input is already in 0-360.
 */
using System;
using UnityEngine;
using Dest.Math;

public static class MathUtil
{
	/// <summary>
	/// 获取垂直于两点构成的向量
	/// </summary>
	/// <returns>The vertical vec.</returns>
	/// <param name="sourceVec">Source vec.</param>
	/// <param name="clockwise">If set to <c>true</c> clockwise.</param>
	public static Vector2 GetVerticalVec(Vector2 sourceVec,bool clockwise)
	{
		// Swapping the components and negating one of them turns the vector 90 degrees: clockwise
		// gives (y, -x), otherwise (-y, x), so (1, 0) clockwise becomes (0, -1).
		Vector2 ret = new Vector2(sourceVec.y,sourceVec.x);
		if(clockwise){
			ret.y = -ret.y;
		}else{
			ret.x = -ret.x;
		}
		return ret;
	}

	/// <summary>
	/// 使用指定坐标平面，求两个向量之间的有向夹角
	/// </summary>
	/// <returns>The angle between.</returns>
	/// <param name="veca">Veca.</param>
	/// <param name="vecb">Vecb.</param>
	/// <param name="cp">Cp.</param>
	public static float GetSignedAngle(Vector3 veca,Vector3 vecb,CoordinatePlane cp)
	{
		Vector2 tempa = Vector2.zero;
		Vector2 tempb = Vector2.zero;

		switch(cp){
		case CoordinatePlane.XOY:
			tempa = (Vector2)veca;
			tempb = (Vector2)vecb;
			break;
		case CoordinatePlane.XOZ:
			tempa = new Vector2(veca.x,veca.z);
			tempb = new Vector2(vecb.x,vecb.z);
			break;
		case CoordinatePlane.YOZ:
			tempa = new Vector2(veca.z,veca.y);
			tempb = new Vector2(vecb.z,vecb.y);
			break;
		}
		// Vector2.Angle is unsigned, so vectors with negative y are mapped below to 360 minus that
		// angle, giving each vector a 0-360 direction measured from +x.
		float angleA = Vector2.Angle(tempa,Vector2.right);
		float angleB = Vector2.Angle(tempb,Vector2.right);

		if(tempa.y<0){
			angleA = 360-angleA;
		}
		if(tempb.y<0){
			angleB = 360-angleB;
		}

		// The difference is not wrapped, so it lies in (-360, 360); for a = (0, 1) and b = (1, 0)
		// in XOY it is 90 - 0 = 90.
		return angleA-angleB;
	}
	/// <summary>
	/// 单位矢量按照xoy平面旋转
	/// </summary>
	/// <returns>The to.</returns>
	/// <param name="source">Source.</param>
	/// <param name="angle">Angle.</param>
	public static Vector3 RotateVector2(Vector2 sourceVec,float angle)
	{
		Vector2 ret = Vector2.zero;
		float sin = Mathf.Sin(angle*Mathf.Deg2Rad);
		float cos = Mathf.Cos(angle*Mathf.Deg2Rad);
		// Counterclockwise rotation by angle degrees; (1, 0) turned by 90 gives about (0, 1),
		// returned with z = 0.
		ret.x = sourceVec.x*cos-sourceVec.y*sin;
		ret.y = sourceVec.x*sin+sourceVec.y*cos;
		return (Vector3)ret;
	}
	public static Vector2 RotateVector2(float x,float y,float angle)
	{
		return (Vector2)RotateVector2(new Vector2(x,y),angle);
	}
	/// <summary>
	/// 将一个点（向量），绕原点到n方向的射线旋转angle角度(四元组)
	/// </summary>
	/// <returns>The to.</returns>
	/// <param name="source">Source.</param>
	/// <param name="angle">Angle.</param>
	public static Vector3 RotateVector3(Vector3 p,Vector3 n,float angle)
	{
		float sin = Mathf.Sin(angle*Mathf.Deg2Rad);
		float cos = Mathf.Cos(angle*Mathf.Deg2Rad);
		Vector3 ret = Vector2.zero;
		float px = p.x;
		float py = p.y;
		float pz = p.z;
		float nx = n.x;
		float ny = n.y;
		float nz = n.z;
		
		// Applies the axis-angle rotation matrix to p; it is a pure rotation only for a
		// unit-length n, which is used as given. With p = (1, 0, 0), n = (0, 0, 1) and 90 degrees,
		// the result is (0, 1, 0).
		ret.x = px*(nx*nx*(1-cos)+cos)+py*(nx*ny*(1-cos)-nz*sin)+pz*(nx*nz*(1-cos)+ny*sin);
		ret.y = px*(nx*ny*(1-cos)+nz*sin)+py*(ny*ny*(1-cos)+cos)+pz*(ny*nz*(1-cos)-nx*sin);
		ret.z = px*(nx*nz*(1-cos)-ny*sin)+py*(ny*nz*(1-cos)+nx*sin)+pz*(nz*nz*(1-cos)+cos);
		
		return ret;
	}

	/// <summary>
	/// 将角度转为0-360之间
	/// </summary>
	/// <returns>The prune angle to 0 360.</returns>
	/// <param name="angle">Angle.</param>
	public static float PruneAngleTo_0_360(float angle)
	{
		// Mathf.Repeat wraps into [0, 360): -90 becomes 270 and 360 becomes 0.
		return Mathf.Repeat(angle,360);
	}
	/// <summary>
	/// 计算夹角（有方向,有夹角绝对值大于180的情况）
	/// </summary>
	/// <returns>The angle between.</returns>
	/// <param name="fromAngle">From angle.</param>
	/// <param name="toAngle">To angle.</param>
	public static float CalcIncludedAngle(float fromAngle,float toAngle){
		// Returns the shortest signed difference in [-180, 180], so going from 350 to 10 gives 20.
		return Mathf.DeltaAngle(fromAngle,toAngle);
	}

	/// <summary>
	/// 角度是否在两个角度之间
	/// </summary>
	/// <returns><c>true</c>, if angle between angles was ised, <c>false</c> otherwise.</returns>
	/// <param name="angle">Angle.</param>
	/// <param name="angleFrom">Angle from.</param>
	/// <param name="angleTo">Angle to.</param>
	public static bool IsAngleBetween(float angle,float angleFrom,float angleTo)
	{
		bool result = false;
		// Expects input in 0-360, with both ends inclusive. When angleTo is below angleFrom the
		// arc wraps through 0: the arc from 300 to 30 accepts 10 and 320 but rejects 200.
		if(angleTo>=angleFrom){
			if(angle>=angleFrom && angle <= angleTo){
				result = true;
			}
		}else{
			if(angle>=0 && angle <= angleTo){
				result = true;
			}else if (angle>=angleFrom && angle <= 360){
				result = true;
			}
		}
		return result;
	}
	/// <summary>
	/// 将一个角度限制在一个范围之内
	/// </summary>
	/// <returns><c>true</c>, if angle was clamped, <c>false</c> otherwise.</returns>
	/// <param name="angle">Angle.</param>
	/// <param name="angleFrom">Angle from.</param>
	/// <param name="angleTo">Angle to.</param>
	public static float ClampAngle(float angle,float angleFrom,float angleTo)
	{
		angle = PruneAngleTo_0_360(angle);
		angleFrom = PruneAngleTo_0_360(angleFrom);
		angleTo = PruneAngleTo_0_360(angleTo);

		float result = 0;
		if(IsAngleBetween(angle,angleFrom,angleTo)){
			result = angle;
		}else if(angleTo>=angleFrom){
			// Midpoint plus 180 is the middle of the excluded arc, which splits outside angles
			// toward the nearer end: for 30 to 90 it is 240, so 300 snaps to 30 and 200 snaps to
			// 90.
			float medAngle = (angleTo+angleFrom)*0.5f;
			medAngle = PruneAngleTo_0_360(medAngle+180);
			if(IsAngleBetween(angle,medAngle,angleFrom)){
				result = angleFrom;
			}else{
				result = angleTo;
			}
		}else{
			// For a wrapping arc the plain midpoint already lies in the excluded arc: from 300 to
			// 30 it is 165, so 100 snaps to 30 and 200 snaps to 300.
			float medAngle = (angleTo+angleFrom)*0.5f;
			if(IsAngleBetween(angle,angleTo,medAngle)){
				result = angleTo;
			}else{
				result = angleFrom;
			}
		}
		return result;
	}
	/// <summary>
	/// 计算高斯分布概率
	/// </summary>
	/// <returns>The normal.</returns>
	/// <param name="x">The x coordinate.</param>
	public static float GetNormal(float x){
		// Computes the log-normal density of x, with ln x having mean 0 and deviation 1; x = 1
		// gives about 0.3989, and only positive x gives a finite value.
		return (float)(1d/(x*Mathf.Sqrt(Mathf.PI*2))*Mathf.Exp(-1*Mathf.Log(x)*Mathf.Log(x)/2f));
	}

	/// <summary>
	/// 判断点是否在多边形内部
	/// </summary>
	/// <returns>The pos in polyon.</returns>
	/// <param name="point">Point.</param>
	/// <param name="polyonPoints">Polyon points.</param>
	public static bool IsPointInPolygon(Vector2 point, Vector2[] polyonPoints) {

		float x = point.x;
		float y = point.y;

	    bool inside = false;

		int i = 0;
	    int j = polyonPoints.Length;
	    // Uses even-odd ray casting toward +x; k starts at the last vertex so the closing edge is
	    // counted, and an empty array returns false.
	    int k = j - 1;

	    for (; i < j; i++) {
			var tmpI = polyonPoints[i];
			var ix = tmpI.x;
			var iy = tmpI.y;

			var tmpK = polyonPoints[k];
			var kx = tmpK.x;
			var ky = tmpK.y;

	        if ((ix == x && iy == y) || (kx == x && ky == y)) {
	            return true;
	        }
	        // The half-open test counts a vertex on the ray's line for only one of its edges and
	        // skips horizontal edges, so ky - iy is never zero in the division. For the square
	        // (0,0),(2,0),(2,2),(0,2) and point (1,1), only the x = 2 edge lies to the right, so a
	        // single flip gives true.
	        if ((iy < y && ky >= y) || (iy >= y && ky < y)) {
	            var xc = ix + (y - iy) * (kx- ix) / (ky- iy);
	            if (xc == x) {
	                return true;
	            }
	            if (xc > x) {
	                inside = !inside;
	            }
	        }
	        k = i;
    	}
		return inside;
	}

	/// <summary>
	/// Returns the face crossed by the ray from the box centre toward target: 1 +forward, 2 -right,
	/// 3 -forward, 4 +right, 5 +up, 6 -up. Faces are tried in that order, so the lower number wins
	/// on an edge. A null box, no hit or an exception all give 1.
	/// </summary>
	public static int CalcPointInBoxWhichSide(BoxCollider box,Vector3 target,bool ignoreVert)
	{
		if(box == null){
			return 1;
		}
		try {

		Transform tr = box.transform;
		Vector3 pos = tr.position;
		Vector3 boxCenter = tr.TransformPoint(box.center);
		// Half sizes are scaled by the transform's world scale, so centre, axes and sizes
		// are all in world space.
		Vector3 scale = tr.lossyScale;
		Vector3 halfSize = Vector3.Scale(box.size*0.5f,new Vector3(Mathf.Abs(scale.x),Mathf.Abs(scale.y),Mathf.Abs(scale.z)));
		Vector3 forward = tr.forward;
		Vector3 right = tr.right;
		Vector3 up = tr.up;
		// A hundredfold half height moves the top and bottom faces far off, so targets above or
		// below the box usually resolve to a side face.
		if(ignoreVert){
			halfSize.y *= 100;
		}
		Ray3 ray = new Ray3(boxCenter,target-boxCenter);
		Ray3Rectangle3Intr intr;
		bool flag = false;
		
		Rectangle3 rec = new Rectangle3(boxCenter + forward*halfSize.z,up,right,new Vector2(halfSize.y,halfSize.x));
		flag = Intersection.FindRay3Rectangle3(ref ray,ref rec,out intr);
		if(flag){
			return 1;
		}
		
		rec = new Rectangle3(boxCenter-right*halfSize.x,up,forward,new Vector2(halfSize.y,halfSize.z));
		flag = Intersection.FindRay3Rectangle3(ref ray,ref rec,out intr);
		if(flag){
			return 2;
		}
		
		rec = new Rectangle3(boxCenter-forward*halfSize.z,up,right,new Vector2(halfSize.y,halfSize.x));
		flag = Intersection.FindRay3Rectangle3(ref ray,ref rec,out intr);
		if(flag){
			return 3;
		}

		rec = new Rectangle3(boxCenter+right*halfSize.x,up,forward,new Vector2(halfSize.y,halfSize.z));
		flag = Intersection.FindRay3Rectangle3(ref ray,ref rec,out intr);
		if(flag){
			return 4;
		}
		
		rec = new Rectangle3(boxCenter+up*halfSize.y,forward,right,new Vector2(halfSize.z,halfSize.x));
		flag = Intersection.FindRay3Rectangle3(ref ray,ref rec,out intr);
		if(flag){
			return 5;
		}
		
		rec = new Rectangle3(boxCenter-up*halfSize.y,forward,right,new Vector2(halfSize.z,halfSize.x));
		flag = Intersection.FindRay3Rectangle3(ref ray,ref rec,out intr);
		if(flag){
			return 6;
		}
		
		return 1;
		} catch (Exception ex) {
			Debug.LogError("!!!!!! 射入面的运算发生错误!!! 请立即联系开发!");
			Debug.LogError(ex.StackTrace);
			return 1;
		}
	}
}
