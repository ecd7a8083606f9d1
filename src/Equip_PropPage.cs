/*
 * Fills the garage prop list from the tank prop config and the player's profile, one bound
 * PropModel per configured prop. Refresh runs when the page is brought in and again on each
 * UserProfileUpdate or SwitchEquip message. Dismissing the page removes both listeners before the
 * base dismiss, so the list stops refreshing.
 */
using UIBinding;

/// <summary>
/// Equip tab of the garage: the tank props, each bought, equipped or unwielded from its row; a
/// prop just bought plays its equip animation.
/// </summary>
public class Equip_PropPage : AbstractPage
{
    private readonly Collection<PropModel> _privatePropList = new Collection<PropModel>();

    public Collection<PropModel> PropList
    {
        get { return _privatePropList; }
    }

    public override void OnCreate()
    {
    }

    public override void OnBringIn()
    {
        // Refresh runs before subscribing, so the list is filled even if no message ever comes.
        Refresh();
        Messenger.AddListener("UserProfileUpdate", Refresh);
        Messenger.AddListener("SwitchEquip", Refresh);
    }

    public override void OnDismiss()
    {
        Messenger.RemoveListener("UserProfileUpdate", Refresh);
        Messenger.RemoveListener("SwitchEquip", Refresh);
        base.OnDismiss();
    }

    public void PlayWeaponAnim(int propId)
    {
        // Sets AnimEnable on every row with that id; if no row matches, the list is unchanged.
        foreach (var item in PropList.Items)
        {
            if (item.id == propId)
            {
                item.AnimEnable = true;
            }
        }
    }

    private void Refresh()
    {
        var propProfile = ProfileMgr.PropProfile;
        int num = 0;
        foreach (var cfgItem in CfgDataCollection.GetPropCfgData(true).GetPropCfgItems(PropType.TankProp))
        {
            // Rows are reused by position: the nth config entry overwrites the nth row. Rows left
            // over from a longer earlier list are removed after the loop.
            var item = UIBindingHelper.GetItem(num++, PropList);
            item.id = cfgItem.id;
            item.cost = cfgItem.price;
            item.Title = LocalizeUtils.GetPropName(cfgItem.id);
            item.Icon = UIDataUtils.GetPropIconName(cfgItem.id);
            // An effectValue of 0.15 with the "0%" format gives "+15%".
            item.Effect = string.Format("{0} +{1:0%}", LocalizeUtils.GetPropEffect(cfgItem.effect), cfgItem.effectValue);
            item.Sustain = cfgItem.sustain;
            item.CoolingTime = cfgItem.coolingTime;
            item.UsageNum = cfgItem.usageCount;
            item.AddTip = string.Format("{0}: +{1}", LanguageManager.GetValue("UseNum"), cfgItem.usageCount);
            item.LeftNum = propProfile.GetPropAmount(cfgItem.id);
            // Owned means at least one left, independent of IsEquiped.
            item.IsOwn = item.LeftNum > 0;
            item.IsEquiped = propProfile.IsPropEquiped(cfgItem.id);
            item.UnlockLevel = cfgItem.unlockLevel;
            // Locked while the player's level is below the unlock level: level 4 with unlock 5 is
            // locked, level 5 is not.
            item.IsLock = UserProfile.Inst.Level < cfgItem.unlockLevel;
            item.CostIcon = UIDataUtils.GetCurrencySprite(cfgItem.price.CostType);
            item.CostValue = cfgItem.price.Value;
            item.AdvCostValue = cfgItem.advPrice.Value;
            // Checked against the normal price only; advPrice only feeds AdvCostValue.
            item.MoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(cfgItem.price);
            item.IsNeedMark = MarkUpdata.Inst.Prop.IsNeedMark(cfgItem.id);
        }
        PageHepler.RemoveMoreoutItem(num, PropList);
    }
}
