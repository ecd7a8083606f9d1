/*
 * Gives the polling base the transform's local scale through GetValue and writes each new polled
 * value back to localScale.
 */
using UnityEngine;

using UIBinding;

public class ScaleBinding : PollingVector3Binding
{
	#region implemented abstract members of PollingVector3Binding
	protected override Vector3 GetValue ()
	{
		return transform.localScale;
	}
	protected override void ApplyNewPollingValue (Vector3 newValue)
	{
		transform.localScale = newValue;
	}
	#endregion
}
