using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the sprites a battle shows (avatars, tank types, bleed marks) in one packer, so each is
/// loaded from the sprite bundle once; a sprite enters the packer on first use. Make opens a new
/// packer before a battle loads and IsProcessCompleted tells when it is ready; DestroyPacker lets
/// the sprites go after the battle.
/// </summary>
public class RuntimeSpriteMaker : MonoSingletonAC<RuntimeSpriteMaker>
{
    private readonly Dictionary<string, Sprite> _packer = new Dictionary<string, Sprite>();

    public bool IsProcessCompleted { get; private set; }

    protected override void Construct()
    {
        DontDestroyOnLoad(gameObject);
        IsProcessCompleted = true;
    }

    protected override void Release()
    {
        _packer.Clear();
    }

    public void Make()
    {
        _packer.Clear();
        IsProcessCompleted = true;
    }

    public Sprite GetSprite(string spriteName)
    {
        Sprite sprite;
        if (!_packer.TryGetValue(spriteName, out sprite) || sprite == null)
        {
            sprite = Loader.SpriteLoader(spriteName);
            _packer[spriteName] = sprite;
        }
        return sprite;
    }

    public void DestroyPacker()
    {
        _packer.Clear();
    }
}
