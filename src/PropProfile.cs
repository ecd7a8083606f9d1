/*
 * Tracks owned prop counts, per-prop last-use times for cooldowns, and at most one equipped prop
 * per prop type. LoadProfile rebuilds the counts from a JSON object mapping id strings to counts.
 * It then restores the equipped slots from local prefs stored under "Prop_" plus the type name,
 * keeping only props that are still owned. Equipping and unequipping write those same pref keys
 * and broadcast "SwitchEquip". Using a prop checks the cooldown against Time.time, decrements the
 * count and raises a Photon event, while purchasing adds the configured usage count locally and
 * then sends a server request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using ExitGames.Client.Photon;
using XLua;

[Hotfix]
public class PropProfile : IPropProfile
{
    // 拥有的道具
    private Dictionary<int, int> ownedProps;
    // 最后使用时间，用于计算cd
    private Dictionary<int, float> lastUseTime;
    // 装备的道具,分车组成员道具和坦克道具
    private Dictionary<PropType, int> equipedProp;

    public PropProfile()
    {
        ownedProps = new Dictionary<int, int>();
        lastUseTime = new Dictionary<int, float>();
        equipedProp = new Dictionary<PropType, int>();
    }

    public void LoadProfile(string content)
    {
        // Cleared first, so an empty or failed parse leaves no props. Because RefreshEquipedProp
        // needs a count above zero, the equipped slots then empty too; entries read before an
        // exception stay.
        ownedProps.Clear();
        try
        {
            Dictionary<string, object> props = Json.Deserialize(content) as Dictionary<string, object>;
            if (props != null)
            {
                foreach (var kvp in props)
                {
                    // Keys are prop ids as strings and values are counts; a non-numeric key or
                    // value throws and is caught below.
                    int propIndex = Convert.ToInt32(kvp.Key);
                    ownedProps[propIndex] = Convert.ToInt32(kvp.Value);
                }
            }
        }
        catch (Exception e)
        {
            Debugger.LogErrorFormat("道具存档解析错误: {0}", e.StackTrace);
        }

        RefreshEquipedProp();
    }

    /// <summary>
    /// An id with no entry counts as 0 owned.
    /// </summary>
    public int GetPropAmount(int propId)
    {
        int ret = 0;
        if (!ownedProps.TryGetValue(propId, out ret))
        {
            ret = 0;
        }
        return ret;
    }

    /// <summary>
    /// 装备道具
    /// </summary>
    public void EquipProp(int propId)
    {
        PropCfgItem item = CfgDataCollection.GetPropCfgData().GetPropCfgItem(propId);
        // An unknown id returns before the broadcast. A known id with zero owned still broadcasts
        // "SwitchEquip" but changes nothing.
        if (item == null)
        {
            return;
        }

        int amount = GetPropAmount(propId);
        if (amount > 0)
        {
            // Persisted under the type's key so RefreshEquipedProp can restore it on the next
            // load.
            equipedProp[item.propType] = propId;
            var key = "Prop_" + item.propType;
            ProfileMgr.LocalUserProfile.Prefs.SetInt(key, propId);
        }

        Messenger.Broadcast("SwitchEquip");
    }

    /// <summary>
    /// 卸下道具
    /// </summary>
    public void UnwieldProp(int propId)
    {
        // Acts only when this exact id sits in a slot. It stores 0, which RefreshEquipedProp reads
        // as an empty slot.
        if (IsPropEquiped(propId))
        {
            PropCfgItem item = CfgDataCollection.GetPropCfgData().GetPropCfgItem(propId);
            if (item == null)
            {
                return;
            }

            if (equipedProp.ContainsKey(item.propType))
            {
                equipedProp.Remove(item.propType);

                var key = "Prop_" + item.propType;
                ProfileMgr.LocalUserProfile.Prefs.SetInt(key, 0);
                Messenger.Broadcast("SwitchEquip");
            }
        }
    }

    /// <summary>
    /// 道具是否装备了
    /// </summary>
    public bool IsPropEquiped(int propId)
    {
        bool ret = false;
        // Scans at most one entry per prop type.
        foreach (var item in equipedProp)
        {
            if (item.Value == propId)
            {
                ret = true;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// 获取已装备的道具
    /// </summary>
    public List<int> GetEquipedProp()
    {
        List<int> retList = new List<int>();
        foreach (var item in equipedProp)
        {
            retList.Add(item.Value);
        }
        return retList;
    }

    /// <summary>
    /// 使用道具
    /// </summary>
    public void UseProp(int propId)
    {
        PropCfgItem item = CfgDataCollection.GetPropCfgData().GetPropCfgItem(propId);
        if (item == null)
        {
            return;
        }

        float lastUse = 0f;
        // A prop that has never been used gets lastUse = -coolingTime, so Time.time - lastUse is
        // at least coolingTime and the first use passes. Example: with coolingTime 5 and a use at
        // 10, a call at 13 returns (3 < 5) and a call at 15 goes through.
        if (!lastUseTime.TryGetValue(propId, out lastUse))
        {
            lastUse = -item.coolingTime;
        }

        if (Time.time - lastUse < item.coolingTime)
        {
            return;
        }

        int amount = GetPropAmount(propId);
        // With no stock nothing is consumed and the cooldown is not restarted.
        if (amount > 0)
        {
            amount--;
            ownedProps[propId] = amount;

            PhotonTank me = BattlefieldMgr.Inst.PlayerTank;
            if (me != null)
            {
                int actorNr = me.ActorNr;
                // Event payload: key 0 is the actor number, 1 the Photon server timestamp and 2
                // the prop id, sent as event code 28 with the reliable flag. The event is sent
                // only when a player tank exists, but the count and cooldown still update without
                // one.
                Dictionary<byte, object> dic = new Dictionary<byte, object>() { { 0, actorNr }, { 1, PhotonNetwork.ServerTimestamp }, { 2, propId } };
                PhotonNetwork.RaiseEvent(28, dic, true, RaiseEventOptions.Default);
            }
            Messenger<int>.Broadcast("PlayerUseProp ", propId);
            // The cooldown starts only after a successful use.
            lastUseTime[propId] = Time.time;
        }
        else
        {
            Debugger.LogError(propId + "道具还在冷却时间内,不可连续使用!");
        }

    }

    public void PurchaseProp(int propId)
    {
        PropCfgItem item = CfgDataCollection.GetPropCfgData().GetPropCfgItem(propId);
        if (item == null)
        {
            return;
        }

        int count = GetPropAmount(propId);
        // The local count grows by the configured usage count before the server request, without
        // waiting for a reply.
        ownedProps[propId] = count + item.usageCount;
        MonoSingleton<Server>.Inst.HandRequest("PurchaseProp", new object[] { propId });
    }

    private void RefreshEquipedProp()
    {
        // Only these two slot types are restored from prefs.
        List<PropType> propTypes = new List<PropType>() { PropType.MemberProp, PropType.TankProp };
        equipedProp.Clear();
        foreach (var type in propTypes)
        {
            string strKey = "Prop_" + type.ToString();
            int propId = ProfileMgr.LocalUserProfile.Prefs.GetInt(strKey, 0);
            // 0 marks an empty slot. An id that is no longer owned is skipped, but its pref is
            // left unchanged.
            if (propId > 0)
            {
                int count = GetPropAmount(propId);
                if (count > 0)
                {
                    equipedProp[type] = propId;
                }
            }
        }
    }
}
