/*
 * Wraps Unity's PlayerPrefs so every read and write passes its key through one key function,
 * letting several users' values sit side by side in the same store. Each method maps the caller's
 * key, then calls the PlayerPrefs method of the same kind.
 */
using System;
using UnityEngine;

/// <summary>
/// PlayerPrefs under keys made by a key function, e.g. one that prefixes the user id.
/// </summary>
public class PlayerPrefsWithKeyWrapper
{
    /// <summary>
    /// Applied on every call; it must give the same result for the same key, or values written
    /// earlier cannot be found again.
    /// </summary>
    private readonly Func<string, string> _makeKey;

    public PlayerPrefsWithKeyWrapper(Func<string, string> makeKey)
    {
        _makeKey = makeKey;
    }

    public bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(_makeKey(key));
    }

    public int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(_makeKey(key), defaultValue);
    }

    public void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(_makeKey(key), value);
    }

    public float GetFloat(string key, float defaultValue = 0f)
    {
        return PlayerPrefs.GetFloat(_makeKey(key), defaultValue);
    }

    public void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(_makeKey(key), value);
    }

    public string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(_makeKey(key), defaultValue);
    }

    public void SetString(string key, string value)
    {
        PlayerPrefs.SetString(_makeKey(key), value);
    }

    /// <summary>
    /// Stored as an int, 1 for true.
    /// </summary>
    public bool GetBool(string key, bool defaultValue = false)
    {
        return GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public void SetBool(string key, bool value)
    {
        SetInt(key, value ? 1 : 0);
    }

    /// <summary>
    /// Flushes all of PlayerPrefs, including keys written through other wrappers.
    /// </summary>
    public void Save()
    {
        PlayerPrefs.Save();
    }
}
