/*
 * Holds two bindable strings for a donation bubble. Both change only when SetUp runs: CoolingTime
 * is the donation profile's cooling time passed through TimeFormatter, and DonationInfo joins two
 * numbers.
 */
using UIBinding;

public class DonationBubble : Context
{
    private readonly Property<string> _privateCoolingTimeProperty = new Property<string>();
    private readonly Property<string> _privateDonationInfoProperty = new Property<string>();

    public DonationBubble()
    {
    }

    public string CoolingTime
    {
        get
        {
            return _privateCoolingTimeProperty.GetValue();
        }
        set
        {
            _privateCoolingTimeProperty.SetValue(value);
        }
    }

    public string DonationInfo
    {
        get
        {
            return _privateDonationInfoProperty.GetValue();
        }
        set
        {
            _privateDonationInfoProperty.SetValue(value);
        }
    }

    public void SetUp()
    {
        CoolingTime = TimeFormatter.FormatTime(ProfileMgr.DonationProfile.DonationCoolingTime, TimeFormatter.TimeUnitType.t1);
        // Joins the profile's DonationNum with the league config property "p5" for the player's
        // current medal. For example, DonationNum 3 and a property value of 10 give "3/10".
        DonationInfo = string.Format("{0}/{1}", ProfileMgr.DonationProfile.DonationNum,
            CfgDataCollection.GetLeagueCfgData(true).GetProperty(ProfileMgr.TankMedalProfile.GetMedal(), "p5"));
    }
}
