/*
 * Maps a bound boolean to one of two CanvasGroup alphas: activeAlpha for true and deActiveAlpha
 * for false. The group reference is filled from the same object in the editor and again at Awake,
 * so ApplyNewValue normally finds it.
 */
using UnityEngine;

using UIBinding;

[RequireComponent(typeof(CanvasGroup))]
[DisallowMultipleComponent]
public class UGUIActiveCanvasGroupAlphaBinding : BooleanBinding
{
	[InspectorReadOnly]
	public CanvasGroup _canvasGroup;

	[Range(0, 1)]
	public float activeAlpha;
	[Range(0, 1)]
	public float deActiveAlpha;

	void OnValidate()
	{
		if (_canvasGroup == null)
		{
			_canvasGroup = GetComponent<CanvasGroup>();
		}
	}

	void Reset()
	{
		OnValidate();
	}
	
	void Awake()
	{
		OnValidate();
	}

	#region implemented abstract members of BooleanBinding
	protected override void ApplyNewValue (bool newValue)
	{
		if(_canvasGroup != null)
		{
			_canvasGroup.alpha = newValue ? activeAlpha : deActiveAlpha;
		}
	}
	#endregion
}
