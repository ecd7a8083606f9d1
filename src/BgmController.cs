/*
 * Keeps one music player alive across scenes that picks a clip by name, applies its configured
 * volume and the saved music-on setting, and can fade it out. PlayMusic is where clips get
 * started; the in-game and main-menu helpers only choose the name. A SwitchMusic message mutes or
 * unmutes the source at any time. PlayMusic and FadeOut both stop running coroutines first, so a
 * new track cancels a fade.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class BGMController : MonoSingleton<BGMController>
{
    static string MainMenuMusic = "MainMenuMusic";
    static string InGameMusic = "InGameMusic";
    static string InGameMusic_Event = "InGameMusic_Event";
    AudioSource audioSource;
    
    //fadeout功能
    //播放背景音乐的时候，会调用setvolume，导致和fadeout冲突
    public bool IsFadingOut { get; private set; }

    protected override void Construct()
    {
        // The listener added here stays registered across scene loads until Release removes it.
        DontDestroyOnLoad(gameObject);
        Messenger<bool>.AddListener("SwitchMusic", OnSwitchMusic);
    }

    protected override void Release()
    {
        Messenger<bool>.RemoveListener("SwitchMusic", OnSwitchMusic);
    }

    void OnSwitchMusic(bool val)
    {
        audioSource.mute = !val;
    }

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayInGameMusic()
    {
        string clipName = null;
        // Outside a game room, or in EctypeMode, the regular track plays; any other mode inside a
        // room gets the event track.
        if (MonoSingleton<GameRoomMgr>.Exist() == false)
        {
            clipName = InGameMusic;
        }
        else if (BattleSetting.ActMode == ActMode.EctypeMode)
        {
            clipName = InGameMusic;
        }
        else
        {
            clipName = InGameMusic_Event;
        }

        if (string.IsNullOrEmpty(clipName) == false)
        {
            PlayMusic(clipName);
        }
    }

    string lastPlayMusicName;

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public void PlayMusic(string name)
    {
        // Start fills audioSource, so calls made before it do nothing.
        if (audioSource == null)
        {
            return;
        }

        if (IsPlaying(name))
        {
            return;
        }

        lastPlayMusicName = name;

        var open = ProfileMgr.LocalSettings.MusicOn;
        OnSwitchMusic(open);

        // Cancels any fade so it cannot keep lowering the volume set below; the flag is cleared
        // here because a stopped coroutine never reaches its own reset.
        StopAllCoroutines();
        IsFadingOut = false;
        audioSource.clip = AudioHelper.GetAudioClip(name);
        audioSource.volume = AudioHelper.GetAudioVolume(name);
        audioSource.Play();
    }

    bool IsPlaying(string clipName)
    {
        if (audioSource == null)
        {
            return false;
        }

        // A track that is fading or has faded to zero counts as not playing, so requesting it
        // again restarts it at its configured volume.
        if (IsFadingOut == false && audioSource.volume > 0 && audioSource.isPlaying && lastPlayMusicName == clipName)
        {
            return true;
        }

        return false;
    }

    public void PlayMainMenuMusic()
    {
        PlayMusic(MainMenuMusic);
    }

    public void DecreaseMainMenuVolume()
    {
        if (audioSource != null)
        {
            // Ducks to 60% of the configured level, e.g. 0.5 becomes 0.3.
            audioSource.volume = AudioHelper.GetAudioVolume(MainMenuMusic) * 0.6f;
        }
    }

    public void RecoverMainMenuVolume()
    {
        if (audioSource != null)
        {
            audioSource.volume = AudioHelper.GetAudioVolume(MainMenuMusic);
        }
    }

    /// <summary>
    /// fadeout音乐
    /// </summary>
    public void FadeOut()
    {
        StopAllCoroutines();
        IsFadingOut = false;
        StartCoroutine("FadeOut_enum");
    }

    IEnumerator FadeOut_enum()
    {
        IsFadingOut = true;
        // Real time keeps the 1.5-second fade independent of Time.timeScale; starting at 0.8, the
        // volume is 0.4 after 0.75 s.
        var current = Time.realtimeSinceStartup;
        var duration = 1.5f;
        var toVolume = audioSource.volume;
        while (Time.realtimeSinceStartup - current < duration)
        {
            float w = (Time.realtimeSinceStartup - current) / duration;
            audioSource.volume = Mathf.Lerp(toVolume, 0, w);
            yield return null;
        }

        // The last frame can land short of w = 1, so zero is set exactly; the clip keeps playing
        // silently.
        audioSource.volume = 0;
        IsFadingOut = false;
    }
}
