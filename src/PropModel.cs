/*
 * Bindable view model for one prop entry. Each displayed value lives in a UIBinding property that
 * the UI reads, while the plain id and cost fields identify the prop and its price for the tap
 * handlers. The tap handlers open the buy popup or warn about missing resources, or equip or
 * unwield through the prop profile. Each handler then calls NeedMark to clear the entry's unlock
 * mark, and setting AnimEnable to true also plays a UI sound.
 */
using UnityEngine;
using DG.Tweening;

public class PropModel : UIBinding.ItemContext
{
    /// <summary>
    /// These fields are not bound. id is passed to the buy popup, the prop profile and the mark
    /// store, and cost supplies the resource type for the lack-of-resource warning.
    /// </summary>
    public int id;
    public Cost cost;

    /// <summary>
    /// Each binding field is readonly, so the binding object stays fixed for the model's lifetime
    /// and only its value changes through the wrapper below.
    /// </summary>
    private readonly UIBinding.BoolProperty _privateIsLockProperty = new UIBinding.BoolProperty();

    public bool IsLock
    {

        get
        {

            return ((UIBinding.Property<bool>)this._privateIsLockProperty).GetValue();

        }

        set
        {

            ((UIBinding.Property<bool>)this._privateIsLockProperty).SetValue(value);

        }

    }

    private readonly UIBinding.IntProperty _privateUnlockLevelProperty = new UIBinding.IntProperty();

    public int UnlockLevel
    {

        get
        {

            return ((UIBinding.Property<int>)this._privateUnlockLevelProperty).GetValue();

        }

        set
        {

            ((UIBinding.Property<int>)this._privateUnlockLevelProperty).SetValue(value);

        }

    }

    private readonly UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();

    public string Title
    {

        get
        {

            return this._privateTitleProperty.GetValue();

        }

        set
        {

            this._privateTitleProperty.SetValue(value);

        }

    }

    private readonly UIBinding.IntProperty _privateUsageNumProperty = new UIBinding.IntProperty();

    public int UsageNum
    {

        get
        {

            return ((UIBinding.Property<int>)this._privateUsageNumProperty).GetValue();

        }

        set
        {

            ((UIBinding.Property<int>)this._privateUsageNumProperty).SetValue(value);

        }

    }

    private readonly UIBinding.IntProperty _privateLeftNumProperty = new UIBinding.IntProperty();

    public int LeftNum
    {

        get
        {

            return ((UIBinding.Property<int>)this._privateLeftNumProperty).GetValue();

        }

        set
        {

            ((UIBinding.Property<int>)this._privateLeftNumProperty).SetValue(value);

        }

    }

    private readonly UIBinding.Property<string> _privateLeftTipProperty = new UIBinding.Property<string>();

    public string LeftTip
    {

        get
        {

            return this._privateLeftTipProperty.GetValue();

        }

        set
        {

            this._privateLeftTipProperty.SetValue(value);

        }

    }

    private readonly UIBinding.Property<string> _privateAddTipProperty = new UIBinding.Property<string>();

    public string AddTip
    {

        get
        {

            return this._privateAddTipProperty.GetValue();

        }

        set
        {

            this._privateAddTipProperty.SetValue(value);

        }

    }

    private readonly UIBinding.Property<string> _privateIconProperty = new UIBinding.Property<string>();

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

    private readonly UIBinding.Property<string> _privateEffectProperty = new UIBinding.Property<string>();

    public string Effect
    {

        get
        {

            return this._privateEffectProperty.GetValue();

        }

        set
        {

            this._privateEffectProperty.SetValue(value);

        }

    }

    private readonly UIBinding.BoolProperty _privateIsEquipedProperty = new UIBinding.BoolProperty();

    public bool IsEquiped
    {

        get
        {

            return ((UIBinding.Property<bool>)this._privateIsEquipedProperty).GetValue();

        }

        set
        {

            ((UIBinding.Property<bool>)this._privateIsEquipedProperty).SetValue(value);

        }

    }

    private readonly UIBinding.BoolProperty _privateIsOwnProperty = new UIBinding.BoolProperty();

    public bool IsOwn
    {

        get
        {

            return ((UIBinding.Property<bool>)this._privateIsOwnProperty).GetValue();

        }

        set
        {

            ((UIBinding.Property<bool>)this._privateIsOwnProperty).SetValue(value);

        }

    }

    private readonly UIBinding.Property<string> _privateCostIconProperty = new UIBinding.Property<string>();

    public string CostIcon
    {

        get
        {

            return this._privateCostIconProperty.GetValue();

        }

        set
        {

            this._privateCostIconProperty.SetValue(value);

        }

    }

