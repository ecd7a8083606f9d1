/*
 * Shows one team-chat donation request: tank icon, rarity art, the request text and a
 * donated/limit progress bar. SetUp loads a DonationRequestMessage. Update then refreshes, at most
 * every half second, whether the local player can donate and why not, keeping that reason code in
 * _reason. ClickDonation turns the reason into a tip, or donates and advances the bar at once
 * through SetReceiveNum. SetReceiveNum shares _tweener so that bar animations never overlap.
 */
using System;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public sealed class TeamDonationRequestItem : ChatTextMsgItem
{
    private int _userId;
    private int _tankId;
    private int _receiveNum;
    private int _limitNuml;
    private long _requestTime;
    private int _reason;
    /// <summary>
    /// Holds the Time.time of the last refresh. Starting at 0, the first refresh happens once more
    /// than 0.5 seconds of game time have passed.
    /// </summary>
    private float _lastUpdateTime;
    /// <summary>
    /// Keeps the running progress tween so a new increase can first complete it and not animate
    /// against it.
    /// </summary>
    private Tweener _tweener;

    [Bind("blueprintCount")] private readonly Property<string> _privateBlueprintCountProperty = new Property<string>();
    [Bind("needCoolDown")] private readonly BoolProperty _privateNeedCoolDownProperty = new BoolProperty();
    [Bind("progress")] private readonly FloatProperty _privateProgressProperty = new FloatProperty();
    [Bind("progressText")] private readonly Property<string> _privateProgressTextProperty = new Property<string>();
    [Bind("donationCoolingTime")] private readonly Property<string> _privateDonationCoolingTimeProperty = new Property<string>();
    [Bind("requestMsg")] private readonly Property<string> _privateRequestMsgProperty = new Property<string>();
    [Bind("canDonation")] private readonly BoolProperty _privateCanDonationProperty = new BoolProperty();
    [Bind("tankIcon")] private readonly Property<string> _privateTankIconProperty = new Property<string>();
    [Bind("tankRarity")] private readonly Property<string> _privateTankRarityProperty = new Property<string>();

    public string BlueprintCount
    {
        get { return _privateBlueprintCountProperty.GetValue(); }
        set { _privateBlueprintCountProperty.SetValue(value); }
    }

    public bool NeedCoolDown
    {
        get { return _privateNeedCoolDownProperty.GetValue(); }
        set { _privateNeedCoolDownProperty.SetValue(value); }
    }

    public float Progress
    {
        get { return _privateProgressProperty.GetValue(); }
        set { _privateProgressProperty.SetValue(value); }
    }

    public string ProgressText
    {
        get { return _privateProgressTextProperty.GetValue(); }
        set { _privateProgressTextProperty.SetValue(value); }
    }

    public string DonationCoolingTime
    {
        get { return _privateDonationCoolingTimeProperty.GetValue(); }
        set { _privateDonationCoolingTimeProperty.SetValue(value); }
    }

    public string RequestMsg
    {
        get { return _privateRequestMsgProperty.GetValue(); }
        set { _privateRequestMsgProperty.SetValue(value); }
    }

    public bool CanDonation
    {
        get { return _privateCanDonationProperty.GetValue(); }
        set { _privateCanDonationProperty.SetValue(value); }
    }

    public string TankIcon
    {
        get { return _privateTankIconProperty.GetValue(); }
        set { _privateTankIconProperty.SetValue(value); }
    }

    public string TankRarity
    {
        get { return _privateTankRarityProperty.GetValue(); }
        set { _privateTankRarityProperty.SetValue(value); }
    }

    /// <summary>
    /// Updates the count and moves the bar to receiveNum / limit. Example: limit 10 and receiveNum
    /// 3 give p = 0.3 and the text "3/10". The division is in float, so a limit of 0 yields
    /// Infinity or NaN instead of throwing.
    /// </summary>
    private void SetReceiveNum(int receiveNum)
    {
        _receiveNum = receiveNum;
        float p = ((float)_receiveNum / _limitNuml); ;
        // A drop in progress snaps at once. A rise animates over 0.5 seconds, after any running
        // tween is completed so its final value is applied before the new one starts.
        if (Progress > p)
        {
            Progress = p;
        }
        else
        {
            if (_tweener != null && _tweener.IsPlaying())
            {
                _tweener.Complete();
            }
            _tweener = DOTween.To(() => Progress, (x) => Progress = x, p, 0.5f).SetAutoKill();
        }
        ProgressText = _receiveNum + "/" + _limitNuml;
    }

    public void SetUp(DonationRequestMessage msg)
    {
        Visible = true;
        // Visible is set before this check, so a repeat call with the same non-empty Id shows the
        // item but skips the rebuild. An empty Id always rebuilds.
        if (!string.IsNullOrEmpty(msg.Id) && MsgId == msg.Id)
        {
            return;
        }
        MsgId = msg.Id;
        Msg = msg.TextContent;
        IsVip = msg.IsVip;
        _userId = msg.UserId;
        IsMe = msg.UserId == UserProfile.Inst.id;
        Alias = IsMe ? LanguageManager.GetValue("YOU") : msg.SendAlias;
        _requestTime = msg.RequestTime;
        _tankId = msg.TankId;
        // Both the rarity sprite and the request text come from the tank's config entry, so
        // _tankId must be set before this lookup.
        TankEtcInfo etcInfo = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(_tankId);
        TankRarity = UIDataUtils.GetTankBlueprintBottomSpritePath(etcInfo.TankRarity);
        TankIcon = UIDataUtils.GetTankPrefabName(_tankId);
        RequestMsg = LanguageManager.GetValue("RequestInProgress",
            LocalizeUtils.GetBpTypeLowerName(etcInfo.TankRarity), LocalizeUtils.GetTankName(_tankId));
        IsMe = _userId == UserProfile.Inst.id;
        _limitNuml = msg.Limit;
        // Runs last because SetReceiveNum divides by _limitNuml, which is assigned just above.
        SetReceiveNum(msg.ReceiveNum);
    }

    public void Update()
    {
        // Throttles the profile queries to one every 0.5 seconds of game time instead of every
        // frame.
        if ((Time.time - _lastUpdateTime) > 0.5f)
        {
            _lastUpdateTime = Time.time;
            // The profile writes the blocking reason into _reason. ClickDonation later reads it,
            // so a click acts on a reason that can be up to half a second old. The sender's own
            // request is never donatable.
            CanDonation = ProfileMgr.DonationProfile.CanDonation(_userId, _requestTime, _tankId, out _reason) && !IsMe;
            int haveBlueprint = ProfileMgr.BlueprintProfile.GetOwnBlueprint(_tankId);
            int level = ProfileMgr.TankLevelProfile.GetTankLevel(_tankId);
            int needBluepring = MonoSingleton<TankInfoManager>.Inst.GetNeedBp(_tankId, level);
            BlueprintCount = string.Format("{0}{1} / {2}", LanguageManager.GetValue("YouOwn"), haveBlueprint,
                needBluepring);
            // Reason 3 is the only reason that shows the cooldown timer; all others clear
            // NeedCoolDown.
            if (!CanDonation && !IsMe && _reason == 3)
            {
                NeedCoolDown = true;
                DonationCoolingTime = TimeFormatter.FormatTime(ProfileMgr.DonationProfile.DonationCoolingTime,
                    TimeFormatter.TimeUnitType.t1);
            }
            else
            {
                NeedCoolDown = false;
            }
        }
    }

    public void ClickDonation()
    {
        // Reasons 1 and 2 return before any config lookup. The other reasons need the tank's
        // rarity and, for reason 6, the league limit.
        Debug.Log("不能捐赠的原因：" + _reason);
        if (_reason == 1)
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("CanotDonateSelf"), Color.red);
            return;
        }
        if (_reason == 2)
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("NewerCanotDonate"),
                Color.red);
            return;
        }
        var etcInfo = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(_tankId);
        var tankRarity = etcInfo.TankRarity;
        // Rarity values above 1000 read the league property "p4"; all others read "p3". The result
        // appears only in the reason 6 tip.
        bool isAdvTankBp = ((int)tankRarity) > 1000;
        int limitNum = CfgDataCollection.GetLeagueCfgData(true).GetProperty(ProfileMgr.TankMedalProfile.GetMedal(),
                               isAdvTankBp
                                   ? "p4"
                                   : "p3");
        if (_reason == 3)
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("DonateLater"), Color.red);
        }
        else if (_reason == 4)
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("CanotDonateYet",
                LocalizeUtils.GetTankRarity(tankRarity)), Color.red);
        }
        else if (_reason == 5)
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("CanotDonateToday",
                LocalizeUtils.GetTankRarity(tankRarity)), Color.red);
        }
        else if (_reason == 6)
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("DonateLimit",
                limitNum), Color.red);
        }
        else if (_reason == 7)
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("HaveNoEnoughBp"), Color.red);
        }
        else
        {
            // Any reason not listed above, including 0, falls through to a real donation attempt.
            // The server request and the local +1 happen only when the profile accepts it.
            if (ProfileMgr.DonationProfile.Donation(_tankId, _userId, _requestTime))
            {
                MonoSingleton<Server>.Inst.HandRequest("Donation", _tankId, _userId, _requestTime);

                //立即更新进度条(乐观更新)
                SetReceiveNum(_receiveNum + 1);
            }
        }
    }

    public void ClickInfo()
    {
        // Opens the shared donation-request bubble with fixed direction flags and a zero offset;
        // no per-item data is passed.
        PageHepler.CallDonationRequestBubble(Direction.Top | Direction.Bottom, new Vector2(), Direction.Top);
    }
}
