using UnityEngine;
using System.Collections.Generic;
#if !USE_NEW_RESOURCE_MGR
#else
using ResourceManagement;
#endif

public class AudioHelper
{
    private static AudioData _audioData = null;
    public static void LoadAudioConfigData()
    {
        _audioData = Loader.ScriptableConfigLoader<AudioData>("AudioConfig");
    }

    private static string GetAudioPath(string id)
    {
        return GetAudioName(id);
    }
    private static string GetAudioName(string id)
    {
        AudioConfig audioConfig;
        _audioData.Data.TryGetValue(id, out audioConfig);
        return audioConfig.Name;
    }
    public static float GetAudioVolume(string id)
    {
        AudioConfig audioConfig;
        _audioData.Data.TryGetValue(id, out audioConfig);
        return audioConfig.Volume;
    }

    public static AudioClip GetAudioClip(string clipId)
    {
        var audioPath = GetAudioPath(clipId);
            
        var audioClip = Loader.AudioLoader(audioPath);
        return audioClip;
    }

    /// <summary>
    /// 播放声音（3D音效）
    /// </summary>
    /// <param name="clipId"></param>
    /// <returns>播放ID,-1表示播放失败（音效被音量衰减至0，不参与播放）</returns>
    public static int PlayClip(string clipId, Vector3 pos)
    {
        return PlayClipWithScheme(clipId, pos);
    }

    /// <summary>
    /// 播放声音（3D音效），指定音效衰减系数计算方法，大炮爆炸用
    /// </summary>
    /// <param name="clipId"></param>
    /// <param name="pos"></param>
    /// <param name="factorScheme"></param>
    /// <returns></returns>
    public static int PlayClipWithScheme(string clipId, Vector3 pos, CalcVolumeDisFactorScheme factorScheme =CalcVolumeDisFactorScheme.Default)
    {
        if (ProfileMgr.LocalSettings.SoundOn == false)
            return -1;

        var audioVolume = GetAudioVolume(clipId);

        var audioPath = GetAudioPath(clipId);

        return AudioManager.Inst.PlayClip(audioPath, pos, audioVolume, factorScheme);

    }

    public static void StopClip(int playID)
    {
        if (ProfileMgr.LocalSettings.SoundOn)
        {
            AudioManager.Inst.StopClip(playID);
        }
    }

    /// <summary>
    /// 获取音效
    /// </summary>
    /// <param name="playIDList"></param>
    /// <returns></returns>
    public static List<MyBaseAudioSource> GetAudioSourceList(List<int> playIDList)
    {
        return AudioManager.Inst.GetAudioSourceList(playIDList);
    }

    /// <summary>
    /// 如果播放类UI音效，请使用此API活鼠标悬停/按下音效
    /// </summary>
    /// <param name="clipId">音频ID</param>
    public static void PlayUIClip(string clipId)
    {
        if (ProfileMgr.LocalSettings.SoundOn == false)
            return;

        var audioVolume = GetAudioVolume(clipId);

        var audioclip = GetAudioClip(clipId);

        AudioManager.Inst.PlayOneShot(audioclip, audioVolume);
    }

    public static void PlayButtonClickClip()
    {
        PlayUIClip("BtnClick");
    }
}
