#if !USE_NEW_RESOURCE_MGR
#else
using ResourceManagement;
#endif
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public enum CalcVolumeDisFactorScheme
{
    Default,

    TankExplosion,
}

public class AudioManager : MonoSingleton<AudioManager>
{
    public const int MAX_DIS = 5000;

    private const int SameFightingClipMaxCnt = 3;

    /// <summary>
    /// 存储从文件加载进来的clip，缓存起来，避免下次放的时候再去文件系统load
    /// </summary>
    private Hashtable audioClip_ht;
    /// <summary>
    /// 存储可打断氛围音效的序列,键是clip名字，值是氛围音效列表
    /// </summary>
    private Dictionary<string, List<MyBaseAudioSource>> interruptibleAudioSourcePool;
    /// <summary>
    /// 记录可打断氛围音效的上次使用音源的索引
    /// </summary>
    private Dictionary<string, int> lastPlayIndexDic;
    //主角的lister,计算音量衰减用
    private UnityEngine.Transform listenerTrans;

    UnityEngine.AudioSource mAudioSource;

    private AudioSource MyAudioSource
    {
        get
        {
            if (mAudioSource == null)
            {
                mAudioSource = GetComponent<AudioSource>();
            }
            if (mAudioSource == null)
            {
                mAudioSource = gameObject.AddComponent<AudioSource>();
            }
            return mAudioSource;
        }
    }

    protected override void Construct()
    {
        audioClip_ht = new Hashtable();
        interruptibleAudioSourcePool = new Dictionary<string, List<MyBaseAudioSource>>();
        lastPlayIndexDic = new Dictionary<string, int>();
    }

    protected override void Release()
    {
        audioClip_ht = null;
        foreach (var pair in interruptibleAudioSourcePool)
        {
            pair.Value.Clear();
        }
        interruptibleAudioSourcePool.Clear();
        interruptibleAudioSourcePool = null;
        lastPlayIndexDic.Clear();
        lastPlayIndexDic = null;
    }

