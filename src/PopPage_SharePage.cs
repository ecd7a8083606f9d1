/*
 * Shows a captured image passed in the page parameters and lets the player post it with a
 * localized title and description through FBHelper. OnBringIn takes the texture from the
 * "CaptureTexture" parameter. ClickShare encodes it to JPG once and caches the bytes and size.
 * OnTapClose clears the parameter, the texture and the cache so the next opening starts fresh.
 * While the component is enabled, each UserProfileUpdate reruns OnBringIn.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 分享页面
/// </summary>
public class PopPage_SharePage : AbstractPage
{
    #region View
    public RawImage RawImage;

    /// <summary>
    /// 是否点击分享
    /// </summary>
    [NonSerialized] public bool ClickedShare = false;

    #endregion

    #region UI绑定属性

    private readonly UIBinding.BoolProperty _privateHasSharedProperty = new UIBinding.BoolProperty();

    /// <summary>
    /// Filled once in OnCreate from the misc config's diamond reward, not on each bring-in.
    /// </summary>
    private readonly UIBinding.IntProperty _privateRewardCountProperty = new UIBinding.IntProperty();

    private readonly UIBinding.Property<string> _privateInputTextProperty = new UIBinding.Property<string>();

    private readonly UIBinding.BoolProperty _privateInputVisibleProperty = new UIBinding.BoolProperty();
    public bool HasShared
    {
        get
        {
            return _privateHasSharedProperty.GetValue();
        }
        set
        {
            _privateHasSharedProperty.SetValue(value);
        }
    }
    public int RewardCount
    {
        get
        {
            return _privateRewardCountProperty.GetValue();
        }
        set
        {
            _privateRewardCountProperty.SetValue(value);
        }
    }
    public string InputText
    {
        get
        {
            return _privateInputTextProperty.GetValue();
        }
        set
        {
            _privateInputTextProperty.SetValue(value);
        }
    }
    public bool InputVisible
    {
        get
        {
            return _privateInputVisibleProperty.GetValue();
        }
        set
        {
            _privateInputVisibleProperty.SetValue(value);
        }
    }

    #endregion

    public CaptureTextureBKG CaptureTextureBKG;

    private byte[] _bytes;
    private int _width;
    private int _height;

    void OnEnable()
    {
        // The handler is OnBringIn itself, so a profile update also clears InputText and reassigns
        // the texture from Param, besides refreshing HasShared.
        Messenger.AddListener(EventID.UserProfileUpdate, OnBringIn);
    }

    void OnDisable()
    {
        Messenger.RemoveListener(EventID.UserProfileUpdate, OnBringIn);
    }

    public override void OnCreate()
    {
        RewardCount = CfgDataCollection.GetMiscCfgData().ShareRewardDiamond;
    }

    public override void OnBringIn()
    {
        CaptureTextureBKG.SetSptiteSize();
        // True once the profile records at least one share, e.g. a total count of 1.
        HasShared = ProfileMgr.DailyShareRwdProfile.GetTotalSharedCount() > 0;

        InputText = string.Empty;
        if (Param.ContainsKey("CaptureTexture"))
        {
            RawImage.texture = Param["CaptureTexture"] as Texture2D;
        }
    }

    /// <summary>
    /// 点击分享
    /// </summary>
    public void ClickShare()
    {
        if (RawImage.texture!=null)
        {
            // Encoding happens only on the first click. Later clicks reuse the cached bytes until
            // OnTapClose clears them.
            if (_bytes == null)
            {
                Texture2D t = RawImage.texture as Texture2D;
                _bytes = t.EncodeToJPG();
                _width = t.width;
                _height = t.height;
                // Apply with makeNoLongerReadable true drops the texture's CPU-side copy, so it
                // cannot be encoded again. The cached bytes are what later clicks send.
                t.Apply(false, true);
            }
            string title = LanguageManager.GetValue("FShareTitle");
            string description = LanguageManager.GetValue("FShareDesc");
            FBHelper.PostImage(_bytes, _width, _height, title, description, (success, result) =>
            {
                Debug.Log("Share Result : " + result);
                if (success)
                {
                    // On success the server is sent the SharedSuccess request before the success
                    // tip is shown.
                    MonoSingleton<Server>.Inst.HandRequest("SharedSuccess");
                    MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("PostSuccess"),Color.red);
                }
                else
                {
                    MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("PostFail"), Color.red);
                }
            });
            // Set as soon as the post is started, before its callback reports success or failure.
            ClickedShare = true;
        }
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void OnTapClose()
    {
        if (Param.ContainsKey("CaptureTexture"))
        {
            Param.Remove("CaptureTexture");
        }
        RawImage.texture = null;
        // Clearing the cache makes the next share encode whatever texture is shown at that time.
        _bytes = null;

        Hide();
    }
}
