/*
 * Runs a model-view method when the Button is clicked: Awake finds the Button and adds the
 * listener, and each click resolves the ModelView, looks the method up by Path and calls it,
 * passing converted Params when any are set.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

using UIBinding;

/// <summary>
/// Calls the action that Path names when its Button is clicked: a parameterless method of the
/// context, public or not, or, when Params are given, its method taking object[] with their values.
/// </summary>
[RequireComponent(typeof(Button))]
public class UGUIButtonBinding : BaseBinding
{
	[Serializable]
	public class Parameter
	{
		public SupportType Type;
		public string Value;
	}

	public string Path;
	public Parameter[] Params;

	[InspectorReadOnly]
	public Button Button;

	void Reset()
	{
		OnValidate();
	}

	void OnValidate()
	{
		if (Button == null)
		{
			Button = GetComponent<Button>();
		}
	}

	void Awake()
	{
		OnValidate();
		Button.onClick.AddListener(OnClick);
	}

	public void OnClick()
	{
		// Found here if Start has not set it yet, so a click that comes before Start still reaches
		// the view.
		if (ModelView == null)
		{
			ModelView = GetComponentInParent<ModelView>();
		}
		if (ModelView == null)
		{
			Debug.LogError("No ModelView for action " + Path);
			return;
		}
		// A null or empty Params picks the parameterless method; any entry picks the object[]
		// method instead.
		if (Params != null && Params.Length > 0)
		{
			var paramsAction = ModelView.FindParamsAction(Path);
			if (paramsAction == null)
			{
				Debug.LogError("Failed to find Action " + Path);
				return;
			}
			paramsAction(GetValues());
		}
		else
		{
			var action = ModelView.FindAction(Path);
			if (action == null)
			{
				Debug.LogError("Failed to find Action " + Path);
				return;
			}
			action();
		}
	}

	private object[] GetValues()
	{
		var values = new object[Params.Length];
		for (var i = 0; i < Params.Length; i++)
		{
			var value = Params[i].Value;
			switch (Params[i].Type)
			{
				case SupportType.Int:
					// Invariant culture reads "2.5" as 2.5 whatever the device locale; text that
					// fails to parse throws, and the action is not called.
					values[i] = int.Parse(value, CultureInfo.InvariantCulture);
					break;
				case SupportType.Float:
					values[i] = float.Parse(value, CultureInfo.InvariantCulture);
					break;
				// Any other type is passed on as the raw string.
				default:
					values[i] = value;
					break;
			}
		}
		return values;
	}
}
