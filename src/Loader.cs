/*
 * Static helpers that load typed assets through ABManager, using one named bundle per asset
 * category. Every path except font names passes through ProcessPath first, which cuts a path
 * holding a directory separator down to its bare file name and logs the path as an error.
 */
using System.IO;
using UnityEngine;

public static class Loader
{
    public static Sprite SpriteLoader(string path)
    {
        return ABManager.LoadAsset<Sprite>("ui/sprites", ProcessPath(path));
    }

    public static Sprite RuntimeSpriteLoader(string path)
    {
        // Runtime sprites come from RuntimeSpriteMaker rather than a bundle, and their path skips
        // ProcessPath.
        return MonoSingletonAC<RuntimeSpriteMaker>.Inst.GetSprite(path);
    }

    public static Texture TextureLoader(string path)
    {
        return ABManager.LoadAsset<Texture>("ui/textures", ProcessPath(path));
    }

    public static GameObject UIPrefabLoader(string path)
    {
        return ABManager.LoadAsset<GameObject>("ui/prefabs", ProcessPath(path));
    }

    public static GameObject TankPrefabLoader(string path)
    {
        return ABManager.LoadAsset<GameObject>("tank/prefabs", ProcessPath(path));
    }

    public static GameObject TankAimAreaLoader(string path)
    {
        return ABManager.LoadAsset<GameObject>("tank/aimarea", ProcessPath(path));
    }

    public static GameObject TankEtcLoader(string path)
    {
        return ABManager.LoadAsset<GameObject>("tank/etc", ProcessPath(path));
    }

    public static TextAsset ConfigLoader(string path)
    {
        return ABManager.LoadAsset<TextAsset>("encrypted/configfile", ProcessPath(path));
    }

    public static T ScriptableConfigLoader<T>(string path) where T : ScriptableObject
    {
        return ABManager.LoadAsset<T>("encrypted/scriptableconfig", ProcessPath(path));
    }

    public static TextAsset LuaLoader(string path)
    {
        return ABManager.LoadAsset<TextAsset>("encrypted/script", ProcessPath(path));
    }

    public static AudioClip AudioLoader(string path)
    {
        return ABManager.LoadAsset<AudioClip>("audio", ProcessPath(path));
    }

    public static GameObject EffectLoader(string path)
    {
        return ABManager.LoadAsset<GameObject>("effects", ProcessPath(path));
    }

    public static Texture CoatLoader(string path)
    {
        return ABManager.LoadAsset<Texture>("tank/coat", ProcessPath(path));
    }

    public static Font FontLoader(string name)
    {
        // Font names bypass ProcessPath and go to ABManager unchanged.
        return ABManager.LoadAsset<Font>("ui/font", name);
    }

    /// <summary>
    /// Example: where Path.DirectorySeparatorChar is '/', "icons/star" is logged and becomes
    /// "star", while a plain "star" is returned as is. Only the platform's own separator is
    /// checked.
    /// </summary>
    private static string ProcessPath(string path)
    {
        if (path.Contains(Path.DirectorySeparatorChar.ToString()))
        {
            Debug.LogError(path);
            return Path.GetFileName(path);
        }

        return path;
    }
}
