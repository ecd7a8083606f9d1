/*
 * First-charge offer popup. OnCreate chooses the Chinese or English title and more-icons once.
 * Each OnBringIn refreshes the Charged flag from the purchase record and subscribes ShowResult to
 * "UserProfileUpdate", and OnDismiss removes that listener. Tapping receive only sends a server
 * request; when a profile update arrives, ShowResult opens the reward popup if tank 201 is owned
 * and closes this page either way.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopPage_FirstCharge : AbstractPage
{
    private readonly UIBinding.Property<string> _privateTitleIconProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string> _privateMoreIconProperty = new UIBinding.Property<string>();
    private readonly UIBinding.BoolProperty _privateChargedProperty = new UIBinding.BoolProperty();

    #region Binding Properties

    public string TitleIcon
    {
        get
        {
            return this._privateTitleIconProperty.GetValue();
        }
        set
        {
            this._privateTitleIconProperty.SetValue(value);
        }
    }

    public string MoreIcon
    {
        get
        {
            return this._privateMoreIconProperty.GetValue();
        }
        set
        {
            this._privateMoreIconProperty.SetValue(value);
        }
    }

    public bool Charged
    {
        get
        {
            return this._privateChargedProperty.GetValue();
        }
        set
        {
            this._privateChargedProperty.SetValue(value);
        }
    }

    #endregion

    #region Methods

    private void Refresh()
    {
        // Charged becomes true once the purchase record's IsFirst flag is false.
        this.Charged = !ProfileMgr.IAPRecordProfile.IsFirst;
        GameAnalysis.Event("打开首冲界面", null);
    }

    /// <summary>
    /// Runs on any "UserProfileUpdate" while the page is shown, not only after a receive tap, so
    /// any profile update closes this page.
    /// </summary>
    private void ShowResult()
    {
        if (ProfileMgr.TankProfile.IsOwned(201))
        {
            PageMgr.ShowPopPage("PopPage_FCReward");
        }

        this.Hide();
    }

    #endregion

    #region Callbacks

    public override void OnCreate()
    {
        switch (MonoSingleton<LanguageManager>.Inst.CurrentLanguage)
        {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            {
                this.TitleIcon = "FP_Title_CN";
                this.MoreIcon = "FP_GetMore_CN";
                break;
            }
            default:
            {
                this.TitleIcon = "FP_Title_EN";
                this.MoreIcon = "FP_GetMore_EN";
                break;
            }
        }
    }

    public override void OnBringIn()
    {
        this.Refresh();
        // Added on every bring-in and removed again in OnDismiss, so ShowResult listens only while
        // the page is shown.
        Messenger.AddListener("UserProfileUpdate", this.ShowResult);
    }

    public override void OnDismiss()
    {
        Messenger.RemoveListener("UserProfileUpdate", this.ShowResult);
        base.OnDismiss();
    }

    public void OnTapGo()
    {
        PageHepler.ToStore(PageHepler.StoreType.Diamond);
        this.Hide();
    }

    public void OnTapReceive()
    {
        // The reward is only requested here; the page stays open until ShowResult or a close tap
        // hides it.
        MonoSingleton<Server>.Inst.HandRequest("ReceiveFirstChargeReward");
        GameAnalysis.Event("领取首冲礼包", null);
        GameAnalysis.RewardZS(50, GameAnalysis.RewardSource.IAP购买);
    }

    public void OnTapInfo()
    {
        PageMgr.ShowPopPage("Personal_TankInfo", PageParam.Hash("tankId", 201));
    }

    public void OnTapClose()
    {
        this.Hide();
    }

    #endregion
}
