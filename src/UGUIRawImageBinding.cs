using System;
using UnityEngine;
using UnityEngine.UI;

using UIBinding;

/// <summary>
/// Shows the texture named by the bound text; an empty name clears the texture.
/// </summary>
[RequireComponent(typeof(RawImage))]
public class UGUIRawImageBinding : TextBinding
{
	public static Func<string, Texture> TextureLoader;

	[InspectorReadOnly]
	public RawImage RawImage;

	void Reset()
	{
		OnValidate();
	}

	void OnValidate()
	{
		if (RawImage == null)
		{
			RawImage = GetComponent<RawImage>();
		}
	}

	void Awake()
	{
		OnValidate();
	}

	protected override void ApplyNewValue(string newValue)
	{
		if (RawImage != null)
		{
			RawImage.texture = string.IsNullOrEmpty(newValue) || TextureLoader == null ? null : TextureLoader(newValue);
		}
	}
}
