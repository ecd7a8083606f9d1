/*
 * Fills the garage weapon list for the tank type of the tank currently in the garage. It combines
 * the weapon config for that type with the player's weapon profile. It refreshes on bring-in and
 * on each UserProfileUpdate or SwitchEquip message, and drops both listeners when dismissed.
 */
using UIBinding;

/// <summary>
/// Equip tab of the garage: the weapons of the current garage tank's type, each bought or equipped
/// from its row; a weapon just bought plays its equip animation.
/// </summary>
public class Equip_WeaponPage : AbstractPage
{
    private readonly Collection<WeaponModel> _privateWeaponList = new Collection<WeaponModel>();

    public Collection<WeaponModel> WeaponList
    {
        get { return _privateWeaponList; }
    }

    public override void OnCreate()
    {
    }

    public override void OnBringIn()
    {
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

    public void PlayWeaponAnim(int weaponId)
    {
        // Sets AnimEnable on every row with that id; if no row matches, the list is unchanged.
        foreach (var item in WeaponList.Items)
        {
            if (item.id == weaponId)
            {
                item.AnimEnable = true;
            }
        }
    }

    private void Refresh()
    {
        var weaponProfile = ProfileMgr.WeaponProfile;
        // The type is read from the current garage tank on each refresh, so switching tanks
        // changes the list only when Refresh runs next.
        var tankType = MonoSingleton<TankInfoManager>.Inst.GetTankType(MonoSingleton<TankGarage>.Inst.CurrentTankId);
        int num = 0;
        foreach (var weaponId in CfgDataCollection.GetWeaponCfgData().GetWeaponIdList(tankType))
        {
            // Rows are reused by position and trimmed after the loop, as on the prop page.
            var item = UIBindingHelper.GetItem(num++, WeaponList);
            item.id = weaponId;
            item.tankType = tankType;
            item.Name = LocalizeUtils.GetWeaponName(weaponId);
            item.Icon = UIDataUtils.GetWeaponIconName(tankType.ToString(), weaponId);
            // Amount and equip state are looked up by the pair of tank type and weapon id.
            item.LeftNum = weaponProfile.GetWeaponAmount(tankType, weaponId);
            item.IsEquiped = weaponProfile.IsEquiped(tankType, weaponId);
        }
        PageHepler.RemoveMoreoutItem(num, WeaponList);
    }
}
