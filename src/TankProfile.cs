/*
 * Keeps the ids of the tanks the player owns in a private list and answers ownership and count
 * queries over it. LoadOwnedTank replaces the list from JSON; the count-by-type and
 * count-by-rarity methods look each owned id up in the tank config.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The tanks the player owns, loaded from a JSON list of tank ids.
/// </summary>
public class TankProfile : ITankProfile
{
    private readonly List<int> _ownedTanks = new List<int>();

    public void LoadOwnedTank(string content)
    {
        // Cleared first, so invalid JSON or a non-array value leaves the player owning no tanks.
        _ownedTanks.Clear();
        var list = MiniJSON.Json.Deserialize(content) as List<object>;
        if (list == null)
        {
            return;
        }
        foreach (var item in list)
        {
            // Convert.ToInt32 accepts the long or double that MiniJSON gives for a number.
            int tankId = Convert.ToInt32(item);
            if (!_ownedTanks.Contains(tankId))
            {
                _ownedTanks.Add(tankId);
            }
        }
    }

    public bool IsOwned(int tankId)
    {
        return _ownedTanks.Contains(tankId);
    }

    /// <summary>
    /// An owned tank can be chosen for battle only while it has stamina left.
    /// </summary>
    public bool CanBeChoose(int tankId)
    {
        return IsOwned(tankId) && ProfileMgr.TankStaminaProfile.HasStaminaPoint(tankId);
    }

    public List<int> GetOwnedTanks()
    {
        // A copy, so callers can change the returned list without touching the profile.
        return new List<int>(_ownedTanks);
    }

    public int GetOwnedTankCount()
    {
        return _ownedTanks.Count;
    }

    public int GetOwnedTankCountWithTankType(TankType tankType)
    {
        var cfgData = CfgDataCollection.GetTankEtcInfoCfgData(true);
        int count = 0;
        foreach (int tankId in _ownedTanks)
        {
            if (cfgData.GetTankType(tankId) == tankType)
            {
                count++;
            }
        }
        return count;
    }

    public int GetOwnedTankCountWithTankRarity(TankRarity tankRarity)
    {
        var cfgData = CfgDataCollection.GetTankEtcInfoCfgData(true);
        int count = 0;
        foreach (int tankId in _ownedTanks)
        {
            if (cfgData.GetTankRarity(tankId) == tankRarity)
            {
                count++;
            }
        }
        return count;
    }
}
