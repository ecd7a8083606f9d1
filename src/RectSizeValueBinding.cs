/*
 * Sets a RectTransform's sizeDelta from a bound vector, dropping z; the reference is filled from
 * the same object in the editor.
 */
using UnityEngine;

using UIBinding;

public class RectSizeValueBinding : Vector3Binding 
{
	[InspectorReadOnly]
	public RectTransform RectTransform;

	void Reset()
	{
		OnValidate();
	}

	void OnValidate()
	{
		if (RectTransform == null)
		{
			RectTransform = GetComponent<RectTransform>();
		}
	}

	protected override void ApplyNewValue(Vector3 newValue)
	{
		// A zero-length vector is skipped, so (0,0,0) leaves the current size unchanged.
		if(Mathf.Approximately(0f, newValue.magnitude))
		{
			return;
		}
		
		if(RectTransform != null)
		{
			RectTransform.sizeDelta = newValue;
		}
	}
}
