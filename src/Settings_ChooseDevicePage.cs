/// <summary>
/// Settings tab for choosing a device. "New" opens the new-device tab only when the player is below
/// the account-replace level and has no in-app purchase; otherwise it shows an unable-to-replace
/// dialog. Both tabs receive this page's name as ReturnPage.
/// </summary>
public class Settings_ChooseDevicePage : AbstractPage
{
    public override void OnCreate()
    {

    }

    public override void OnBringIn()
    {
        ((PopPage_SettingsPage) ParentPage).StandardModel.ReturnVisible = true;
    }


    public void OnTapCurrent()
    {
        ParentPage.ShowTabPage("Settings_PlatformPage", PageParam.Hash(new object[] {"ReturnPage", PageName}));
    }

    public void OnTapNew()
    {
        if (UserProfile.Inst.Level >= CfgDataCollection.GetMiscCfgData().AccountReplaceLevel || ProfileMgr.IAPRecordProfile.HasIAPPurchase)
        {
            DialogPage.Show("UnableReplaceTitle", "UnableReplaceMsg", "Ok", null, true, null);
        }
        else
        {
            ParentPage.ShowTabPage("Settings_NewDevicePage", PageParam.Hash(new object[] { "ReturnPage", PageName }));
        }
    }
}
