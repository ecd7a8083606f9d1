/*
 * Bindable row of a festival exchange: a bound title, state, collect and reward sizes and count,
 * and two reward lists for the UI. OnTapReceive branches on StateId. In state 1 it builds a
 * localized label from the first reward's type and asks for confirmation in a dialog. On confirm
 * it shows a reward tip for other reward types, sends the exchange for voucherId and records the
 * activity as completed. Any other state shows a red not-enough tip.
 */
using UnityEngine;
using UIBinding;
using System;

public class ExchangeModel : UIBinding.ItemContext
{
    /// <summary>
    /// model
    /// </summary>
    private readonly UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();
    /// <summary>
    /// OnTapReceive treats StateId 1 as the only value ready to exchange.
    /// </summary>
    private readonly UIBinding.IntProperty _privateStateIdProperty = new UIBinding.IntProperty();
    private readonly UIBinding.Vector3Property _privateCollectSizeProperty = new UIBinding.Vector3Property();
    private readonly UIBinding.IntProperty _privateCollectNumProperty = new UIBinding.IntProperty();
    private readonly UIBinding.Vector3Property _privateRewardSizeProperty = new UIBinding.Vector3Property();
    /// <summary>
    /// The lists are exposed through getters only, so callers fill these same collections rather
    /// than replacing them.
    /// </summary>
    private readonly UIBinding.Collection<ActivityRewardModel> _privateCollectList = new UIBinding.Collection<ActivityRewardModel>();
    private readonly UIBinding.Collection<ActivityRewardModel> _privateRewardList = new UIBinding.Collection<ActivityRewardModel>();
    /// <summary>
    /// view
    /// </summary>    
    public string Title
    {
        get { return this._privateTitleProperty.GetValue(); }
        set { this._privateTitleProperty.SetValue(value); }
    }

    public int StateId
    {
        get { return this._privateStateIdProperty.GetValue(); }
        set { this._privateStateIdProperty.SetValue(value); }
    }

    public UnityEngine.Vector3 CollectSize
    {
        get { return this._privateCollectSizeProperty.GetValue(); }
        set { this._privateCollectSizeProperty.SetValue(value); }
    }

    public int CollectNum
    {
        get { return this._privateCollectNumProperty.GetValue(); }
        set { this._privateCollectNumProperty.SetValue(value); }
    }

    public UnityEngine.Vector3 RewardSize
    {
        get { return this._privateRewardSizeProperty.GetValue(); }
        set { this._privateRewardSizeProperty.SetValue(value); }
    }

    public UIBinding.Collection<ActivityRewardModel> CollectList
    {
        get { return this._privateCollectList; }
    }

    public UIBinding.Collection<ActivityRewardModel> RewardList
    {
        get { return this._privateRewardList; }
    }

    //--api function
    public void OnTapReceive()
    {
        // Only state 1 opens the exchange confirmation; any other state shows the not-enough-items
        // tip.
        if (StateId == 1)
        {
            // Only the first reward decides the label, and the reward string is expected as
            // "TYPE-ID:amount".
            var rewardModel = RewardList.GetItem(0);
            // Assumes RewardList holds at least one item. A reward "BX-7:1" gives rewardType
            // "BX-7" and parts "BX" and "7", which names chest 7.
            string rewardType = rewardModel.reward.Split(':')[0];
            string labelName = "";
            string[] parts = rewardType.Split('-');
            // Types with no "-" part leave the label empty in the confirmation text.
            if (parts.Length > 1)
            {
                // Branches are tried in order and the first matching prefix wins; "TZ", "AV",
                // "VIP" and "BX" are matched without their dash.
                if (rewardType.StartsWith("R-"))
                {
                    labelName = LocalizeUtils.GetCostName(parts[1]);
                }
                else if (rewardType.StartsWith("TZ"))
                {
                    // int.Parse throws if the id part is not numeric.
                    int id = int.Parse(parts[1]);
                    labelName = LocalizeUtils.GetPaintingName(id) + MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() + LanguageManager.GetValue("Painting");
                }
                else if (rewardType.StartsWith("AV"))
                {
                    labelName = LocalizeUtils.GetAvatarName(parts[1]);
                }
                else if (rewardType.StartsWith("VIP"))
                {
                    labelName = LanguageManager.GetValue("Vip");
                }
                else if (rewardType.StartsWith("BX"))
                {
                    int id = int.Parse(parts[1]);
                    labelName = LocalizeUtils.GetBattleChestName(id);
                }
                else if (rewardType.StartsWith("LT-LV"))
                {
                    // LT-LV types read the third dash part, so they need the form "LT-LV-tag";
                    // with only two parts this index is out of range.
                    labelName =LocalizeUtils.GetBlueprintTypeByTag(parts[2]);
                }
                else if (rewardType.StartsWith("LT-TK"))
                {
                    // The tank id is also the third part and must be numeric, so "LT-TK-12" names
                    // tank 12.
                    int id = int.Parse(parts[2]);
                    labelName = LocalizeUtils.GetTankName(id) + MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() + LanguageManager.GetValue("Blueprint");
                }
            }
            string msgTitle = LanguageManager.GetValue("ConfirmExchange");
            // The label fills the tip's placeholder even when it stays empty.
            string msgContent = LanguageManager.GetValue("ConfirmExchangeTip", labelName);
            string labelLeft = LanguageManager.GetValue("Cancel");
            string labelRight = LanguageManager.GetValue("Confirm");
            // The closure captures rewardType and rewardModel, and reads voucherId only when the
            // player confirms. A voucherId changed while the dialog is open is therefore the one
            // sent.
            Action onRight = () =>
            {
                // The floating reward tip is skipped for chests, paintings, avatars and blueprints
                // and is shown only for other reward types.
                if (!(rewardType.StartsWith("BX-") || rewardType.StartsWith("TZ") || rewardType.StartsWith("AV")||rewardType.StartsWith("LT")))
                {
                    ITipsMar inst = MonoSingletonAC<TipsMar>.Inst;
                    // Turns an amount such as "x100" into "+100" for the tip.
                    string text = rewardModel.Amount.Replace('x', '+');
                    Vector3 rewardPos = rewardModel.RewardPos;
                    inst.CreateRewardTip(text, rewardPos, 0.5f);
                }
                 // The exchange is sent by voucher id only after the player confirms.
                 PageHepler.Workflow_FestivalExchange(voucherId);

                // The analytics call takes the activity's tag and time from ActivityManager.
                GameAnalysis.CompleteOperationalActivity(MonoSingleton<ActivityManager>.Inst.GetActivityTag(ActivityType.FestivalExchange), MonoSingleton<ActivityManager>.Inst.GetActivityTime(ActivityType.FestivalExchange));
            };
            // Cancel passes no callback, so declining sends nothing.
            DialogPage.Show(msgTitle, msgContent, labelLeft, null, labelRight, onRight);
        }
        else
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("NotEnoughItems"), Color.red);
        }
    }

    //--data define
    public int taskIdx;
    /// <summary>
    /// Sent with the exchange once the player confirms.
    /// </summary>
    public int voucherId;

}