    private readonly UIBinding.IntProperty _privateCostValueProperty = new UIBinding.IntProperty();

    public int CostValue
    {

        get
        {

            return ((UIBinding.Property<int>)this._privateCostValueProperty).GetValue();

        }

        set
        {

            ((UIBinding.Property<int>)this._privateCostValueProperty).SetValue(value);

        }

    }

    private readonly UIBinding.IntProperty _privateAdvCostValueProperty = new UIBinding.IntProperty();

    public int AdvCostValue
    {

        get
        {

            return ((UIBinding.Property<int>)this._privateAdvCostValueProperty).GetValue();

        }

        set
        {

            ((UIBinding.Property<int>)this._privateAdvCostValueProperty).SetValue(value);

        }

    }

    private readonly UIBinding.FloatProperty _privateSustainProperty = new UIBinding.FloatProperty();

    public float Sustain
    {

        get
        {

            return ((UIBinding.Property<float>)this._privateSustainProperty).GetValue();

        }

        set
        {

            ((UIBinding.Property<float>)this._privateSustainProperty).SetValue(value);

        }

    }

    private readonly UIBinding.FloatProperty _privateCoolingTimeProperty = new UIBinding.FloatProperty();

    public float CoolingTime
    {
        get
        {
            return ((UIBinding.Property<float>)this._privateCoolingTimeProperty).GetValue();
        }
        set
        {
            ((UIBinding.Property<float>)this._privateCoolingTimeProperty).SetValue(value);
        }
    }

    private readonly UIBinding.BoolProperty _privateIsNeedMarkProperty = new UIBinding.BoolProperty();

    public bool IsNeedMark
    {
        get
        {
            return ((UIBinding.Property<bool>)this._privateIsNeedMarkProperty).GetValue();
        }
        set
        {
            ((UIBinding.Property<bool>)this._privateIsNeedMarkProperty).SetValue(value);
        }
    }

    /// <summary>
    /// Read by OnTapBuy to choose between opening the purchase page and showing a warning. This
    /// class never computes it, so the choice depends on whatever value it holds when the tap
    /// happens.
    /// </summary>
    private readonly UIBinding.BoolProperty _privateMoneyEnoughProperty = new UIBinding.BoolProperty();

    public bool MoneyEnough
    {
        get
        {
            return ((UIBinding.Property<bool>)this._privateMoneyEnoughProperty).GetValue();
        }
        set
        {
            ((UIBinding.Property<bool>)this._privateMoneyEnoughProperty).SetValue(value);
        }
    }

    public void OnTapBuy()
    {
        // When MoneyEnough is false, no purchase page opens and only the warning appears. NeedMark
        // runs in both branches.
        if (MoneyEnough)
        {
            PageMgr.ShowPopPage("PopPage_BuyProp", PageParam.Hash("propId", id));
        }
        else
        {
           PageHepler.WarnLackRes(cost.CostType);
        }
        NeedMark();
    }

    public void OnTapEquip()
    {
        IPropProfile prop = ProfileMgr.PropProfile;
        // Changes the profile only; this method does not change the bound IsEquiped value.
        prop.EquipProp(id);
        NeedMark();

        //激活动画
        AnimEnable = true;
    }

    public void OnTapUnwield()
    {
        if (IsEquiped)
        {
            // The IsEquiped check keeps a prop that is not equipped from reaching UnwieldProp.
            // NeedMark runs either way.
            ProfileMgr.PropProfile.UnwieldProp(id);
        }
        NeedMark();
    }

    private readonly UIBinding.BoolProperty _privateAnimEnableProperty = new UIBinding.BoolProperty();

    public bool AnimEnable
    {
        get
        {
            return ((UIBinding.Property<bool>)this._privateAnimEnableProperty).GetValue();
        }
        set
        {
            ((UIBinding.Property<bool>)this._privateAnimEnableProperty).SetValue(value);
            // The sound plays on every set to true, even when the value was already true, and
            // never on a set to false.
            if (value)
            {
                AudioHelper.PlayUIClip("WeaponActive");
            }
        }
    }

    public void NeedMark()
    {
        // Acts only while the mark is shown. It removes the unlock record for this id and then
        // re-reads IsNeedMark from the store instead of forcing it to false, so the mark stays if
        // the store still reports one.
        if (IsNeedMark)
        {
            MarkUpdata.Inst.Prop.RemoveUnlockData(id);
            IsNeedMark = MarkUpdata.Inst.Prop.IsNeedMark(id);
        }
    }
}
