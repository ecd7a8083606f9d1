/*
 * Turns the tree to face the main camera whenever it renders, looking up the camera until one
 * exists.
 */
using UnityEngine;

/// <summary>
/// 树木广告牌
/// </summary>
public class BillboardTree : MonoBehaviour 
{
	private Transform _cameraTrans;

	void OnWillRenderObject()
	{
		if (_cameraTrans == null)
		{
			_cameraTrans = Camera.main != null ? Camera.main.transform : null;
		}
		if (_cameraTrans != null)
		{
			Vector3 direction = _cameraTrans.position - this.transform.position;
			// Keeping only the height gap puts the look target level with the tree, so only yaw
			// changes.
			direction.x = direction.z = 0;
			this.transform.LookAt (_cameraTrans.position - direction);
		}
	}

}
