using System;
using UnityEngine;

/// <summary>
/// An image binding whose sprites come from the sprites packed at run time.
/// </summary>
public class UGUIRuntimeImageBinding : UGUIImageBinding
{
	public static Func<string, Sprite> RuntimeSpriteLoader;

	protected override Sprite LoadSprite(string spriteName)
	{
		return RuntimeSpriteLoader != null ? RuntimeSpriteLoader(spriteName) : null;
	}
}
