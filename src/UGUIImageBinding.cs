using System;
using UnityEngine;
using UnityEngine.UI;

using UIBinding;

/// <summary>
/// Shows the sprite named by the bound text; an empty name clears the sprite.
/// </summary>
[RequireComponent(typeof(Image))]
public class UGUIImageBinding : TextBinding
{
	public static Func<string, Sprite> SpriteLoader;

	[InspectorReadOnly]
	public Image Image;
	public bool MakePixelPerfect;
	public Vector2 Scale = Vector2.one;

	void Reset()
	{
		OnValidate();
	}

	void OnValidate()
	{
		if (Image == null)
		{
			Image = GetComponent<Image>();
		}
	}

	void Awake()
	{
		OnValidate();
	}

	protected virtual Sprite LoadSprite(string spriteName)
	{
		return SpriteLoader != null ? SpriteLoader(spriteName) : null;
	}

	protected override void ApplyNewValue(string newValue)
	{
		if (Image == null)
		{
			return;
		}
		Image.sprite = string.IsNullOrEmpty(newValue) ? null : LoadSprite(newValue);
		if (MakePixelPerfect && Image.sprite != null && Image.type == Image.Type.Simple)
		{
			SetNativeSize(Image, Scale);
		}
	}

	/// <summary>
	/// Sizes the image to its sprite, times scale.
	/// </summary>
	public static void SetNativeSize(Image image, Vector2 scale)
	{
		image.SetNativeSize();
		image.rectTransform.sizeDelta = Vector2.Scale(image.rectTransform.sizeDelta, scale);
	}
}