    /// <summary>
    /// 确保只有一个AudicListnerd的组件
    /// </summary>
    /// <param name="theOnlyAudioListner">保留的AudioListnerd</param>
    public static void KeepAnOnlyAutioListener(UnityEngine.AudioListener theOnlyAudioListner)
    {
        //场景切换之后会把之前创建的对象销毁
        //为什么摄像机上的AudioLitner没有销毁？

        //为确保只有一个AudioListner，通过循环获取，除了主角的，其他全部禁掉。
        UnityEngine.AudioListener[] allListners = UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.AudioListener)) as UnityEngine.AudioListener[];
        if (allListners != null)
        {
            for (int i = 0; i < allListners.Length; i++)
            {
                UnityEngine.AudioListener otherListner = allListners[i];
                if (otherListner != null && otherListner != theOnlyAudioListner)
                {
                    otherListner.enabled = false;
                }
            }
        }
    }

    public void BindListener(UnityEngine.Transform listenerTrans)
    {
        this.listenerTrans = listenerTrans;
    }

    /// <summary>
    /// 计算距离引起的音量因子
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    float CalcVolumeDisFactor(UnityEngine.Vector3 position)
    {
        if (listenerTrans == null) return 1;
        var dis = (position - listenerTrans.position).sqrMagnitude;
        if (dis < 100)
        {
            return 1;
        }

        if (dis < 900)
        {
            return 0.6f;
        }

        if (dis < 6400)
        {
            return 0.4f;
        }

        if (dis < 22500)
        {
            return 0.2f;
        }

        if (dis < 40000)
        {
            return 0.1f;
        }
        return 0.0f;
    }

    float CalcVolumeDisFactor_TankExplision(UnityEngine.Vector3 position)
    {
        if (listenerTrans == null) return 1;
        var dis = (position - listenerTrans.position).sqrMagnitude;
        if (dis < 100)
        {
            return 1;
        }

        if (dis < 900)
        {
            return 0.8f;
        }

        if (dis < 6400)
        {
            return 0.6f;
        }

        if (dis < 22500)
        {
            return 0.4f;
        }

        if (dis < 40000)
        {
            return 0.3f;
        }
        return 0.2f;
    }
    
    UnityEngine.AudioClip GetAudioClip(string _clipPath)
    {
        UnityEngine.AudioClip clip = null;
        if (audioClip_ht.Contains(_clipPath))
        {
            clip = audioClip_ht[_clipPath] as UnityEngine.AudioClip;
        }
        else
        {
            clip = Loader.AudioLoader(_clipPath);
            audioClip_ht[_clipPath] = clip;
        }
        return clip;
    }

    /// <param name="_clipPath"></param>
    /// <param name="pos"></param>
    /// <param name="_volume"></param>
    /// <returns>播放ID,-1表示播放失败（音效被音量衰减至0，不参与播放）</returns>
    public int PlayClip(string _clipPath, UnityEngine.Vector3 pos, float _volume, CalcVolumeDisFactorScheme factorScheme)
    {
        MyBaseAudioSource aSource = GetInterruptibleAudioSource(_clipPath);

        switch (factorScheme)
        {
            case CalcVolumeDisFactorScheme.Default:
                _volume *= CalcVolumeDisFactor(pos);
                break;
            case CalcVolumeDisFactorScheme.TankExplosion:
                _volume *= CalcVolumeDisFactor_TankExplision(pos);
                break;
            default:
                _volume *= CalcVolumeDisFactor(pos);
                break;
        }

        if (aSource != null)
        {
            return aSource.PlayClip(_volume, pos);
        }
        return -1;
    }

    /// <summary>
    /// 获取可打断氛围音效的AudioSource
    /// </summary>
    /// <param name="_clipPath"></param>
    /// <returns></returns>
    MyBaseAudioSource GetInterruptibleAudioSource(string _clipPath)
    {
        if (_clipPath == null)
        {
            return null;
        }
        List<MyBaseAudioSource> asList;
        if (!interruptibleAudioSourcePool.TryGetValue(_clipPath, out asList))
        {
            asList = new List<MyBaseAudioSource>();
            interruptibleAudioSourcePool[_clipPath] = asList;
        }

        MyBaseAudioSource aSource = null;
        for (int i = 0; i < asList.Count; i++)
        {
            if (!asList[i].IsActive)
            {
                aSource = asList[i];
                break;
            }
        }
        if (aSource == null)
        {
            //空闲音源数量不足
            if (asList.Count < SameFightingClipMaxCnt)
            {
                var soundGO = new GameObject();
                soundGO.name = _clipPath + "_breakable";
                soundGO.transform.parent = base.transform;
                aSource = soundGO.AddComponent<MyBaseAudioSource>();
                var audioClip = GetAudioClip(_clipPath);
                aSource.Init(_clipPath, audioClip);
                asList.Add(aSource);
            }
            else
            {
                //取上次使用音源的下一个
                int index;
                lastPlayIndexDic.TryGetValue(_clipPath, out index);
                index++;
                if (index >= asList.Count)
                {
                    index = 0;
                }
                lastPlayIndexDic[_clipPath] = index;
                aSource = asList[index];
            }
        }
        return aSource;
    }

    /// <summary>
    /// 停止clip
    /// </summary>
    /// <param name="playID"></param>
    public void StopClip(int playID)
    {
        var found = false;
        foreach (var aSourceList in interruptibleAudioSourcePool.Values)
        {
            foreach (var audioSource in aSourceList)
            {
                if (audioSource.PlayID == playID)
                {
                    if (audioSource.IsActive)
                    {
                        audioSource.Stop();
                    }
                    found = true;
                    break;
                }
            }
            if (found)
            {
                break;
            }
        }
    }

    /// <summary>
    /// 获取
    /// </summary>
    /// <param name="playIDList"></param>
    public List<MyBaseAudioSource> GetAudioSourceList(List<int> playIDList)
    {
        var ret = new List<MyBaseAudioSource>();
        foreach (var aSourceList in interruptibleAudioSourcePool.Values)
        {
            foreach (var audioSource in aSourceList)
            {
                if (playIDList.Contains(audioSource.PlayID))
                {
                    ret.Add(audioSource);
                }
            }
        }
        return ret;
    }
    /// <summary>
    /// 播放UI类音效
    /// </summary>
    /// <param name="clip"></param>
    public void PlayOneShot(UnityEngine.AudioClip clip, float valume)
    {
        MyAudioSource.PlayOneShot(clip, valume);
    }
}
