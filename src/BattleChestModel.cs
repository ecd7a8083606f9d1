/*
 * Holds one chest slot's display state as bindable properties of a UIBinding.ItemContext, each
 * public property reading and writing its own private property object so that bound UI can follow
 * changes. Click routes a tap using StateId and CanOpen: an empty slot does nothing, an openable
 * chest starts the open workflow, and any other chest shows the unlock popup, both keyed by
 * slotId.
 */
using System;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;

public class BattleChestModel : UIBinding.ItemContext
{
    /// <summary>
    /// Click passes this key unchanged to the open workflow and to the popup's parameters.
    /// </summary>
    public string                           slotId;

    public int                              id;

    //0没有宝箱 1激活解锁中 2 可以开启
    readonly IntProperty                    _privateStateIdProperty = new IntProperty(-1);
    /// <summary>
    /// Starts at -1 until first assigned, which is outside the coded states listed above.
    /// </summary>
    public int StateId
    {
        get => _privateStateIdProperty.GetValue();
        set => _privateStateIdProperty.SetValue((int)value);
    }

    readonly BoolProperty                   _privateCanOpenProperty = new BoolProperty();
    public bool CanOpen
    {
        get => _privateCanOpenProperty.GetValue();
        set => _privateCanOpenProperty.SetValue((bool)value);
    }

    readonly Property<String>               _privateChestIconProperty = new Property<string>();
    public string ChestIcon
    {
        get => _privateChestIconProperty.GetValue();
        set => _privateChestIconProperty.SetValue((string)value);
    }

    readonly Property<String>               _privateUnLockTimeProperty = new Property<string>();
    public string UnLockTime
    {
        get => _privateUnLockTimeProperty.GetValue();
        set => _privateUnLockTimeProperty.SetValue((string)value);
    }
    
    readonly Property<String>               _privateRemainTimeProperty = new Property<string>(); 
    public string RemainTime
    {
        get => _privateRemainTimeProperty.GetValue();
        set => _privateRemainTimeProperty.SetValue((string)value);
    }

    readonly IntProperty                    _privateAdvancePriceProperty  = new IntProperty();
    public int AdvancePrice
    {
        get => _privateAdvancePriceProperty.GetValue();
        set => _privateAdvancePriceProperty.SetValue((int)value);
    }

    /// <summary>
    /// Remind is the only flag here given an explicit starting value, true.
    /// </summary>
    readonly BoolProperty                   _privateRemindProperty = new BoolProperty(true);
    public bool Remind
    {
        get => _privateRemindProperty.GetValue();
        set => _privateRemindProperty.SetValue((bool)value);
    }

    readonly BoolProperty                   _privateAnimEnableProperty = new BoolProperty();
    public bool AnimEnable
    {
        get => _privateAnimEnableProperty.GetValue();
        set => _privateAnimEnableProperty.SetValue((bool)value);
    }

    readonly BoolProperty                   _privateChestVisibleProperty = new BoolProperty();
    public bool ChestVisible
    {
        get => _privateChestVisibleProperty.GetValue();
        set => _privateChestVisibleProperty.SetValue((bool)value);
    }


    public override void Click()
    {
        // Only state 0 is filtered out, so any other value, including the initial -1, reaches the
        // CanOpen check.
        if(StateId == 0)
            return;

        // CanOpen alone, not StateId, chooses between opening the chest and showing the unlock
        // popup.
        if(CanOpen)
            PageHepler.Workflow_OpenBattleChest(this.slotId);
        else
            PageMgr.ShowPopPage("PopPage_UnlockChest", PageParam.Hash("slotId", slotId));
    }
}
