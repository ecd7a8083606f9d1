/*
 * Sets the local rotation to activePath when the bound boolean is true and to deactivePath when
 * false, replacing it at once.
 */
using UnityEngine;

using UIBinding;

public class UGUIActiveRotateBinding : BooleanBinding
{
	public Vector3 activePath;
	public Vector3 deactivePath;

	#region implemented abstract members of BooleanBinding

	protected override void ApplyNewValue (bool newValue)
	{
		if(newValue)
		{
			transform.localRotation = Quaternion.Euler(activePath);
		}
		else
		{
			transform.localRotation = Quaternion.Euler(deactivePath);
		}
	}

	#endregion
}
