/*
 * Records which turrets, barrels and armors the player owns for each tank, loaded from JSON that
 * maps a tank id to "t", "b" and "a" id lists. The active choice for each tank is kept in local
 * prefs under "_at", "_ab" or "_aa" followed by the tank id. Ownership checks treat the default
 * ids as owned. "Open" checks walk the configured tree nodes for the tank and require every node
 * before the target to be owned. Purchase methods update the local lists before they send the
 * server request. Active getters fall back to the default and rewrite prefs when the stored choice
 * is not owned. The turret and barrel setters keep the pair consistent with config and refresh the
 * tank shape.
 */
using System;
using System.Collections.Generic;

public class TurretProfile : ITurretProfile
{
    private static int DefaultTurret = 1;
    private static int DefaultBarrel = 1;
    /// <summary>
    /// Left at the int default of 0, so armor 0 is the default armor while turret and barrel
    /// default to 1.
    /// </summary>
    private static int DefaultArmor;
    private Dictionary<int, List<int>> ownTurret;
    private Dictionary<int, List<int>> ownBarrel;
    private Dictionary<int, List<int>> ownArmor;

    public TurretProfile()
    {
        this.ownTurret = new Dictionary<int, List<int>>();
        this.ownBarrel = new Dictionary<int, List<int>>();
        this.ownArmor = new Dictionary<int, List<int>>();
    }

    /// <summary>
    /// Any exception is swallowed, so a failed parse can leave the maps partly filled.
    /// RefreshActiveArmor runs in every case.
    /// </summary>
    public void LoadProfile(string content)
    {
        try
        {
            this.ownTurret.Clear();
            this.ownBarrel.Clear();
            this.ownArmor.Clear();
            Dictionary<string, object> dictionary = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
            if (dictionary != null)
            {
                foreach (KeyValuePair<string, object> pair in dictionary)
                {
                    // A non-numeric tank key throws here and ends the load, keeping the tanks read
                    // before it.
                    int tankId = int.Parse(pair.Key);
                    Dictionary<string, object> dic = pair.Value as Dictionary<string, object>;
                    List<int> items = null;
                    List<int> list3 = null;
                    List<int> list4 = null;
                    if (dic != null)
                    {
                        items = this.TryParseIntList(dic, "t");
                        list3 = this.TryParseIntList(dic, "b");
                        list4 = this.TryParseIntList(dic, "a");
                    }
                    else
                    {
                        // A tank entry that is not an object still gets empty lists, so the tank
                        // id appears in all three maps.
                        items = new List<int>();
                        list3 = new List<int>();
                        list4 = new List<int>();
                    }
                    this.ownTurret[tankId] = items;
                    this.ownBarrel[tankId] = list3;
                    this.ownArmor[tankId] = list4;
                }
            }
        }
        catch (Exception)
        {
        }
        this.RefreshActiveArmor();
    }

    /// <summary>
    /// For each tank whose active armor is still the default 0, armor 1 is made active if the
    /// player owns it. Shape refresh is skipped. For example, a tank loaded with "a":[1] and no
    /// stored pref ends up with armor 1 active.
    /// </summary>
    private void RefreshActiveArmor()
    {
        foreach (KeyValuePair<int, List<int>> pair in this.ownArmor)
        {
            int tankId = pair.Key;
            int num2 = this.GetActiveArmor(tankId);
            if (num2 == DefaultArmor)
            {
                int armorId = 1;
                if (this.IsOwnArmor(tankId, armorId))
                {
                    this.SetActiveArmor(tankId, armorId, false);
                }
            }
        }
    }

    /// <summary>
    /// A missing key or a value that is not a list gives an empty list. Convert.ToInt32 accepts
    /// whichever boxed numeric type the JSON parser produced.
    /// </summary>
    private List<int> TryParseIntList(Dictionary<string, object> dic, string key)
    {
        List<int> list = new List<int>();
        if (dic.ContainsKey(key))
        {
            List<object> list2 = dic[key] as List<object>;
            if (list2 != null)
            {
                foreach (object obj2 in list2)
                {
                    list.Add(Convert.ToInt32(obj2));
                }
            }
        }
        return list;
    }

    public bool IsOpenTurret(int tankId, int turretId)
    {
        // Because this uses <=, ids of 1 or below count as open, while IsOwnTurret treats only id
        // 1 as owned by default.
        if (turretId <= DefaultTurret)
        {
            return true;
        }
        TurretTreeNode node = new TurretTreeNode {
            Id = turretId,
            NodeType = TurretTreeNodeType.Turret
        };
        return this.IsNodeOpen(tankId, node);
    }

