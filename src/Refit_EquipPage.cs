/*
 * Lists the barrel, turret and armor nodes of the current tank's turret tree as bound items, each
 * showing unlock, ownership and equip state, and opens the matching purchase popup on tap.
 * OnCreate must run first to fetch the turret config and profile. OnBringIn then reads the current
 * tank id and calls Refresh, which rewrites the items in place, reusing existing ones and trimming
 * any extras. Refresh runs again on UserProfileUpdate and SwitchEquip messages until OnDismiss
 * removes those listeners.
 */
using System;
using System.Collections.Generic;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;

public class EquipItem : ItemContext
{
    //绑定字段
    private readonly IntProperty _privateIDProperty = new IntProperty();
    private readonly BoolProperty _privateHideLineProperty = new BoolProperty();
    private readonly Property<string> _privateIconProperty = new Property<string>();
    private readonly ColorProperty _privateBottomColorProperty = new ColorProperty();
    private readonly BoolProperty _privateIsUnlockProperty = new BoolProperty();
    private readonly BoolProperty _privateIsOwnProperty = new BoolProperty();
    private readonly BoolProperty _privateIsEquipedProperty = new BoolProperty();

    //绑定属性
    public int ID
    {
        get
        {
            return _privateIDProperty.GetValue();
        }
        set
        {
            _privateIDProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Unlike the other members, EquipType is a plain auto-property and not a bound field; OnTap
    /// uses it to pick the popup.
    /// </summary>
    public TurretTreeNodeType EquipType { get; set; }
    public bool HideLine
    {
        get
        {
            return _privateHideLineProperty.GetValue();
        }
        set
        {
            _privateHideLineProperty.SetValue(value);
        }
    }
    public string Icon
    {
        get
        {
            return _privateIconProperty.GetValue();
        }
        set
        {
            _privateIconProperty.SetValue(value);
        }
    }
    public Color BottomColor
    {
        get
        {
            return _privateBottomColorProperty.GetValue();
        }
        set
        {
            _privateBottomColorProperty.SetValue(value);
        }
    }
    public bool IsUnlock
    {
        get
        {
            return _privateIsUnlockProperty.GetValue();
        }
        set
        {
            _privateIsUnlockProperty.SetValue(value);
        }
    }
    public bool IsOwn
    {
        get
        {
            return _privateIsOwnProperty.GetValue();
        }
        set
        {
            _privateIsOwnProperty.SetValue(value);
        }
    }
    public bool IsEquiped
    {
        get
        {
            return _privateIsEquipedProperty.GetValue();
        }
        set
        {
            _privateIsEquipedProperty.SetValue(value);
        }
    }

    //自动生成代码块

    public void OnTap()
    {
        Debugger.Log(string.Format("点击装备:{0},{1}", ID, EquipType));
        // Barrel, turret and armor each open their own buy popup, with the ID under a matching
        // key. Any other node type only logs the tap.
        if(EquipType == TurretTreeNodeType.Barrel)
        {
            PageMgr.ShowPopPage("PopPage_BuyBarrel", PageParam.Hash("barrelId", ID));
        }
        else if(EquipType == TurretTreeNodeType.Turret)
        {
            PageMgr.ShowPopPage("PopPage_BuyTurret", PageParam.Hash("turretId", ID));
        }else if(EquipType == TurretTreeNodeType.Armor)
        {
            PageMgr.ShowPopPage("PopPage_BuyArmor", PageParam.Hash("armorId", ID));
        }
    }
}

public class Refit_EquipPage : AbstractPage
{
    //绑定字段
    private Collection<EquipItem> _privateEquipList;

    //手写代码块
    private int tankId;
    /// <summary>
    /// Set in OnCreate. Refresh uses it together with tankId, captured in OnBringIn, without
    /// checking either.
    /// </summary>
    private ITurretCfgData turretCfg;
    private ITurretProfile turretProfile;
    public ScrollRect scroll;
    /// <summary>
    /// Counts the turret nodes seen so far during one Refresh and is reset to zero at its start.
    /// </summary>
    private int turretNum = 0;

    //构造函数
    public Refit_EquipPage()
    {
        _privateEquipList = new Collection<EquipItem>();
    }

    //绑定属性
    public Collection<EquipItem> EquipList
    {
        get
        {
            return _privateEquipList;
        }
    }

    //自动生成代码块
    private EquipItem CreateOrGet(int index)
    {
        // Adds at most one item per call, so callers must request indices in order from the
        // current count. Refresh does this by walking up from 0.
        if (index >= EquipList.Count)
        {
            var item = new EquipItem();
            EquipList.Add(item);
        }
        return EquipList.GetItem(index);
    }

    private void ClearMoreoutItem(int count)
    {
        var originalCount = EquipList.Count;
        if (count < originalCount)
        {
            // Removes from the end so that earlier indices do not shift; with 7 items and a count
            // of 5, index 6 goes first, then index 5.
            for (int i = originalCount - 1; i >= count; i--)
            {
                EquipList.Remove(i);
            }
        }
    }
    private void Refresh()
    {
        var nodes = turretCfg.GetTurretTreeNodes(tankId);
        int count = nodes.Count;
        turretNum = 0;
        for (int i = 0; i < count; i++)
        {
            var item = CreateOrGet(i);
            var node = nodes[i];
            // Only the last node hides its connecting line.
            if (i == nodes.Count - 1)
            {
                item.HideLine = true;
            }
            else
            {
                item.HideLine = false;
            }
            item.ID = node.Id;
            item.EquipType = node.NodeType;
            if(node.NodeType == TurretTreeNodeType.Turret)
            {
                turretNum++;
            }
            // turretNum already includes the current node, so for Barrel, Turret, Armor, Turret
            // the values passed are 0, 1, 1, 2.
            item.Icon = UIDataUtils.GetEquipIconName(node, turretNum);
            item.IsUnlock = turretProfile.IsNodeOpen(tankId, node);
            if (node.NodeType == TurretTreeNodeType.Barrel)
            {
                item.IsEquiped = turretProfile.GetActiveBarrel(tankId) == node.Id;
                item.IsOwn = turretProfile.IsOwnBarrel(tankId, node.Id);
                // A barrel's colour comes from the cannon level looked up for this tank and
                // barrel, while turrets and armor pass their node id straight to the same colour
                // helper.
                var level = CfgDataCollection.GetBarrelCfgData(true).GetCannonLevel(tankId, node.Id);
                item.BottomColor = UIDataUtils.GetEquipBottomColor(level);
            }
            else if (node.NodeType == TurretTreeNodeType.Turret)
            {
                item.IsEquiped = turretProfile.GetActiveTurret(tankId) == node.Id;
                item.IsOwn = turretProfile.IsOwnTurret(tankId, node.Id);
                item.BottomColor = UIDataUtils.GetEquipBottomColor(node.Id);
            }else if (node.NodeType == TurretTreeNodeType.Armor)
            {
                item.IsEquiped = turretProfile.GetActiveArmor(tankId) == node.Id;
                item.IsOwn = turretProfile.IsOwnArmor(tankId, node.Id);
                item.BottomColor = UIDataUtils.GetEquipBottomColor(node.Id);
            }
        }
        // Trims items left over from an earlier, longer refresh. With no nodes the loop is skipped
        // and the list is emptied.
        ClearMoreoutItem(nodes.Count);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Empties the bound items when the page is destroyed.
        if(EquipList!=null)
            EquipList.Clear();
    }

    public override void OnBringIn()
    {
        // tankId is read only here, so Refresh calls triggered by messages keep using the tank
        // that was current when the page was brought in.
        tankId = TankGarage.Inst.CurrentTankId;
        Refresh();
        // The listeners are added after the first Refresh and removed with the same method in
        // OnDismiss.
        Messenger.AddListener("UserProfileUpdate", Refresh);
        Messenger.AddListener("SwitchEquip", Refresh);
    }
    public override void OnDismiss()
    {
        Messenger.RemoveListener("UserProfileUpdate", Refresh);
        Messenger.RemoveListener("SwitchEquip", Refresh);
        base.OnDismiss();
    }

    public override void OnCreate()
    {
        // Fetched once per page instance, and Refresh relies on both being set.
        turretCfg = CfgDataCollection.GetTurretCfgData(true);
        turretProfile = ProfileMgr.TurretProfile;
    }
}
