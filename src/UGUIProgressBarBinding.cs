/*
 * Passes each value that the custom-bounds base hands to ApplyNewCustomBoundsValue into the
 * sibling ProgressBar's Value, cast to float. That setter clamps it and skips near-equal values.
 */
using UnityEngine;

using UIBinding;

using UGUIExtend;

[RequireComponent(typeof(ProgressBar))]
[DisallowMultipleComponent]
public class UGUIProgressBarBinding : CustomBoundsNumericBinding
{
	[InspectorReadOnly]
	public ProgressBar ProgressBar;

	void Reset()
	{
		OnValidate();
	}

	void OnValidate()
	{
		if (ProgressBar== null)
		{
			ProgressBar = GetComponent<ProgressBar>();
		}
	}

	void Awake()
	{
		OnValidate();
	}

	#region implemented abstract members of CustomBoundsNumericBinding

    protected override void ApplyNewCustomBoundsValue(double val)
    {
        ProgressBar.Value = (float)val;
    }

	#endregion
}
