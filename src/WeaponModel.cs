/*
 * Holds one weapon's display values in UIBinding property objects, and each public property reads
 * or writes its own backing instance. Tapping buy opens the buy-weapon popup with this weapon's id
 * and tank type. Tapping equip asks the weapon profile to make this weapon the active one for its
 * tank type, and sets AnimEnable only when that call returns true.
 */
using UIBinding;

/// <summary>
/// One weapon in a weapon list.
/// </summary>
public class WeaponModel : ItemContext
{
    /// <summary>
    /// id and tankType together identify the weapon in both the popup parameters and the profile's
    /// active-weapon call.
    /// </summary>
    public int id;
    public TankType tankType;

    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly Property<string> _privateIconProperty = new Property<string>();
    private readonly IntProperty _privateLeftNumProperty = new IntProperty();
    private readonly BoolProperty _privateIsEquipedProperty = new BoolProperty();
    private readonly BoolProperty _privateAnimEnableProperty = new BoolProperty();

    public string Name
    {
        get { return _privateNameProperty.GetValue(); }
        set { _privateNameProperty.SetValue(value); }
    }

    public string Icon
    {
        get { return _privateIconProperty.GetValue(); }
        set { _privateIconProperty.SetValue(value); }
    }

    public int LeftNum
    {
        get { return _privateLeftNumProperty.GetValue(); }
        set { _privateLeftNumProperty.SetValue(value); }
    }

    public bool IsEquiped
    {
        get { return _privateIsEquipedProperty.GetValue(); }
        set { _privateIsEquipedProperty.SetValue(value); }
    }

    public bool AnimEnable
    {
        get { return _privateAnimEnableProperty.GetValue(); }
        set
        {
            _privateAnimEnableProperty.SetValue(value);
            // The sound plays on every true assignment, even when the value was already true;
            // assigning false only stores the value.
            if (value)
            {
                AudioHelper.PlayUIClip("WeaponActive");
            }
        }
    }

    public void OnTapBuy()
    {
        PageMgr.ShowPopPage("PopPage_BuyWeapon", PageParam.Hash("weaponId", id, "weaponType", tankType));
    }

    public void OnTapEquip()
    {
        if (ProfileMgr.WeaponProfile.SetActiveWeapon(tankType, id))
        {
            AnimEnable = true;
        }
    }
}
