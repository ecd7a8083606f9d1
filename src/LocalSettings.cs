/*
 * Keeps the music, sound and language settings in player prefs, with every key prefixed by the
 * current user id through MakeKey. The constructor reads music and sound once into fields, and
 * their getters return those cached copies. The Language getter reads prefs again on every call.
 * Setting MusicOn also broadcasts "SwitchMusic" with the new value; SoundOn does not broadcast.
 * Each member defers to its static XLua DelegateBridge field when that field is set.
 */
using UnityEngine;
using XLua;


public class LocalSettings : ILocalSettings
{
    private bool musicOn;
    private bool soundOn;
    private string language;
    private PlayerPrefsWithKeyWrapper prefs;

    public LocalSettings()
    {
        // These defaults are overwritten right away by the prefs reads, which fall back to the
        // same value true.
        musicOn = true;
        soundOn = true;
        // MakeKey builds the stored key, so "MusicOn" for user id 42 is stored as "42_MusicOn".
        prefs = new PlayerPrefsWithKeyWrapper(MakeKey);
        musicOn = prefs.GetBool("MusicOn", true);
        soundOn = prefs.GetBool("SoundOn", true);
        // The prefs reads come before this check, so a constructor bridge runs on an object whose
        // fields are already loaded.
        if (null != _c__Hotfix0_ctor)
        {
            _c__Hotfix0_ctor.__Gen_Delegate_Imp21(this);
            return;
        }

    }

    public bool MusicOn
	{
		get
		{
            if (null != __Hotfix0_get_MusicOn)
            {
                return __Hotfix0_get_MusicOn.__Gen_Delegate_Imp22(this);
            }

            return musicOn;
        }
		set
		{
            if (null != __Hotfix0_set_MusicOn)
            {
                __Hotfix0_set_MusicOn.__Gen_Delegate_Imp73(this, value);
                return;
            }

            musicOn = value;
            // The value is saved before the broadcast, so a listener that reads prefs sees the new
            // value.
            prefs.SetBool("MusicOn", value);
            // DONT_REQUIRE_LISTENER lets the broadcast go out even when nothing is subscribed.
            Messenger<bool>.Broadcast("SwitchMusic",musicOn, MessengerMode.DONT_REQUIRE_LISTENER);
        }
	}

    public bool SoundOn
	{
		get
		{
            if (null != __Hotfix0_get_SoundOn)
            {
                return __Hotfix0_get_SoundOn.__Gen_Delegate_Imp22(this);
            }

            return soundOn;
        }
		set
		{
            if (null != __Hotfix0_set_SoundOn)
            {
                __Hotfix0_set_SoundOn.__Gen_Delegate_Imp73(this, value);
                return;
            }

            soundOn = value;
            prefs.SetBool("SoundOn", value);
        }
	}

    public string Language
    {
        get
        {
            if (null != __Hotfix0_get_Language)
            {
                return __Hotfix0_get_Language.__Gen_Delegate_Imp36(this);
            }

            // "English" is only the fallback when no key is stored; the language field is
            // refreshed from prefs on each read.
            language = prefs.GetString("Language", "English");
            return language;
        }
        set
        {
            if (null != __Hotfix0_set_Language)
            {
                __Hotfix0_set_Language.__Gen_Delegate_Imp17(this, value);
                return;
            }

            language = value;
            prefs.SetString("Language", value);
        }
    }

    public bool IsLanguageSet
    {
        get
        {
            if (null != __Hotfix0_get_IsLanguageSet)
            {
                return __Hotfix0_get_IsLanguageSet.__Gen_Delegate_Imp22(this);
            }

            // Tests whether the key exists, so a stored "English" is told apart from the fallback
            // default.
            return prefs.HasKey("Language");
        }
    }

    private string MakeKey(string key)
    {
        if (null != __Hotfix0_MakeKey)
        {
            return __Hotfix0_MakeKey.__Gen_Delegate_Imp152(this, key);
        }

        // Joins Identifys.UserId and the key with an underscore.
        return Identifys.UserId + "_" + key;
    }

    private static DelegateBridge _c__Hotfix0_ctor;
    private static DelegateBridge __Hotfix0_get_MusicOn;
    private static DelegateBridge __Hotfix0_set_MusicOn;
    private static DelegateBridge __Hotfix0_get_SoundOn;
    private static DelegateBridge __Hotfix0_set_SoundOn;
    private static DelegateBridge __Hotfix0_get_Language;
    private static DelegateBridge __Hotfix0_set_Language;
    private static DelegateBridge __Hotfix0_get_IsLanguageSet;
    private static DelegateBridge __Hotfix0_MakeKey;
}
