using UnityEngine;
using UnityEngine.UI;

using UIBinding;

/// <summary>
/// Shows a text property in an InputField and, unless Direction is ModelToViewOnly, writes what
/// is typed back into it.
/// </summary>
[RequireComponent(typeof(InputField))]
public class UGUIInputFieldBinding : TextBinding
{
	[InspectorReadOnly]
	public InputField InputField;

	void Reset()
	{
		OnValidate();
	}

	void OnValidate()
	{
		if (InputField == null)
		{
			InputField = GetComponent<InputField>();
		}
	}

	void Awake()
	{
		OnValidate();
		InputField.onValueChanged.AddListener(OnValueChanged);
	}

	void OnValueChanged(string text)
	{
		SetModelValue(text);
	}

	protected override bool TryGetViewValue(out object value)
	{
		value = InputField.text;
		return true;
	}

	protected override void ApplyNewValue(string newValue)
	{
		InputField.text = newValue;
	}
}
