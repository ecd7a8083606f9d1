/*
 * Binds a CanvasGroup's alpha through the polling base: GetValue reads alpha and
 * ApplyNewPollingValue writes it. The group is fetched during Bind.
 */
using UnityEngine;

using UIBinding;

[DisallowMultipleComponent]
[RequireComponent(typeof(CanvasGroup))]
public class UGUICanvasGroupAlphaBinding : PollingNumericBinding 
{
	private CanvasGroup _canvasGroup;

	protected override void Bind()
	{
		base.Bind();

		if(_canvasGroup == null)
		{
			_canvasGroup = GetComponent<CanvasGroup>();
		}
	}

	#region implemented abstract members of PollingNumericBinding

	protected override void ApplyNewPollingValue (double val)
	{
		// Clamped, so 1.5 gives alpha 1 and -0.2 gives 0.
		_canvasGroup.alpha = Mathf.Clamp01((float)val);
	}

	protected override double GetValue ()
	{
		return _canvasGroup.alpha;
	}
	#endregion
}
