using UnityEngine;
using UnityEngine.UI;

public class UGUIVisibleBinding : UIBinding.BooleanBinding
{
	[InspectorReadOnly]
	public Graphic Graphic;

	private void Reset()
	{
		// Reset runs when the component is first added or reset in the editor, so the graphic is
		// looked up immediately.
		OnValidate();
	}

	private void OnValidate()
	{
		// An existing reference is kept; only an empty field is filled from this object.
		if (Graphic == null)
		{
			Graphic = GetComponent<Graphic>();
		}
	}

	/// <summary>
	/// Applies the new value.
	/// </summary>
	/// <param name="newValue">if set to <c>true</c> [new value].</param>
	protected override void ApplyNewValue(bool newValue)
	{
		if (Graphic != null)
		{
			// Toggling enabled hides drawing only; the GameObject and its other components stay
			// active.
			Graphic.enabled = newValue;
		}
	}
}
