/*
 * Writes a bound string into the Text on this object; an empty Label is fetched from that Text on
 * Reset, OnValidate and Awake.
 */
using UnityEngine;
using UnityEngine.UI;

using UIBinding;

[RequireComponent(typeof(Text))]
public class UGUITextBinding : TextBinding
{
	[InspectorReadOnly]
	public Text Label;

	void Reset()
	{
		OnValidate();
	}

	void OnValidate()
	{
		if (Label == null)
		{
			Label = GetComponent<Text>();
		}
	}

	void Awake()
	{
		OnValidate();
	}

	protected override void ApplyNewValue(string newValue)
	{
		if (Label != null)
		{
			Label.text = newValue;
		}
	}
}
