using UnityEngine;

namespace UIBinding
{
	/// <summary>
	/// Possible values for Binding direction
	/// </summary>
	public enum BindingDirection
	{
		//Change model when UI changed and vice versa
		TwoWay,
		//Change UI when Model changed
		ModelToViewOnly,
		//Change model when UI changed
		ViewToModelOnly
	}
}
