/*
 * Binds a LayoutElement's minimum size to a polled vector: x feeds minWidth and y feeds minHeight.
 * GetValue returns a Vector2 that converts to a Vector3 with z of 0, and the setter ignores z, so
 * z carries no data.
 */
using UnityEngine;
using UnityEngine.UI;

using UIBinding;

[DisallowMultipleComponent]
[RequireComponent(typeof(LayoutElement))]
public class UGUILayoutElementMinBinding : PollingVector3Binding {

	[InspectorReadOnly]
	public LayoutElement LayoutElement;

	void OnValidate()
	{
		if (LayoutElement == null)
		{
			LayoutElement = GetComponent<LayoutElement>();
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
	
	#region implemented abstract members of PollingVector3Binding
	protected override void ApplyNewPollingValue (Vector3 newValue)
	{
		if(LayoutElement != null)
		{
			LayoutElement.minWidth = newValue.x;
			LayoutElement.minHeight = newValue.y;
		}
	}
	protected override Vector3 GetValue ()
	{
		return new Vector2(LayoutElement.minWidth, LayoutElement.minHeight);
	}
	#endregion
}
