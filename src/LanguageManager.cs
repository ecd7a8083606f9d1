/*
 * Chooses the UI language when the singleton is built, loads its built-in translation text from
 * Resources and collects the loading-tip keys for the current platform. The choice comes from a
 * saved PlayerPrefs entry, else the device language when AutoDetect is on, else DefaultLanguage.
 * SetLanguage saves a new choice and reloads from the asset bundle. The static GetValue overloads
 * wrap I18N lookups so a missing translation shows its key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager : MonoSingleton<LanguageManager>
{
    private const string LanguageKey = "Language";

    /// <summary>
    /// Languages accepted by auto-detection, mapped to their native display names; a saved or
    /// explicitly set language is not checked against this table.
    /// </summary>
    public static readonly Dictionary<SystemLanguage, string> SupportedLanguages = new Dictionary<SystemLanguage, string>
    {
        {SystemLanguage.English, "English"},{SystemLanguage.German, "Deutsch"},{SystemLanguage.Spanish, "Español" },
        {SystemLanguage.French, "Français" },{SystemLanguage.Italian, "Italiano" },{SystemLanguage.ChineseSimplified, "简体中文" },
        {SystemLanguage.ChineseTraditional, "繁體中文"},{SystemLanguage.Japanese, "日本語"},{SystemLanguage.Portuguese, "Português"},
        {SystemLanguage.Russian, "Русский"},{SystemLanguage.Korean, "한국어"}
    };

    [InspectorReadOnly]
    public SystemLanguage CurrentLanguage;

    public bool AutoDetect = true;

    public SystemLanguage DefaultLanguage = SystemLanguage.English;

    /// <summary>
    /// A saved value wins over auto-detection; a saved value that cannot be parsed is deleted, so
    /// the next start goes back to detection.
    /// </summary>
    private void DetectCurrentLanguage()
    {
        CurrentLanguage = DefaultLanguage;
        if (PlayerPrefs.HasKey(LanguageKey))
        {
            var langName = PlayerPrefs.GetString(LanguageKey);
            try
            {
                CurrentLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), langName);
            }
            catch (Exception e)
            {
                CurrentLanguage = DefaultLanguage;
                PlayerPrefs.DeleteKey(LanguageKey);
                PlayerPrefs.Save();
            }
        }
        else
        {
            if (AutoDetect)
            {
                CurrentLanguage = Application.systemLanguage;
                // Unity may report plain Chinese, which maps to Simplified, except on Android,
                // where the country code TW or HK selects Traditional.
                if (CurrentLanguage == SystemLanguage.Chinese)
                {
                    CurrentLanguage = SystemLanguage.ChineseSimplified;

                    if (Application.platform == RuntimePlatform.Android)
                    {
                        var country = Android.GetCountry();
                        if (country.ToUpper() == "TW" || country.ToUpper() == "HK")
                           CurrentLanguage = SystemLanguage.ChineseTraditional;
                        
                    }
                }
               
                // Runs after the Chinese mapping, so a device reporting Dutch, which is not in the
                // table, falls back to DefaultLanguage.
                if (!SupportedLanguages.ContainsKey(CurrentLanguage))
                    CurrentLanguage = DefaultLanguage;
            }
        }
    }

    /// <summary>
    /// Reads the Language asset named after CurrentLanguage from the languages bundle; if none is
    /// found, the dictionary already loaded stays active. LoadingTipKeys is not rebuilt here.
    /// </summary>
    public void LoadLanguage()
    {
        var language = ABManager.LoadAsset<Language>("languages",CurrentLanguage.ToString());
        if (language != null)
            I18N.LoadLanguage(language.Dict);
    }

    private static readonly List<string> LoadingTipKeys = new List<string>();

    /// <summary>
    /// Returns null when no tip keys were collected, and GetRandomLoadingTip passes that null
    /// straight to GetValue.
    /// </summary>
    private static string GetRandomLoadingTipKey()
    {
        if (LoadingTipKeys.Count > 0)
        {
            var index = UnityEngine.Random.Range(0, LoadingTipKeys.Count);
            return LoadingTipKeys[index];
        }
        return null;
    }

    public static string GetRandomLoadingTip()
    {
        return GetValue(GetRandomLoadingTipKey());
    }

    private void LoadBuildInLanguage()
    {
        var language = Resources.Load<TextAsset>(CurrentLanguage.ToString());
        if (language != null)
        {
            I18N.LoadLanguage(language.text);

            var platform = GameConfig.Platform.ToString();
            LoadingTipKeys.Clear();
            foreach (var key in I18N.AllKeys)
            {
                // A key with an underscore is platform-specific and is kept only if it contains
                // the platform string; with Android, LoadingTip_Android is kept and LoadingTip_IOS
                // is not. Keys without an underscore apply to every platform.
                if (key.StartsWith("LoadingTip"))
                {
                    if (key.Contains("_"))
                    {
                        if (key.Contains(platform))
                            LoadingTipKeys.Add(key);
                    }
                    else
                    {
                        LoadingTipKeys.Add(key);
                        
                    }
                }
            }
        }
    }

    public void SetLanguage(SystemLanguage language)
    {
        CurrentLanguage = language;
        PlayerPrefs.SetString(LanguageKey, language.ToString());
        PlayerPrefs.Save();
        LoadLanguage();
    }

    /// <summary>
    /// When a non-blank key has no translation or a blank one, the key itself is returned so the
    /// gap shows on screen; a blank key returns whatever I18N gives.
    /// </summary>
    public static string GetValue(string key)
    {
        var value = I18N.GetValue(key);

        if (!Extensions.IsNullOrWhiteSpace(key) && Extensions.IsNullOrWhiteSpace(value))
            return key;
        
        return value;
    }

    public static string GetValue(string key, object arg0)
    {
        var value = I18N.GetValue(key, arg0);
        if (!Extensions.IsNullOrWhiteSpace(key) && Extensions.IsNullOrWhiteSpace(value))
            return key;
        return value;
    }

    public static string GetValue(string key, object arg0, object arg1)
    {
        var value= I18N.GetValue(key, arg0, arg1);
        if (!Extensions.IsNullOrWhiteSpace(key) && Extensions.IsNullOrWhiteSpace(value))
            return key;
        return value;
    }

    public static string GetValue(string key, object arg0, object arg1, object arg2)
    {
        var value = I18N.GetValue(key, arg0, arg1, arg2);
        if (!Extensions.IsNullOrWhiteSpace(key) && Extensions.IsNullOrWhiteSpace(value))
            return key;
        return value;
    }

    public static string GetValue(string key, params object[] values)
    {
        var value = I18N.GetValue(key, values);
        if (!Extensions.IsNullOrWhiteSpace(key) && Extensions.IsNullOrWhiteSpace(value))
            return key;
        return value;
    }

    /// <summary>
    /// Separator between words: empty for both Chinese variants and a single space for every other
    /// language.
    /// </summary>
    public string GetLanguageSpace()
    {
        if (CurrentLanguage == SystemLanguage.ChineseSimplified || CurrentLanguage ==SystemLanguage.ChineseTraditional)
            return string.Empty;

        return " ";
    }

    /// <summary>
    /// Detection must run first because the built-in text is loaded by the name of CurrentLanguage.
    /// </summary>
    protected override void Construct()
    {
        DetectCurrentLanguage();
        LoadBuildInLanguage();
    }

    protected override void Release()
    {
    }
}