    public bool IsOwnTurret(int tankId, int turretId)
    {
        if (turretId == DefaultTurret)
        {
            return true;
        }
        List<int> list = null;
        this.ownTurret.TryGetValue(tankId, out list);
        return ((list != null) && list.Contains(turretId));
    }

    public bool IsOpenBarrel(int tankId, int barrelId)
    {
        if (barrelId <= DefaultBarrel)
        {
            return true;
        }
        TurretTreeNode node = new TurretTreeNode {
            Id = barrelId,
            NodeType = TurretTreeNodeType.Barrel
        };
        return this.IsNodeOpen(tankId, node);
    }

    public bool IsOwnBarrel(int tankId, int barrelId)
    {
        if (barrelId == DefaultBarrel)
        {
            return true;
        }
        List<int> list = null;
        this.ownBarrel.TryGetValue(tankId, out list);
        return ((list != null) && list.Contains(barrelId));
    }

    /// <summary>
    /// Configured nodes are checked in order until the target node is reached, and every node
    /// before it must be owned. The loop continues after a miss, but the result stays false. A node
    /// type not listed in the switch also closes the target. If the target is not in the list,
    /// every node is checked. For example, with nodes Turret 2, Barrel 2, Turret 3, opening Turret
    /// 3 requires owning turret 2 and barrel 2.
    /// </summary>
    public bool IsNodeOpen(int tankId, TurretTreeNode node)
    {
        bool flag = true;
        List<TurretTreeNode> treeNodes = CfgDataCollection.GetTurretCfgData(true).GetTurretTreeNodes(tankId);
        for (int i = 0; i < treeNodes.Count; i++)
        {
            TurretTreeNode node2 = treeNodes[i];
            if ((node2.NodeType == node.NodeType) && (node2.Id == node.Id))
            {
                break;
            }
            switch (node2.NodeType)
            {
                case TurretTreeNodeType.Turret:
                    if (!this.IsOwnTurret(tankId, node2.Id))
                    {
                        flag = false;
                    }
                    break;

                case TurretTreeNodeType.Barrel:
                    if (!this.IsOwnBarrel(tankId, node2.Id))
                    {
                        flag = false;
                    }
                    break;

                case TurretTreeNodeType.Armor:
                    if (!this.IsOwnArmor(tankId, node2.Id))
                    {
                        flag = false;
                    }
                    break;

                default:
                    flag = false;
                    break;
            }
        }
        return flag;
    }

    public void PurchaseTurret(int tankId, int turretId)
    {
        // A tank that has no list yet gets a new one. The id is added at most once, and the server
        // request is sent whether or not it was already owned.
        List<int> items = null;
        this.ownTurret.TryGetValue(tankId, out items);
        if (items == null)
        {
            items = new List<int>();
            this.ownTurret[tankId] = items;
        }
        if (!items.Contains(turretId))
        {
            items.Add(turretId);
        }
        MonoSingleton<Server>.Inst.HandRequest("PurchaseTurret", new object[] { tankId, turretId });
    }

    public void PurchaseBarrel(int tankId, int barrelId)
    {
        List<int> items = null;
        this.ownBarrel.TryGetValue(tankId, out items);
        if (items == null)
        {
            items = new List<int>();
            this.ownBarrel[tankId] = items;
        }
        if (!items.Contains(barrelId))
        {
            items.Add(barrelId);
        }
        MonoSingleton<Server>.Inst.HandRequest("PurchaseBarrel", new object[] { tankId, barrelId });
    }

    public int GetActiveTurret(int tankId)
    {
        // The pref key joins the prefix with the tank id, so tank 5 reads "_at5". A stored turret
        // that is no longer owned is replaced by the default, and that default is written back.
        int turretId = ProfileMgr.LocalUserProfile.Prefs.GetInt("_at" + tankId, DefaultTurret);
        if (!this.IsOwnTurret(tankId, turretId))
        {
            turretId = DefaultTurret;
            ProfileMgr.LocalUserProfile.Prefs.SetInt("_at" + tankId, turretId);
        }
        return turretId;
    }

