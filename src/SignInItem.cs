/*
 * Models one day cell in a sign-in reward list, on either the register-reward track or the
 * daily-login track as IsRegister selects. Its bindable properties drive the cell's display. Click
 * asks the matching profile for the current reward day and a time value, then either shows a tip
 * or claims that day's reward and updates the activity count, the analytics and the seven-day
 * pop-up.
 */
using System;
using UIBinding;
using UnityEngine;

public class SignInItem : ItemContext
{
    private readonly UIBinding.BoolProperty _privateReceiveProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.IntProperty _privateDayProperty = new UIBinding.IntProperty();
    private readonly UIBinding.Property<string> _privateDayStrProperty = new UIBinding.Property<string>();
    private readonly UIBinding.ColorProperty _privateitemColorProperty = new UIBinding.ColorProperty();
    private readonly UIBinding.Property<string> _privateItemNameProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string> _privateIconProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Vector3Property _privateIconScaleProperty = new UIBinding.Vector3Property();
    private readonly UIBinding.Vector3Property _privateIconEulerProperty = new UIBinding.Vector3Property();
    private readonly UIBinding.Property<string> _privateAmountProperty = new UIBinding.Property<string>();
    private readonly UIBinding.BoolProperty _privateCheckMarkProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.BoolProperty _privateIsRegisterProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.BoolProperty _privateCanClickProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.Vector3Property _privatePosProperty = new UIBinding.Vector3Property();

    /// <summary>
    /// Reward id; Click checks its "BX-" and "LT-" prefixes.
    /// </summary>
    public string id;

    public bool Receive
    {
        get
        {
            return this._privateReceiveProperty.GetValue();
        }
        set
        {
            this._privateReceiveProperty.SetValue(value);
        }
    }

    public int Day
    {
        get
        {
            return this._privateDayProperty.GetValue();
        }
        set
        {
            this._privateDayProperty.SetValue(value);
        }
    }

    public string DayStr
    {
        get
        {
            return this._privateDayStrProperty.GetValue();
        }
        set
        {
            this._privateDayStrProperty.SetValue(value);
        }
    }

    public Color itemColor
    {
        get
        {
            return this._privateitemColorProperty.GetValue();
        }
        set
        {
            this._privateitemColorProperty.SetValue(value);
        }
    }

    public string ItemName
    {
        get
        {
            return this._privateItemNameProperty.GetValue();
        }
        set
        {
            this._privateItemNameProperty.SetValue(value);
        }
    }

    public string Icon
    {
        get
        {
            return this._privateIconProperty.GetValue();
        }
        set
        {
            this._privateIconProperty.SetValue(value);
        }
    }

    public Vector3 IconScale
    {
        get
        {
            return this._privateIconScaleProperty.GetValue();
        }
        set
        {
            this._privateIconScaleProperty.SetValue(value);
        }
    }

    public Vector3 IconEuler
    {
        get
        {
            return this._privateIconEulerProperty.GetValue();
        }
        set
        {
            this._privateIconEulerProperty.SetValue(value);
        }
    }

    public string Amount
    {
        get
        {
            return this._privateAmountProperty.GetValue();
        }
        set
        {
            this._privateAmountProperty.SetValue(value);
        }
    }

    public bool CheckMark
    {
        get
        {
            return this._privateCheckMarkProperty.GetValue();
        }
        set
        {
            this._privateCheckMarkProperty.SetValue(value);
        }
    }

    public bool IsRegister
    {
        get
        {
            return this._privateIsRegisterProperty.GetValue();
        }
        set
        {
            this._privateIsRegisterProperty.SetValue(value);
        }
    }

    public bool CanClick
    {
        get
        {
            return this._privateCanClickProperty.GetValue();
        }
        set
        {
            this._privateCanClickProperty.SetValue(value);
        }
    }

    public Vector3 Pos
    {
        get
        {
            return this._privatePosProperty.GetValue();
        }
        set
        {
            this._privatePosProperty.SetValue(value);
        }
    }

    /// <summary>
    /// The profile call chosen by IsRegister fills both the day index and the time value. A
    /// positive time never claims anything and may only show a tip. Otherwise the reward is claimed
    /// only when the returned index equals Day.
    /// </summary>
    public override void Click()
    {
        Double time;
        int getRwDay = -1;
        if (IsRegister)
            getRwDay = ProfileMgr.RegisterRewardProfile.GetNextRewardDayIdx(out time);
        else
            getRwDay = ProfileMgr.DailyLoginRwdProfile.GetActiveRewardDayIdx(out time);
        if (time > 0)
        {
            // The tip shows on the checked cell just before the returned index (index 3 with Day
            // 2), or on day 7.
            if (CheckMark && getRwDay - 1 == Day)
                MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("ReceivedRewardToday"), new Color32(249, 118, 56, 255));
            else if (Day == 7)
                MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("ReceivedRewardToday"), new Color32(249, 118, 56, 255));
        }
        else
        {
            // Only the matching day can be claimed; e.g. index 4 with Day 5 returns here.
            if (getRwDay != Day)
                return;
            // The floating reward text is skipped for ids starting "BX-" or "LT-"; otherwise
            // "x100" is shown as "+100" at Pos.
            if (!id.StartsWith("BX-") && !id.StartsWith("LT-"))
            {
                MonoSingletonAC<TipsMar>.Inst.CreateRewardTip(Amount.Replace('x', '+'), Pos, 0f);
            }
            // Claims through the workflow for the matching track and refreshes that activity
            // type's reward count.
            if (IsRegister)
            {
                PageHepler.Workflow_ReceiveRegisterReward(Day);
                MonoSingleton<ActivityManager>.Inst.GetRwdCount(ActivityType.RegisterReward);
            }
            else
            {
                PageHepler.Workflow_ReceiveDailyLoginRwd(Day);
                MonoSingleton<ActivityManager>.Inst.GetRwdCount(ActivityType.SignReward);
            }
            GameAnalysis.SignInEvent(IsRegister, Day);
            // Clears Receive after claiming, then lets an existing seven-day sign-in page run its
            // delayed hide.
            Receive = false;
            PopPage_SevenDaySignIn popPage_7DaySign = PageMgr.GetPage("PopPage_SevenDaySignIn", null, true) as PopPage_SevenDaySignIn;
            if (popPage_7DaySign != null)
                popPage_7DaySign.DelayHideHandle();
        }
    }
}