    public int GetActiveBarrel(int tankId)
    {
        int barrelId = ProfileMgr.LocalUserProfile.Prefs.GetInt("_ab" + tankId, DefaultBarrel);
        if (!this.IsOwnBarrel(tankId, barrelId))
        {
            barrelId = DefaultBarrel;
            ProfileMgr.LocalUserProfile.Prefs.SetInt("_ab" + tankId, barrelId);
        }
        return barrelId;
    }

    public bool SetActiveTurret(int tankId, int turretId)
    {
        if (!this.IsOwnTurret(tankId, turretId))
        {
            return false;
        }
        ProfileMgr.LocalUserProfile.Prefs.SetInt("_at" + tankId, turretId);
        // After the switch, if the active barrel is not among the config barrels for the new
        // turret, the barrel is reset to DefaultBarrel. That call may in turn switch the turret
        // again.
        int activeBarrel = this.GetActiveBarrel(tankId);
        if (!this.BarrelBelongToTurret(tankId, turretId, activeBarrel))
        {
            this.SetActiveBarrel(tankId, DefaultBarrel);
        }
        MonoSingleton<TankInfoManager>.Inst.RefreshTankShape();
        return true;
    }

    public bool SetActiveBarrel(int tankId, int barrelId)
    {
        if (!this.IsOwnBarrel(tankId, barrelId))
        {
            return false;
        }
        ProfileMgr.LocalUserProfile.Prefs.SetInt("_ab" + tankId, barrelId);
        int num = this.GetActiveTurret(tankId);
        // While turret 1 is active and the new barrel is not one of its config barrels, turret 2
        // is requested. If turret 2 is not owned, SetActiveTurret returns false and only the
        // barrel change remains.
        if ((num == 1) && !this.BarrelBelongToTurret(tankId, num, barrelId))
        {
            this.SetActiveTurret(tankId, 2);
        }
        MonoSingleton<TankInfoManager>.Inst.RefreshTankShape();
        return true;
    }

    private bool BarrelBelongToTurret(int tankId, int turretId, int barrelId)
    {
        // A linear scan of the configured barrel list for this tank and turret.
        List<int> allBarrel = CfgDataCollection.GetTurretCfgData(true).GetAllBarrel(tankId, turretId);
        foreach (int id in allBarrel)
        {
            if (id == barrelId)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsOpenArmor(int tankId, int armorId)
    {
        // Only exactly armor 0 is open without a tree check, unlike the <= test used for turrets
        // and barrels.
        if (armorId == DefaultArmor)
        {
            return true;
        }
        TurretTreeNode node = new TurretTreeNode {
            Id = armorId,
            NodeType = TurretTreeNodeType.Armor
        };
        return this.IsNodeOpen(tankId, node);
    }

    public bool IsOwnArmor(int tankId, int armorId)
    {
        if (armorId == DefaultArmor)
        {
            return true;
        }
        List<int> list = null;
        this.ownArmor.TryGetValue(tankId, out list);
        return ((list != null) && list.Contains(armorId));
    }

    public bool SetActiveArmor(int tankId, int armorId, bool refreshMode = true)
    {
        if (!this.IsOwnArmor(tankId, armorId))
        {
            return false;
        }
        ProfileMgr.LocalUserProfile.Prefs.SetInt("_aa" + tankId, armorId);
        // RefreshActiveArmor passes false so loading does not trigger a shape refresh.
        if (refreshMode)
        {
            MonoSingleton<TankInfoManager>.Inst.RefreshTankShape();
        }
        return true;
    }

    public int GetActiveArmor(int tankId)
    {
        // The same fallback as for turrets: an armor that is not owned becomes 0, and 0 is stored.
        int num = ProfileMgr.LocalUserProfile.Prefs.GetInt("_aa" + tankId, DefaultArmor);
        if (!this.IsOwnArmor(tankId, num))
        {
            num = DefaultArmor;
            ProfileMgr.LocalUserProfile.Prefs.SetInt("_aa" + tankId, num);
        }
        return num;
    }

    public void PurchaseArmor(int tankId, int armorId)
    {
        // The same add-once and request pattern as PurchaseTurret, applied to the armor map.
        List<int> items = null;
        this.ownArmor.TryGetValue(tankId, out items);
        if (items == null)
        {
            items = new List<int>();
            this.ownArmor[tankId] = items;
        }
        if (!items.Contains(armorId))
        {
            items.Add(armorId);
        }
        MonoSingleton<Server>.Inst.HandRequest("PurchaseArmor", new object[] { tankId, armorId });
    }
}
